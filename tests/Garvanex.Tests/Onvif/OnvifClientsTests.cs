/*
 * Calls the ONVIF service clients one by one against a Camera on a free loopback port, without a
 * driver in between. Each test gets its own Camera, created in the constructor and disposed after
 * the test. Client<T> builds a client for one service path, and NewContext gives each call a fresh
 * MemoryCache and a token that is never cancelled.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Caching;
using System.Threading;
using System.Threading.Tasks;
using OnvifDevice;
using VMSManagedDevices.Onvif;
using VMSManagedDevices.Onvif.Clients;
using VMSManagedDevices.Serialization.Data;
using VMSManagedDevices.Wcf;
using Xunit;
using Onvif = VMSManagedDevices.Wcf.MessageContracts.Onvif;

namespace Garvanex.Tests.Onvif
{
    public class OnvifClientsTests : IDisposable
    {
        private readonly Camera _camera;
        private readonly NetworkConfig _network;

        public OnvifClientsTests()
        {
            // The OS picks a free port, and the listener is stopped so the Camera can take it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _camera = new Camera(port, "admin", "secret");
            _camera.Start();
            _network = new NetworkConfig { Host = "127.0.0.1", Port = port, Username = "admin", Password = "secret" };
        }

        public void Dispose() => _camera.Dispose();

        /// <summary>
        /// A new MemoryCache for each context, so nothing cached in one test is seen by another.
        /// </summary>
        private static Context NewContext() => new Context(new MemoryCache("test"), CancellationToken.None);

        private T Client<T>(string path) where T : IClient, new()
        {
            var client = new T();
            client.Initialize(path, _network, new ClientConfig());
            return client;
        }

        [Fact]
        public void A_fault_from_the_camera_carries_its_onvif_subcode()
        {
            var fault = Assert.Throws<OnvifFaultException>(() =>
                Client<ImagingClient10>("/onvif/imaging").GetOptions("VideoSource_9", NewContext()));
            Assert.Equal("NoSource", fault.Code.SubCode.Name);
        }

        [Fact]
        public void Event_monitor_pulls_the_motion_alarm_with_a_shrunk_limit_and_unsubscribes()
        {
            var monitor = new EventMonitor();
            monitor.Initialize("/onvif/events", _network, new ClientConfig());
            var received = new TaskCompletionSource<NotificationMessageEventArgs>();
            monitor.MessageReceived += (s, e) => received.TrySetResult(e);
            using (var cts = new CancellationTokenSource())
            {
                // Run keeps pulling until the token is cancelled; the test cancels after the first
                // message arrives and then waits for Run to return.
                var run = Task.Run(() => monitor.Run(cts.Token));
                Assert.True(received.Task.Wait(TimeSpan.FromSeconds(20)));
                cts.Cancel();
                Assert.True(run.Wait(TimeSpan.FromSeconds(20)));
            }

            var args = received.Task.Result;
            Assert.Equal("tns1:VideoSource/MotionAlarm", args.NotificationMessages.Single().Topic.Value);
            Assert.Contains("NotificationMessage", args.Response);
            Assert.Contains("Name=\"State\" Value=\"true\"", args.Response);
            // The Camera received a limit of 20 on the first pull and 10 on the second.
            Assert.Equal(new[] { 20, 10 }, _camera.MessageLimits.Take(2));
            // After cancellation the monitor unsubscribed once.
            Assert.Equal(1, _camera.Unsubscribed);
        }

        [Fact]
        public void Replay_uri_and_rules_of_both_rule_engines()
        {
            var replay = Client<ReplayClient10>("/onvif/replay");
            var context = NewContext();
            Assert.Equal("rtsp://127.0.0.1:554/replay/Rec1?stream=RTPUnicast&transport=RTSP",
                replay.GetReplayUri("Rec1", RtspStreamType.RtspOverRtp, context));
            Assert.EndsWith("stream=RTPMulticast&transport=UDP", replay.GetReplayUri("Rec1", RtspStreamType.RtspOverUdpMulticast, context));
            Assert.True(replay.GetServiceCapabilities(context).RTP_RTSP_TCP);

            // Both rule engine client versions must return the same supported rules and the same
            // configured rule from the Camera.
            foreach (var rules in new IRuleEngineClient[] { Client<RuleEngineClient10>("/onvif/analytics"), Client<RuleEngineClient20>("/onvif/analytics") })
            {
                Assert.Equal(new[] { "tt:CellMotionDetector", "tt:LineDetector" },
                    rules.GetSupportedRules("VideoAnalytics_1", context).RuleDescription.Select(x => x.Name));
                var rule = rules.GetRules("VideoAnalytics_1", context).Single();
                Assert.Equal("CellMotionDetector", rule.Type.Name);
                Assert.Equal("5", rule.Parameters.SimpleItem.Single().Value);
            }
        }
    }
}
