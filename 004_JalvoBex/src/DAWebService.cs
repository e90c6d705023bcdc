/*
 * Sends SQL text to a remote SOAP service through one shared Service proxy. Each statement is
 * encrypted before it is sent. For queries, the XML reply is decrypted and read into a DataSet.
 * Calls go to whatever address was last set through URL, which normalizes it first.
 */
using JalvoBex.EvtaRioService;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace JalvoBex
{
    internal static class DAWebService
    {


        #region Web Service Call Methods
        /// <summary>
        /// This one static proxy is used by both SQL methods and by the URL property, so changing
        /// URL redirects every later call.
        /// </summary>
        public static Service webService = new Service();

        public static DataSet LoadSQLFromWeb(string strSQL)
        {
            DataSet result = new DataSet();
            DAEncryption objEncryption = new DAEncryption();
            try
            {
                // The reply goes through decrypt, then parse. A reply that parses to no tables is
                // turned into null, so callers get null rather than an empty DataSet.
                result = Deserialize(objEncryption.Decrypt(webService.SQLLoadData(objEncryption.Encrypt(strSQL))));
                if ((result != null) && (result.Tables.Count == 0))
                {
                    result = null;
                }
            }
            catch (Exception ex)
            {
                // A login failure returns an empty DataSet, which callers can tell apart from the
                // null returned for a reply without tables. Any other error is rethrown with the
                // query text in the inner exception.
                if (ex.Message.Contains("Invalid Username or Password"))
                {
                    DataSet error = new DataSet();
                    return error;
                }
                throw new Exception("Error contacting Server. Please check your server settings and try again.", new Exception("[Query]: " + strSQL, ex));
            }

            return result;
        }
        public static bool ExecuteSQLFromWeb(string strSQL)
        {
            bool results;
            DAEncryption objEncryption = new DAEncryption();
            try
            {
                // Only the statement is encrypted; the service's boolean reply is returned
                // unchanged.
                results = webService.SQLRunCommand(objEncryption.Encrypt(strSQL));
            }
            catch (Exception ex)
            {
                throw new System.Exception("Error contacting Server.  Please check your server settings and try again.", ex);
            }

            return results;
        }


        public static string URL
        {
            get
            {
                return webService.Url;
            }
            set
            {
                webService.Url = DAWebService.FormatServiceUrl(value);
            }
        }

        public static DataSet Deserialize(string XmlData)
        {
            MemoryStream ms = new MemoryStream(UTF8Encoding.UTF8.GetBytes(XmlData));
            DataSet dsResult = new DataSet();
            dsResult.ReadXml(ms, XmlReadMode.InferSchema);
            return dsResult;
        }

        public static string FormatServiceUrl(string value)
        {
            if (String.IsNullOrWhiteSpace(value))
            {
                return String.Empty;
            }

            value = value.ToLower().Trim();

            if (!(value.StartsWith("http://") || value.StartsWith("https://")))
            {
                value = "http://" + value;
            }

            if (value.EndsWith("/"))
            {
                value = value.Substring(0, value.Length - 1);
            }

            if (!(value.EndsWith("/webservice/service.asmx")))
            {
                value = value + "/webservice/service.asmx";
            }

            return value;
        }

        public static string FormatServiceUrlForRegistry(string value)
        {
            if (String.IsNullOrWhiteSpace(value))
            {
                return String.Empty;
            }

            value = value.ToLower().Trim();

            if (!(value.StartsWith("http://") || value.StartsWith("https://")))
            {
                value = "http://" + value;
            }

            if (value.EndsWith("/"))
            {
                value = value.Substring(0, value.Length - 1);
            }

            if (value.EndsWith("/webservice/service.asmx"))
            {
                value = value.Substring(0, value.Length - "/webservice/service.asmx".Length);
            }

            return value;
        }
        #endregion
    }
}
