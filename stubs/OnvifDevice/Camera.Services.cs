// Stand-in for an ONVIF camera: the imaging, events (pull-point), replay and analytics operations and the state the driver sets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

using VMSManagedDevices.Wcf;
using VMSManagedDevices.Wcf.MessageContracts.Onvif;
using VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.Events;
using VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.Imaging;
using VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.Replay;
using VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver20.Analytics;

namespace OnvifDevice
{
    public partial class Camera
    {
        private const string SubscriptionNamespace = "urn:garvanex:onvifdevice";
        private const int MaxMessageLimit = 10;
        private readonly Dictionary<string, int> _subscriptions = new Dictionary<string, int>();
        private int _subscriptionCount;

        /// <summary>The imaging settings of the one video source, as the driver last set them.</summary>
        public ImagingSettings20 ImagingSettings { get; } = new ImagingSettings20
        {
            Brightness = 50, BrightnessSpecified = true, Contrast = 50, ContrastSpecified = true,
            ColorSaturation = 50, ColorSaturationSpecified = true, Sharpness = 50, SharpnessSpecified = true,
            IrCutFilter = IrCutFilterMode.AUTO, IrCutFilterSpecified = true,
            BacklightCompensation = new BacklightCompensation20 { Mode = BacklightCompensationMode.OFF },
            Exposure = new Exposure20 { Mode = ExposureMode.AUTO, MinGain = 0, MinGainSpecified = true, MaxGain = 100, MaxGainSpecified = true },
            Focus = new FocusConfiguration20 { AutoFocusMode = AutoFocusMode.AUTO, NearLimit = 0.1f, NearLimitSpecified = true },
            WhiteBalance = new WhiteBalance20 { Mode = WhiteBalanceMode.AUTO },
            WideDynamicRange = new WideDynamicRange20 { Mode = WideDynamicMode.OFF }
        };

        /// <summary>The continuous focus speed now moving, 0 when stopped.</summary>
        public float FocusSpeed { get; private set; }

        /// <summary>The message limits of the PullMessages calls, in order.</summary>
        public List<int> MessageLimits { get; } = new List<int>();

        /// <summary>Subscriptions ended by Unsubscribe.</summary>
        public int Unsubscribed { get; private set; }

        private static string VideoSource => "VideoSource_1";

        private void AddImaging()
        {
            On<GetImagingSettingsRequest>(Namespaces.Imaging, "GetImagingSettings", (r, e) => new GetImagingSettingsResponse
            {
                ImagingSettings = Convert<ImagingSettings>(CheckSource(r.VideoSourceToken, ImagingSettings))
            });
            On<SetImagingSettingsRequest>(Namespaces.Imaging, "SetImagingSettings", (r, e) =>
            {
                Merge(ImagingSettings, Convert<ImagingSettings20>(CheckSource(r.VideoSourceToken, r.ImagingSettings)));
                return new SetImagingSettingsResponse();
            });
            On<GetOptionsRequest>(Namespaces.Imaging, "GetOptions", (r, e) => new GetOptionsResponse
            {
                ImagingOptions = CheckSource(r.VideoSourceToken, new ImagingOptions20
                {
                    Brightness = Range(0, 100), Contrast = Range(0, 100), ColorSaturation = Range(0, 100), Sharpness = Range(0, 100),
                    IrCutFilterModes = new[] { IrCutFilterMode.ON, IrCutFilterMode.OFF, IrCutFilterMode.AUTO },
                    BacklightCompensation = new BacklightCompensationOptions20 { Mode = new[] { BacklightCompensationMode.OFF, BacklightCompensationMode.ON }, Level = Range(0, 10) },
                    Exposure = new ExposureOptions20 { Mode = new[] { ExposureMode.AUTO, ExposureMode.MANUAL }, MinGain = Range(0, 100), MaxGain = Range(0, 100) },
                    Focus = new FocusOptions20 { AutoFocusModes = new[] { AutoFocusMode.AUTO, AutoFocusMode.MANUAL }, NearLimit = Range(0.1f, 3) },
                    WhiteBalance = new WhiteBalanceOptions20 { Mode = new[] { WhiteBalanceMode.AUTO, WhiteBalanceMode.MANUAL } },
                    WideDynamicRange = new WideDynamicRangeOptions20 { Mode = new[] { WideDynamicMode.OFF, WideDynamicMode.ON } }
                })
            });
            On<GetMoveOptionsRequest>(Namespaces.Imaging, "GetMoveOptions", (r, e) => new GetMoveOptionsResponse
            {
                MoveOptions = CheckSource(r.VideoSourceToken, new MoveOptions { Continuous = new ContinuousFocusOptions { Speed = Range(-1, 1) } })
            });
            On<MoveRequest>(Namespaces.Imaging, "Move", (r, e) =>
            {
                FocusSpeed = CheckSource(r.VideoSourceToken, r.Focus?.Continuous)?.Speed
                             ?? throw new FaultException("NoImagingForSource", "Only continuous focus moves", null);
                return new MoveResponse();
            });
            On<StopRequest>(Namespaces.Imaging, "Stop", (r, e) =>
            {
                FocusSpeed = 0;
                return CheckSource(r.VideoSourceToken, new StopResponse());
            });
        }

