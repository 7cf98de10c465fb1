// Stand-in for an ONVIF camera: HTTP listener on 127.0.0.1 with digest authentication; SOAP 1.2 replies written with the driver's contract classes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;

using VMSManagedDevices.Wcf;

namespace OnvifDevice
{
    public partial class Camera
        : IDisposable
    {
        private const string Realm = "OnvifDevice";
        private readonly Dictionary<string, Func<XmlDocument, XmlElement, object>> _operations =
            new Dictionary<string, Func<XmlDocument, XmlElement, object>>();
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _user;
        private readonly string _password;
        private readonly string _nonce = Guid.NewGuid().ToString("N");

        public Camera(int port, string user, string password)
        {
            Port = port;
            _user = user;
            _password = password;
            // Only this loopback prefix is registered, and no WS-Discovery probe is answered, so a
            // client must be given the port; ONVIF devices announce themselves through discovery.
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            AddImaging();
            AddEvents();
            AddReplayAndAnalytics();
            AddDevice();
            AddMedia();
            AddPtz();
            AddSearch();
        }

        public int Port { get; }

        /// <summary>The actions received, in order (e.g. "PullMessages").</summary>
        public List<string> Received { get; } = new List<string>();

        public void Start()
        {
            _listener.Start();
            new Thread(Listen) { IsBackground = true, Name = "OnvifDevice" }.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void On<TRequest>(string ns, string name, Func<TRequest, XmlDocument, object> answer)
        {
            _operations[ns + " " + name] = (envelope, body) => answer((TRequest)Soap.Deserialize(typeof(TRequest), body), envelope);
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            try
            {
                if (!IsAuthorized(context.Request))
                {
                    context.Response.StatusCode = 401;
                    context.Response.AddHeader("WWW-Authenticate", $"Digest realm=\"{Realm}\", qop=\"auth\", nonce=\"{_nonce}\", algorithm=MD5");
                    context.Response.Close();
                    return;
                }

                var envelope = new XmlDocument();
                envelope.Load(context.Request.InputStream);
                var body = Soap.GetBodyElement(envelope);
                byte[] reply;
                var status = 200;
                lock (Received)
                {
                    Received.Add(body?.LocalName);
                }

                try
                {
                    if (body == null || !_operations.TryGetValue(body.NamespaceURI + " " + body.LocalName, out var operation))
                    {
                        throw new FaultException("ActionNotSupported", "Optional action not implemented", null);
                    }

                    reply = Soap.WriteEnvelope(null, operation(envelope, body));
                }
                catch (FaultException fault)
                {
                    status = 500;
                    reply = Soap.WriteFault("Receiver", new XmlQualifiedName(fault.Subcode, "http://www.onvif.org/ver10/error"), fault.Message, fault.Detail);
                }

                context.Response.StatusCode = status;
                context.Response.ContentType = "application/soap+xml; charset=utf-8";
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                context.Response.Abort();
            }
        }

        // RFC 2617 digest, MD5, with or without qop=auth.
        private bool IsAuthorized(HttpListenerRequest request)
        {
            var header = request.Headers["Authorization"];
            if (header == null || !header.StartsWith("Digest ", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            var fields = Regex.Matches(header.Substring(7), @"(\w+)=(""([^""]*)""|([^,\s]*))")
                .Cast<Match>().ToDictionary(m => m.Groups[1].Value.ToLowerInvariant(),
                    m => m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Value);
            string Get(string key) => fields.TryGetValue(key, out var value) ? value : null;
            if (Get("username") != _user || Get("nonce") != _nonce || Get("uri") != request.RawUrl)
            {
                return false;
            }

            var ha1 = Md5($"{_user}:{Realm}:{_password}");
            var ha2 = Md5($"{request.HttpMethod}:{Get("uri")}");
            var expected = Get("qop") == null
                ? Md5($"{ha1}:{_nonce}:{ha2}")
                : Md5($"{ha1}:{_nonce}:{Get("nc")}:{Get("cnonce")}:{Get("qop")}:{ha2}");
            return string.Equals(expected, Get("response"), StringComparison.OrdinalIgnoreCase);
        }

        private static string Md5(string text)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>A SOAP fault the camera answers with: ONVIF subcode (ter:…), reason and optional detail.</summary>
        private class FaultException
            : Exception
        {
            public FaultException(string subcode, string reason, object detail)
                : base(reason)
            {
                Subcode = subcode;
                Detail = detail;
            }

            public string Subcode { get; }

            public object Detail { get; }
        }
    }
}
