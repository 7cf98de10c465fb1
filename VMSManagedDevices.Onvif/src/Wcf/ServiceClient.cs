/*
 * Sends one SOAP 1.2 request per call to a single service address and turns the reply into a typed
 * result or an exception. Initialize must run before any call, because Invoke reads the address
 * and credentials it stores. SetHeaders adds optional addressing headers that every later request
 * reuses. Invoke builds the envelope through Soap and posts it with HttpWebRequest. It reads
 * success bodies and XML error bodies alike, then either throws the parsed fault or deserializes
 * the first body element into the response type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading;
using System.Xml;


namespace VMSManagedDevices.Wcf
{
    /// <summary>
    /// One ONVIF service at one address: posts SOAP 1.2 requests (HTTP digest or basic authentication, WS-Security UsernameToken)
    /// and reads the replies and faults.
    /// </summary>
    public abstract class ServiceClient
        : IClient
    {
        private Uri _address;
        private ClientConfig _clientConfig;
        private IList<AddressHeader> _headers;
        private Onvif.NetworkConfig _networkConfig;

        /// <summary>
        /// An absolute servicePath whose scheme starts with http (so https too) is used as is;
        /// anything else, such as a relative path, is resolved through networkConfig.GetServiceUri.
        /// </summary>
        public void Initialize(string servicePath, Onvif.NetworkConfig networkConfig, ClientConfig clientConfig)
        {
            _networkConfig = networkConfig;
            _clientConfig = clientConfig;
            _address = Uri.TryCreate(servicePath, UriKind.Absolute, out var uri) && uri.Scheme.StartsWith("http")
                ? uri
                : networkConfig.GetServiceUri(servicePath);
        }

        /// <summary>
        /// The list is kept by reference and written into every later request; null means no extra
        /// headers.
        /// </summary>
        public void SetHeaders(IList<AddressHeader> addressHeaders)
        {
            _headers = addressHeaders;
        }

        /// <summary>Faults whose detail is one of these types come as FaultException of that type.</summary>
        protected virtual Type[] FaultDetailTypes => null;

        protected TResponse Invoke<TResponse>(string action, object body, CancellationToken cancellationToken,
            Onvif.OperationContext operationContext = null)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var content = Soap.WriteEnvelope(writer =>
            {
                Soap.WriteAddressing(writer, action, _address.ToString(), _headers);
                // A UsernameToken is added only when there is a username. Its Created time uses
                // the device clock from ClientConfig when one is set, and UTC now otherwise; a
                // null password is sent as empty.
                if (!string.IsNullOrEmpty(_networkConfig.Username))
                {
                    Soap.WriteUsernameToken(writer, _networkConfig.Username, _networkConfig.Password ?? "",
                        _clientConfig?.ToDeviceTime(DateTime.UtcNow) ?? DateTime.UtcNow);
                }
            }, body);

            var request = (HttpWebRequest)WebRequest.Create(_address);
            request.Method = "POST";
            request.ContentType = $"application/soap+xml; charset=utf-8; action=\"{action}\"";
            // 60 seconds, in milliseconds, applied to GetRequestStream and GetResponse.
            request.Timeout = 60000;
            if (!string.IsNullOrEmpty(_networkConfig.Username))
            {
                // Lets HttpWebRequest answer a 401 challenge with digest or basic authentication.
                request.Credentials = new NetworkCredential(_networkConfig.Username, _networkConfig.Password ?? "");
            }

            string reply;
            var fault = false;
            // Aborting the request on cancellation makes a blocked GetRequestStream or GetResponse
            // fail; the registration ends when this block exits.
            using (cancellationToken.Register(request.Abort))
            {
                try
                {
                    using (var stream = request.GetRequestStream())
                    {
                        stream.Write(content, 0, content.Length);
                    }

                    using (var response = request.GetResponse())
                    {
                        reply = ReadText(response);
                    }
                }
                catch (WebException ex) when (ex.Response is HttpWebResponse response &&
                                              response.StatusCode != HttpStatusCode.Unauthorized &&
                                              (response.ContentType ?? "").Contains("xml"))
                {
                    // Only HTTP errors other than 401 that have an XML content type are read here
                    // as possible SOAP faults. Other WebExceptions propagate unchanged unless
                    // cancellation caused them.
                    reply = ReadText(response);
                    fault = true;
                }
                catch (WebException) when (cancellationToken.IsCancellationRequested)
                {
                    throw new OperationCanceledException(cancellationToken);
                }
            }

            if (operationContext != null)
            {
                // Stored before parsing, so the raw reply stays available even when parsing fails
                // or a fault is thrown.
                operationContext.Response = reply;
            }

            var document = new XmlDocument();
            document.LoadXml(reply);
            var element = Soap.GetBodyElement(document);
            if (element == null)
            {
                throw new InvalidDataException("SOAP reply without body");
            }

            // Checked before the fault flag, so a SOAP fault throws its own exception whether the
            // HTTP status was success or error.
            if (element.LocalName == "Fault" && element.NamespaceURI == Soap.EnvelopeNamespace)
            {
                throw Soap.ReadFault(element, FaultDetailTypes);
            }

            if (fault)
            {
                throw new InvalidDataException("HTTP error without SOAP fault");
            }

            // XmlSerializer throws InvalidOperationException if the element's name or namespace
            // does not match the XmlRoot of TResponse.
            return (TResponse)Soap.Deserialize(typeof(TResponse), element);
        }

        private static string ReadText(WebResponse response)
        {
            // Always decoded as UTF-8, whatever charset the response declares.
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