        private void AddEvents()
        {
            On<CreatePullPointSubscriptionRequest>(Namespaces.Events, "CreatePullPointSubscription", (r, e) =>
            {
                var id = Interlocked.Increment(ref _subscriptionCount).ToString();
                lock (_subscriptions)
                {
                    _subscriptions[id] = 0;
                }

                var reference = new XmlDocument().CreateElement("dom", "SubscriptionId", SubscriptionNamespace);
                reference.InnerText = id;
                var now = DateTime.UtcNow;
                // Only a relative duration is read for the initial termination time in this stub.
                // An ONVIF device also accepts an absolute time there, which XmlConvert.ToTimeSpan
                // rejects with a FormatException.
                return new CreatePullPointSubscriptionResponse
                {
                    SubscriptionReference = new EndpointReferenceType
                    {
                        Address = new AttributedURIType { Value = $"http://127.0.0.1:{Port}/onvif/pullpoint/{id}" },
                        ReferenceParameters = new ReferenceParametersType { Any = new[] { reference } }
                    },
                    CurrentTime = now,
                    TerminationTime = now + XmlConvert.ToTimeSpan(r.InitialTerminationTime ?? "PT60S")
                };
            });
            On<SetSynchronizationPointRequest>(Namespaces.Events, "SetSynchronizationPoint", (r, e) =>
            {
                // This stub only checks that the subscription exists. An ONVIF device would put
                // the current state of its property events into the next pull.
                Subscription(e);
                return new SetSynchronizationPointResponse();
            });
            On<PullMessagesRequest>(Namespaces.Events, "PullMessages", (r, e) =>
            {
                var id = Subscription(e);
                var timeout = XmlConvert.ToTimeSpan(r.Timeout);
                lock (MessageLimits)
                {
                    MessageLimits.Add(r.MessageLimit);
                }

                if (r.MessageLimit > MaxMessageLimit)
                {
                    throw new FaultException("InvalidArgVal", "Message limit too high",
                        new PullMessagesFaultResponse { MaxTimeout = "PT30S", MaxMessageLimit = MaxMessageLimit });
                }

                int sent;
                lock (_subscriptions)
                {
                    sent = _subscriptions[id]++;
                }

                // The first pull gets the motion alarm of the video source (State true) after a short delay, each later pull after
                // two seconds, its state turning false and true in turn.
                Thread.Sleep(TimeSpan.FromMilliseconds(Math.Min(timeout.TotalMilliseconds, sent > 0 ? 2000 : 200)));
                var now = DateTime.UtcNow;
                // This stub always answers a pull with exactly one motion message and a fixed
                // termination time five minutes ahead. An ONVIF device returns from none up to the
                // message limit of queued messages and waits at most the timeout for them.
                return new PullMessagesResponse
                {
                    CurrentTime = now,
                    TerminationTime = now.AddMinutes(5),
                    NotificationMessage = new[] { MotionAlarm(now, sent % 2 == 0) }
                };
            });
            On<Unsubscribe>(Namespaces.Notification, "Unsubscribe", (r, e) =>
            {
                var id = Subscription(e);
                lock (_subscriptions)
                {
                    _subscriptions.Remove(id);
                    Unsubscribed++;
                }

                return new UnsubscribeResponse();
            });
        }

