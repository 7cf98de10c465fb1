/*
 * Holds small static conversions for the ONVIF driver: XML and JSON round trips for converting,
 * comparing and copying objects, a mapping to the ONVIF NetworkConfig, SOAP fault code checks, an
 * xs:duration formatter and a FloatRange to RangeF copy.
 */
using System;
using System.ServiceModel;
using System.Xml;
using System.Xml.Serialization;

using VMSManagedDevices.Serialization.Data;
using VMSManagedDevices.Wcf.MessageContracts.Onvif;

namespace VMSManagedDevices.Onvif
{
    internal static class Helpers
    {
        /// <summary>Reads the XML of <paramref name="value"/> as a <typeparamref name="T"/> (e.g. ONVIF 1.0 ↔ 2.0 types of one element).</summary>
        public static T ConvertBySerialization<T>(object value)
        {
            // Both serializers share this root name and namespace, so the element written for the
            // source type is the one the target type's serializer reads. The two types must
            // therefore agree on member element names.
            var root = new XmlRootAttribute("Value") { Namespace = Namespaces.Schema };
            var document = new XmlDocument();
            using (var writer = document.CreateNavigator().AppendChild())
            {
                // value must not be null, because its runtime type picks the serializer.
                new XmlSerializer(value.GetType(), root).Serialize(writer, value);
            }

            using (var reader = new XmlNodeReader(document))
            {
                return (T)new XmlSerializer(typeof(T), root).Deserialize(reader);
            }
        }

        public static NetworkConfig ToNetworkConfig(VMSManagedDevices.NetworkConfig config)
        {
            // A null config gives a null host and credentials and port 0;
            // NetworkConfig.GetServiceUri then falls back to port 80.
            return new NetworkConfig { Host = config?.Host, Port = config?.Port ?? 0, Username = config?.User, Password = config?.Password };
        }

        public static string ToJson(object value)
        {
            return Serialization.Serializer.Default.Serialize(value);
        }

        public static bool EqualsBySerialization(object a, object b)
        {
            // Compares JSON text, so two distinct objects are equal when every serialized member
            // matches.
            return ToJson(a) == ToJson(b);
        }

        public static string GetRtspDebugString(TransportConfigRtsp transport, StreamKind streamKind)
        {
            if (transport == null)
            {
                return "none";
            }

            // The main stream shows host, port and path as an rtsp URL followed by the RTP mode in
            // brackets. The sub stream has no mode and shows "none" when it has no path.
            return streamKind == StreamKind.MainStream
                ? $"rtsp://{transport.Host}:{transport.Port}{transport.Path} ({transport.RtpMode})"
                : transport.SubstreamPath == null ? "none" : $"rtsp://{transport.SubstreamHost}:{transport.SubstreamPort}{transport.SubstreamPath}";
        }

        /// <summary>A deep copy through JSON.</summary>
        public static T CloneBySerialization<T>(T value)
        {
            // Uses the same serializer as ToJson, so any member it does not write comes back as
            // its default.
            return Serialization.Serializer.Default.Deserialize<T>(Serialization.Serializer.Default.Serialize(value));
        }
    }

    internal static class MessageFaultHelper
    {
        /// <summary>Whether an ONVIF fault code says the credentials were refused (ter:NotAuthorized).</summary>
        public static bool IsUnauthorized(FaultCode code)
        {
            return HasSubcode(code, name => name == "NotAuthorized");
        }

        /// <summary>Whether an ONVIF fault code says the device lacks the action or the feature (ter:ActionNotSupported, ter:NotSupported …).</summary>
        public static bool IsNotSupported(FaultCode code)
        {
            return HasSubcode(code, name => name.EndsWith("NotSupported", StringComparison.Ordinal));
        }

        private static bool HasSubcode(FaultCode code, Func<string, bool> test)
        {
            // Walks from the top code down the SubCode chain, so a match at any level counts; for
            // example, Sender then NotAuthorized passes IsUnauthorized.
            for (var c = code; c != null; c = c.SubCode)
            {
                if (c.Name != null && test(c.Name))
                {
                    return true;
                }
            }

            return false;
        }
    }

    internal static class XmlUtils
    {
        public static string GetXmlDuration(TimeSpan timeSpan)
        {
            // Gives the xs:duration form; for example, 90 seconds becomes PT1M30S.
            return XmlConvert.ToString(timeSpan);
        }
    }

    internal static class Extensions
    {
        public static RangeF ToRangeF(this FloatRange range)
        {
            return new RangeF { Min = range.Min, Max = range.Max };
        }
    }
}
