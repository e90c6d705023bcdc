// Stand-in for the trial web service that EBInstaller.TrialWebService.ValidationService calls
// (SOAP 1.1, document/literal, namespace http://trial-service.example/). As a licence server's
// stand-in it always refuses: no key validates (empty result) and no trial has days left ("0").
// Install status updates are recorded in StatusUpdates. It listens on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;

namespace TrialServiceStub
{
    public class TrialService : IDisposable
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Ns = "http://trial-service.example/";

        readonly HttpListener listener = new HttpListener();

        /// <summary> Status updates received: operation, then its arguments (mac, status[, interfaceSys]). </summary>
        public readonly List<string[]> StatusUpdates = new List<string[]>();

        public string Url { get; private set; }

        /// <summary> Serves at the given URL, which must name 127.0.0.1. </summary>
        public TrialService(string url)
        {
            var uri = new Uri(url);
            if (uri.Host != "127.0.0.1")
                throw new ArgumentException("The trial service stand-in listens on 127.0.0.1 only.", "url");
            Url = url;
            listener.Prefixes.Add("http://127.0.0.1:" + uri.Port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary> Serves on a free port of 127.0.0.1. </summary>
        public static TrialService OnFreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return new TrialService("http://127.0.0.1:" + port + "/ValidationService.asmx");
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }

                XElement reply;
                try
                {
                    XElement call = XDocument.Load(ctx.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                    // The operation comes from the first body element's name and its arguments are
                    // taken by position, ignoring their element names. The SOAPAction header is
                    // not read, unlike ASP.NET web services, which route by it.
                    reply = Answer(call.Name.LocalName, call.Elements().Select(e => e.Value).ToArray());
                }
                catch (Exception ex)
                {
                    ctx.Response.StatusCode = 500;
                    // Every failure is a soap:Client fault, where ASP.NET web services give
                    // soap:Server for an exception thrown inside a method.
                    reply = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", ex.Message));
                }

                var body = new MemoryStream();
                new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
                    new XElement(Soap + "Body", reply))).Save(body);
                ctx.Response.ContentType = "text/xml; charset=utf-8";
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body.GetBuffer(), 0, (int)body.Length);
                ctx.Response.Close();
            }
        }

        XElement Answer(string operation, string[] args)
        {
            switch (operation)
            {
                case "ValidateKey":
                case "ValidateKeyEx":
                    return Result(operation, string.Empty);
                case "GetTrialDaysLeft":
                    return Result(operation, "0");
                case "UpdateInstallMACStatus":
                case "UpdateInstallMACStatusEx":
                    lock (StatusUpdates)
                        StatusUpdates.Add(new[] { operation }.Concat(args).ToArray());
                    return new XElement(Ns + (operation + "Response"));
                default:
                    throw new NotSupportedException("The trial service stand-in does not serve " + operation + ".");
            }
        }

        static XElement Result(string operation, string value)
        {
            return new XElement(Ns + (operation + "Response"), new XElement(Ns + (operation + "Result"), value));
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
