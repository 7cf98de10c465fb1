/*
 * Builds and parses the SOAP 1.2 messages that ServiceClient exchanges. WriteEnvelope writes the
 * envelope, calling back for headers such as WriteAddressing and WriteUsernameToken before it
 * serializes the body. GetBodyElement, Deserialize and ReadFault take replies apart again.
 * WriteFault goes the other way and serializes a fault through the nested FaultBody,
 * FaultCodeBody, ReasonText and DetailBody types. All serialization goes through GetSerializer,
 * whose per-type cache is shared by all threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using VMSManagedDevices.Wcf.MessageContracts.Onvif;

namespace VMSManagedDevices.Wcf
{
    /// <summary>
    /// SOAP 1.2 envelopes with WS-Addressing headers, written and read with <see cref="XmlSerializer"/> and the ONVIF contract classes.
    /// </summary>
    public static class Soap
    {
        public const string EnvelopeNamespace = "http://www.w3.org/2003/05/soap-envelope";
        private const string WsseNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        private const string WsuNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        private const string PasswordDigestType = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordDigest";

        /// <summary>
        /// Holds one serializer per type. Only GetSerializer touches it, under a lock, because
        /// Dictionary is not safe for concurrent writes.
        /// </summary>
        private static readonly Dictionary<Type, XmlSerializer> Serializers = new Dictionary<Type, XmlSerializer>();

        /// <summary>
        /// Passed to every Serialize call so that bodies and fault details declare the tt, tns1,
        /// wsnt and wsa prefixes instead of generated ones.
        /// </summary>
        public static XmlSerializerNamespaces Prefixes { get; } = new XmlSerializerNamespaces(new[]
        {
            new XmlQualifiedName("tt", Namespaces.Schema), new XmlQualifiedName("tns1", Namespaces.Topics),
            new XmlQualifiedName("wsnt", Namespaces.Notification), new XmlQualifiedName("wsa", Namespaces.Addressing)
        });

        public static XmlSerializer GetSerializer(Type type)
        {
            // Lookup and creation share one lock, so two threads cannot both add the same type,
            // which would make Add throw on the duplicate key.
            lock (Serializers)
            {
                if (!Serializers.TryGetValue(type, out var serializer))
                {
                    serializer = new XmlSerializer(type);
                    Serializers.Add(type, serializer);
                }

                return serializer;
            }
        }

        /// <summary>Writes an envelope; <paramref name="writeHeaders"/> adds header elements, <paramref name="body"/> is a contract object or null.</summary>
        public static byte[] WriteEnvelope(Action<XmlWriter> writeHeaders, object body)
        {
            var stream = new MemoryStream();
            // Writes UTF-8 without a byte-order mark. The writer must be disposed before ToArray
            // so that all buffered output reaches the stream.
            using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                writer.WriteStartElement("s", "Envelope", EnvelopeNamespace);
                // Declaring the a prefix on the envelope lets every addressing header reuse it
                // instead of redeclaring it.
                writer.WriteAttributeString("xmlns", "a", null, Namespaces.Addressing);
                writer.WriteStartElement("s", "Header", EnvelopeNamespace);
                // WriteFault passes null here, which leaves the Header element empty; a null body
                // likewise leaves Body empty.
                writeHeaders?.Invoke(writer);
                writer.WriteEndElement();
                writer.WriteStartElement("s", "Body", EnvelopeNamespace);
                if (body != null)
                {
                    GetSerializer(body.GetType()).Serialize(writer, body, Prefixes);
                }

                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            return stream.ToArray();
        }

        public static void WriteAddressing(XmlWriter writer, string action, string to, IEnumerable<AddressHeader> addressHeaders)
        {
            // Action and To carry mustUnderstand. MessageID is a fresh random UUID per message.
            // ReplyTo names the anonymous address, so the reply comes back in the HTTP response.
            writer.WriteStartElement("a", "Action", Namespaces.Addressing);
            writer.WriteAttributeString("s", "mustUnderstand", EnvelopeNamespace, "1");
            writer.WriteString(action);
            writer.WriteEndElement();
            writer.WriteElementString("a", "MessageID", Namespaces.Addressing, "urn:uuid:" + Guid.NewGuid());
            writer.WriteStartElement("a", "ReplyTo", Namespaces.Addressing);
            writer.WriteElementString("a", "Address", Namespaces.Addressing, "http://www.w3.org/2005/08/addressing/anonymous");
            writer.WriteEndElement();
            writer.WriteStartElement("a", "To", Namespaces.Addressing);
            writer.WriteAttributeString("s", "mustUnderstand", EnvelopeNamespace, "1");
            writer.WriteString(to);
            writer.WriteEndElement();
            if (addressHeaders != null)
            {
                // AddressHeader writes through XmlDictionaryWriter, so the plain writer is
                // wrapped. The Flush pushes the wrapper's output into writer before the caller
                // goes on.
                var dictionaryWriter = XmlDictionaryWriter.CreateDictionaryWriter(writer);
                foreach (var header in addressHeaders)
                {
                    header.WriteAddressHeader(dictionaryWriter);
                }

                dictionaryWriter.Flush();
            }
        }

        /// <summary>WS-Security UsernameToken with a password digest; <paramref name="created"/> is the device's clock.</summary>
        public static void WriteUsernameToken(XmlWriter writer, string user, string password, DateTime created)
        {
            var nonce = new byte[16];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(nonce);
            }

            // Formatted with milliseconds and a Z suffix. The same text is both hashed and written
            // as Created, so the two always agree. ToUniversalTime treats a DateTime of Kind
            // Unspecified as local time.
            var createdText = XmlConvert.ToString(created.ToUniversalTime(), "yyyy-MM-ddTHH:mm:ss.fffZ");
            byte[] digest;
            using (var sha1 = SHA1.Create())
            {
                // PasswordDigest is Base64(SHA-1(nonce bytes + UTF-8 of the Created text +
                // password)). For example, a 16-byte nonce, the 24-character Created text and the
                // password pw give 16 + 24 + 2 = 42 bytes to hash.
                digest = sha1.ComputeHash(nonce.Concat(Encoding.UTF8.GetBytes(createdText + password)).ToArray());
            }

            writer.WriteStartElement("wsse", "Security", WsseNamespace);
            writer.WriteAttributeString("s", "mustUnderstand", EnvelopeNamespace, "1");
            writer.WriteStartElement("wsse", "UsernameToken", WsseNamespace);
            writer.WriteElementString("wsse", "Username", WsseNamespace, user);
            writer.WriteStartElement("wsse", "Password", WsseNamespace);
            writer.WriteAttributeString("Type", PasswordDigestType);
            writer.WriteString(Convert.ToBase64String(digest));
            writer.WriteEndElement();
            // The nonce is sent Base64-encoded so the device can repeat the same hash.
            writer.WriteElementString("wsse", "Nonce", WsseNamespace, Convert.ToBase64String(nonce));
            writer.WriteElementString("wsu", "Created", WsuNamespace, createdText);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        public static XmlElement GetBodyElement(XmlDocument document)
        {
            // OfType skips whitespace and comments. The result is null when there is no root, no
            // Body in the envelope namespace, or no element inside Body.
            var body = document.DocumentElement?.ChildNodes.OfType<XmlElement>()
                .FirstOrDefault(x => x.LocalName == "Body" && x.NamespaceURI == EnvelopeNamespace);
            return body?.ChildNodes.OfType<XmlElement>().FirstOrDefault();
        }

        public static object Deserialize(Type type, XmlElement element)
        {
            // XmlNodeReader lets XmlSerializer read the element in place without re-parsing text.
            using (var reader = new XmlNodeReader(element))
            {
                return GetSerializer(type).Deserialize(reader);
            }
        }

        /// <summary>A SOAP fault body: code, optional subcode (e.g. ter:NotAuthorized), reason and detail.</summary>
        public static byte[] WriteFault(string code, XmlQualifiedName subcode, string reason, object detail)
        {
            return WriteEnvelope(null, new FaultBody(code, subcode, reason, detail));
        }

        /// <summary>Turns a fault element into <see cref="FaultException{TDetail}"/> when its detail is one of <paramref name="detailTypes"/>, else <see cref="OnvifFaultException"/>.</summary>
        public static Exception ReadFault(XmlElement fault, Type[] detailTypes)
        {
            // The s prefix is bound here to the SOAP 1.2 namespace, so lookups match Reason, Code
            // and Detail in that namespace whatever prefix the device used.
            var nsm = new XmlNamespaceManager(fault.OwnerDocument.NameTable);
            nsm.AddNamespace("s", EnvelopeNamespace);
            // Missing parts get defaults: the reason text SOAP fault and the code Receiver. Only
            // the first child element of Detail is considered.
            var reason = new FaultReason(fault.SelectSingleNode("s:Reason/s:Text", nsm)?.InnerText ?? "SOAP fault");
            var code = ReadCode(fault.SelectSingleNode("s:Code", nsm) as XmlElement, nsm) ?? new FaultCode("Receiver");
            var detail = (fault.SelectSingleNode("s:Detail", nsm) as XmlElement)?.ChildNodes.OfType<XmlElement>().FirstOrDefault();
            // A detail type matches when one of its XmlRoot attributes names the detail element in
            // the same namespace; when ElementName is empty, the class name is compared instead.
            // Types without XmlRoot never match, and a null detailTypes always leads to
            // OnvifFaultException.
            var detailType = detail == null ? null : detailTypes?.FirstOrDefault(t =>
                t.GetCustomAttributes(typeof(XmlRootAttribute), false).OfType<XmlRootAttribute>()
                    .Any(r => (string.IsNullOrEmpty(r.ElementName) ? t.Name : r.ElementName) == detail.LocalName && r.Namespace == detail.NamespaceURI));
            if (detailType != null)
            {
                // FaultException<T> is built by reflection through its (detail, reason, code)
                // constructor.
                return (Exception)Activator.CreateInstance(typeof(FaultException<>).MakeGenericType(detailType),
                    Deserialize(detailType, detail), reason, code);
            }

            return new OnvifFaultException(reason, code);
        }

        /// <summary>
        /// Reads a Code or Subcode element recursively. A Value of ter:NotAuthorized gives the name
        /// NotAuthorized, with the namespace that ter is bound to on that Code element. A Value
        /// without a colon gets an empty namespace. Each nested Subcode becomes the subcode of the
        /// FaultCode built for its parent.
        /// </summary>
        private static FaultCode ReadCode(XmlElement element, XmlNamespaceManager nsm)
        {
            var value = element?.SelectSingleNode("s:Value", nsm)?.InnerText;
            if (value == null)
            {
                return null;
            }

            var parts = value.Split(':');
            var name = parts[parts.Length - 1];
            var ns = parts.Length > 1 ? element.GetNamespaceOfPrefix(parts[0]) : "";
            var subcode = ReadCode(element.SelectSingleNode("s:Subcode", nsm) as XmlElement, nsm);
            return new FaultCode(name, ns, subcode);
        }

        [XmlRoot("Fault", Namespace = EnvelopeNamespace)]
        public class FaultBody
        {
            public FaultBody()
            {
            }

            public FaultBody(string code, XmlQualifiedName subcode, string reason, object detail)
            {
                // The main code is qualified with the envelope namespace, so Sender is written as
                // the envelope's Sender value; the subcode keeps its own namespace.
                Code = new FaultCodeBody
                {
                    Value = new XmlQualifiedName(code, EnvelopeNamespace),
                    Subcode = subcode == null ? null : new FaultCodeBody { Value = subcode }
                };
                Reason = new[] { new ReasonText { Lang = "en", Value = reason } };
                if (detail != null)
                {
                    // The detail is serialized into a separate XmlDocument so that DetailBody can
                    // emit its root element verbatim through XmlAnyElement.
                    var document = new XmlDocument();
                    using (var writer = document.CreateNavigator().AppendChild())
                    {
                        GetSerializer(detail.GetType()).Serialize(writer, detail, Prefixes);
                    }

                    Detail = new DetailBody { Any = new[] { document.DocumentElement } };
                }
            }

            public FaultCodeBody Code { get; set; }

            /// <summary>
            /// Serializes as a Reason element wrapping one Text element per item.
            /// </summary>
            [XmlArrayItem("Text")] public ReasonText[] Reason { get; set; }

            public DetailBody Detail { get; set; }
        }

        [XmlType(Namespace = EnvelopeNamespace)]
        public class FaultCodeBody
        {
            /// <summary>
            /// XmlSerializer writes the qualified name as prefix:name text and declares the prefix
            /// where needed.
            /// </summary>
            public XmlQualifiedName Value { get; set; }

            public FaultCodeBody Subcode { get; set; }
        }

        [XmlType(Namespace = EnvelopeNamespace)]
        public class ReasonText
        {
            [XmlAttribute("lang", Namespace = "http://www.w3.org/XML/1998/namespace")] public string Lang { get; set; }

            [XmlText] public string Value { get; set; }
        }

        [XmlType(Namespace = EnvelopeNamespace)]
        public class DetailBody
        {
            [XmlAnyElement] public XmlElement[] Any { get; set; }
        }
    }
}