        private void AddReplayAndAnalytics()
        {
            On<GetReplayUriRequest>(Namespaces.Replay, "GetReplayUri", (r, e) => new GetReplayUriResponse
            {
                Uri = $"rtsp://127.0.0.1:554/replay/{r.RecordingToken}?stream={r.StreamSetup.Stream}&transport={r.StreamSetup.Transport.Protocol}"
            });
            On<GetServiceCapabilitiesRequest>(Namespaces.Replay, "GetServiceCapabilities", (r, e) => new GetServiceCapabilitiesResponse
            {
                Capabilities = new Capabilities4 { ReversePlayback = false, RTP_RTSP_TCP = true }
            });
            On<GetSupportedRulesRequest>(Namespaces.Analytics, "GetSupportedRules", (r, e) => new GetSupportedRulesResponse
            {
                SupportedRules = new SupportedRules
                {
                    RuleDescription = new[] { new ConfigDescription { Name = "tt:CellMotionDetector" }, new ConfigDescription { Name = "tt:LineDetector" } }
                }
            });
            On<GetRulesRequest>(Namespaces.Analytics, "GetRules", (r, e) => new GetRulesResponse
            {
                Rule = new[]
                {
                    new Config
                    {
                        Name = "MyMotionDetectorRule", Type = new XmlQualifiedName("CellMotionDetector", Namespaces.Schema),
                        Parameters = new ItemList { SimpleItem = new[] { new SimpleItem { Name = "MinCount", Value = "5" } } }
                    }
                }
            });
        }

        private NotificationMessageHolderType MotionAlarm(DateTime now, bool state = true)
        {
            var message = new EventMessage
            {
                UtcTime = now,
                PropertyOperation = "Changed",
                Source = new ItemList { SimpleItem = new[] { new SimpleItem { Name = "Source", Value = VideoSource } } },
                Data = new ItemList { SimpleItem = new[] { new SimpleItem { Name = "State", Value = state ? "true" : "false" } } }
            };
            var document = new XmlDocument();
            using (var writer = document.CreateNavigator().AppendChild())
            {
                Soap.GetSerializer(typeof(EventMessage)).Serialize(writer, message, Soap.Prefixes);
            }

            return new NotificationMessageHolderType
            {
                Topic = new TopicExpressionType
                {
                    Dialect = "http://www.onvif.org/ver10/tev/topicExpression/ConcreteSet",
                    Value = "tns1:VideoSource/MotionAlarm"
                },
                Message = new MessageType { Any = document.DocumentElement }
            };
        }

        // The subscription a pull-point call is for: its address path and its reference parameter header must agree.
        private string Subscription(XmlDocument envelope)
        {
            var header = envelope.GetElementsByTagName("SubscriptionId", SubscriptionNamespace).OfType<XmlElement>().FirstOrDefault();
            lock (_subscriptions)
            {
                if (header == null || !_subscriptions.ContainsKey(header.InnerText))
                {
                    throw new FaultException("InvalidArgVal", "Unknown subscription", null);
                }
            }

            return header.InnerText;
        }

        private static T CheckSource<T>(string token, T value)
        {
            return token == VideoSource ? value : throw new FaultException("NoSource", "Unknown video source " + token, null);
        }

        private static FloatRange Range(float min, float max) => new FloatRange { Min = min, Max = max };

        private static T Convert<T>(object value)
        {
            var root = new XmlRootAttribute("Value") { Namespace = Namespaces.Schema };
            var document = new XmlDocument();
            using (var writer = document.CreateNavigator().AppendChild())
            {
                new XmlSerializer(value.GetType(), root).Serialize(writer, value);
            }

            return (T)new XmlSerializer(typeof(T), root).Deserialize(new XmlNodeReader(document));
        }

        // SetImagingSettings changes only what the request carries.
        private static void Merge(ImagingSettings20 target, ImagingSettings20 source)
        {
            var properties = typeof(ImagingSettings20).GetProperties();
            foreach (var property in properties.Where(p => !p.Name.EndsWith("Specified")))
            {
                var specified = properties.FirstOrDefault(p => p.Name == property.Name + "Specified");
                if (specified != null ? (bool)specified.GetValue(source) : property.GetValue(source) != null)
                {
                    property.SetValue(target, property.GetValue(source));
                    specified?.SetValue(target, true);
                }
            }
        }
    }
}
