// Stand-in for the picture methods of the server web service (WebService/Service.asmx), which
// can't be had here. It answers the client proxy's SOAP 1.1 on 127.0.0.1: UploadPicture stores a
// picture under its file name, Download returns it, DownloadPictureEx returns it resized to the
// width and height asked, DeletePicture removes it. Every other method (the SQL calls and the
// encrypted picture list, which need the server's hidden key) gets the SOAP fault of an unknown
// method.
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;

namespace Stubs
{
    /// <summary>
    /// Every failure, whether a bad argument, a picture that will not decode or an unknown method,
    /// comes back as a soap:Client fault with HTTP 500. ASP.NET web services report an exception
    /// thrown inside a method as soap:Server instead. The method is picked from the name of the
    /// first element in the SOAP body, and the SOAPAction header is never read, while ASP.NET web
    /// services route SOAP 1.1 calls by that header.
    /// </summary>
    public class PictureWebService : IDisposable
    {
        const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        const string ServiceNs = "http://tempuri.org/";

        readonly HttpListener listener = new HttpListener();
        readonly ConcurrentDictionary<string, byte[]> pictures = new ConcurrentDictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Server address to give the client, e.g. "http://127.0.0.1:40123".
        /// </summary>
        public string Address { get; private set; }

        /// <summary>
        /// Starts listening on a free port of 127.0.0.1.
        /// </summary>
        public PictureWebService()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Address = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Address + "/");
            listener.Start();
            new Thread(Listen) { IsBackground = true, Name = "PictureWebService" }.Start();
        }

        void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            string body;
            try
            {
                var request = new XmlDocument();
                request.Load(context.Request.InputStream);
                XmlElement call = null;
                foreach (XmlNode node in request.GetElementsByTagName("Body", SoapNs)[0].ChildNodes)
                    call = call ?? node as XmlElement;
                body = Call(call.LocalName, name => call[name, ServiceNs]?.InnerText);
                context.Response.StatusCode = 200;
            }
            catch (Exception ex)
            {
                body = string.Format("<soap:Fault><faultcode>soap:Client</faultcode><faultstring>{0}</faultstring><detail /></soap:Fault>", System.Security.SecurityElement.Escape(ex.Message));
                context.Response.StatusCode = 500;
            }
            byte[] response = Encoding.UTF8.GetBytes(string.Format(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"{0}\"><soap:Body>{1}</soap:Body></soap:Envelope>", SoapNs, body));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(response, 0, response.Length);
            context.Response.Close();
        }

        string Call(string method, Func<string, string> arg)
        {
            string result;
            switch (method)
            {
                case "UploadPicture":
                    pictures[arg("fileName")] = Convert.FromBase64String(arg("picture"));
                    result = "true";
                    break;
                case "DeletePicture":
                    result = pictures.TryRemove(arg("fileName"), out _) ? "true" : "false";
                    break;
                case "Download":
                    result = pictures.TryGetValue(arg("fileName"), out byte[] picture) ? Convert.ToBase64String(picture) : null;
                    break;
                case "DownloadPictureEx":
                    result = pictures.TryGetValue(arg("fileName"), out picture)
                        ? Convert.ToBase64String(Resize(picture, int.Parse(arg("width")), int.Parse(arg("height")))) : null;
                    break;
                default:
                    throw new NotSupportedException("Server did not recognize the value of HTTP Header SOAPAction: " + ServiceNs + method + ".");
            }
            return string.Format("<{0}Response xmlns=\"{1}\">{2}</{0}Response>", method, ServiceNs,
                result == null ? string.Empty : string.Format("<{0}Result>{1}</{0}Result>", method, result));
        }

        static byte[] Resize(byte[] picture, int width, int height)
        {
            using (var source = Image.FromStream(new MemoryStream(picture)))
            using (var resized = new Bitmap(source, width, height))
            using (var output = new MemoryStream())
            {
                resized.Save(output, source.RawFormat);
                return output.ToArray();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
