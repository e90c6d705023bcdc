/*
 * Drives the JalvoBex data-access layer one area at a time while a local picture web service from
 * Stubs runs for the whole call. The service's address is written into DASettings first, and the
 * server and picture steps read it back from there. Local, server and sync objects all come from
 * the shared DACommon.CurrentObject. Each step prints its results to the console. Calls that can
 * fail go through Try, which prints the exception chain and lets the next step run, so one failing
 * area does not end the run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using GlobalLibrary;
using HelperLibrary;
using JalvoBex;
using JalvoBex.BasicData;

namespace Examples
{
    /// <summary>
    /// JalvoBex: settings, local and server queries, result rows to records, pictures through the
    /// picture web-service stand-in, and a synchronisation, each printing where it stops here.
    /// </summary>
    public static class JalvoBexExample
    {
        public static void Run(string[] args)
        {
            // The using keeps the service running through all six steps and disposes it after
            // Synchronise returns.
            using (var service = new Stubs.PictureWebService())
            {
                // Settings must run first because Server and Pictures take the address from
                // DASettings.WebServiceAddress rather than as an argument.
                Settings(service.Address);
                Queries();
                Records();
                Server();
                Pictures();
                Synchronise();
            }
        }

        static void Settings(string address)
        {
            Console.WriteLine("== Settings (registry)");
            // The values are assigned and then read back through the same static properties, so
            // the prints below show what DASettings actually returns.
            DASettings.WebServiceAddress = address;
            DASettings.OrganizationSys = 7;
            DASettings.EnableBatchSync = true;
            DASettings.BarcodeSetting = new BarcodeSetting { RecognizeQR = true };
            DASettings.FacialRecognitionIntegration = new IntegrationSettingSafr { Sys = 3, Name = "Door", Type = "SAFR", UserName = "cam" };
            Console.WriteLine("WebServiceAddress = " + DASettings.WebServiceAddress);
            // BatchSize is never assigned here, so it prints whatever DASettings yields for an
            // unset value.
            Console.WriteLine("OrganizationSys = " + DASettings.OrganizationSys + ", EnableBatchSync = " + DASettings.EnableBatchSync + ", BatchSize = " + DASettings.BatchSize);
            Console.WriteLine("BarcodeSetting.RecognizeQR = " + DASettings.BarcodeSetting.RecognizeQR);
            // The cast needs FacialRecognitionIntegration to come back as an
            // IntegrationSettingSafr; any other type would throw InvalidCastException here,
            // outside Try.
            var safr = (IntegrationSettingSafr)DASettings.FacialRecognitionIntegration;
            Console.WriteLine("FacialRecognitionIntegration = " + safr.Type + " " + safr.Name + " user " + safr.UserName);
            // The write and the read are wrapped separately, so a refused write still lets the
            // read run; the quotes make an empty or padded result visible.
            Try("AdminPassword = ...", () => DASettings.AdminPassword = "secret");
            Try("AdminPassword read back", () => "\"" + DASettings.AdminPassword + "\"");
        }

        static void Queries()
        {
            Console.WriteLine("== Query builders");
            // The last name holds an apostrophe, so the printed statement shows how
            // InsertUpdateUsersStatusesQuery embeds such text and the DateReturning value.
            var user = new BDUsersStatuses { ContactSys = 12, FirstName = "Ann", LastName = "O'Lee", DateReturning = new DateTime(2024, 5, 6, 17, 30, 0), UserTypeSys = 1 };
            DALocal local = DACommon.CurrentObject.DALocal;
            // The builder results are only printed; the database is reached only by the LoadSQL,
            // ExecuteNonQuery and later calls wrapped in Try.
            Console.WriteLine(local.InsertUpdateUsersStatusesQuery(user));
            Console.WriteLine(local.GetUsersStatusesQuery(statusSysList: new List<int> { 1, 3 }, syncRequired: true));
            DAServer server = DACommon.CurrentObject.DAServer;
            Console.WriteLine(server.GetUserStatusesQuery(7));
            Try("server ContactGroupsAddQuery with a date", () => server.ContactGroupsAddQuery(12, 4, 2, 7, null, new DateTime(2024, 5, 6)));
            Try("local LoadSQL", () => local.LoadSQL(local.GetGroupsQuery()));
            Try("local ExecuteNonQuery", () => local.ExecuteNonQuery(local.DeleteGroupsQuery(4)));
            Try("local TestConnection", () => local.TestConnection());
            Try("local CreateDBFiles", () => local.CreateDBFiles());
            // The script is written to the temp folder so ExecuteDBUpgradeScript gets a real file:
            // two statements, each followed by a GO line.
            string script = Path.Combine(Path.GetTempPath(), "JalvoBexUpgrade.sql");
            File.WriteAllText(script, "CREATE TABLE T (A int)\nGO\nINSERT INTO T VALUES (1)\nGO\n");
            // The handler must be attached before ExecuteDBUpgradeScript runs to see its progress;
            // it stays attached to the shared DALocal afterwards.
            local.UpgradeDBProgressChanged += (s, e) => Console.WriteLine("  upgrade " + e.ProgressPercentage + "% " + e.UserState);
            Try("local ExecuteDBUpgradeScript", () => local.ExecuteDBUpgradeScript(script, true));
            // Try never rethrows, so the script file is deleted even when the upgrade fails.
            File.Delete(script);
        }

        static void Records()
        {
            Console.WriteLine("== Result rows to records");
            // The columns are named after BDUsersStatuses properties, with int and DateTime types
            // where the record holds numbers and dates.
            var table = new DataTable();
            table.Columns.Add("ContactSys", typeof(int));
            table.Columns.Add("FirstName");
            table.Columns.Add("LastName");
            table.Columns.Add("GroupSysList");
            table.Columns.Add("DateReturning", typeof(DateTime));
            // GroupSysList is text separated by a bar and a space ("3| 7"); printing
            // GroupSysCollection joined by commas shows how that text is split.
            table.Rows.Add(12, "Ann", "Lee", "3| 7", DateTime.Today.AddDays(1).AddHours(17));
            // The second row has DBNull in every column but the key and first name, so its line
            // shows what a record holds for null values.
            table.Rows.Add(13, "Bob", DBNull.Value, DBNull.Value, DBNull.Value);
            foreach (var user in table.ToList<BDUsersStatuses>(false))
                Console.WriteLine(string.Format("{0}: {1} | groups [{2}] | returning {3}", user.ContactSys, user.LastNameFirstName, user.GroupSysCollection.ToString(","), user.DateReturningText));
            // The single login row goes into the first table of the set; [0] then takes the first
            // item Create returns, which needs that row to be there.
            var login = new DataSet();
            login.Tables.Add();
            login.Tables[0].Columns.Add("UserSys", typeof(int));
            login.Tables[0].Columns.Add("UserName");
            login.Tables[0].Columns.Add("OrganizationSys", typeof(int));
            login.Tables[0].Rows.Add(2, "admin", 7);
            var item = LoginCheckItem.Create(login)[0];
            Console.WriteLine("LoginCheckItem: " + item + ", user " + item.UserSys + ", organisation " + item.OrganizationSys);
            // The second value has leading and trailing spaces, so the printed comment shows
            // whether GetFormatedComment trims its parts.
            Console.WriteLine("Status comment: " + BDStatus.GetFormatedComment("Lab", " lunch ", "Acme", "back at 2"));
        }

        static void Server()
        {
            Console.WriteLine("== Server");
            // FormatPhoneNumber is a static call on a fixed string, so it is printed directly
            // without Try.
            Console.WriteLine("FormatPhoneNumber: " + DAServer.FormatPhoneNumber("5550100199"));
            DAServer server = DACommon.CurrentObject.DAServer;
            // Each call that goes through the web service address is wrapped in Try, so a refusal
            // is printed and the next check still runs.
            Try("DateOffset", () => server.DateOffset(new DateTime(2024, 5, 6, 12, 0, 0), true));
            Try("TestConnection", () => DAServer.TestConnection(DASettings.WebServiceAddress));
            Try("TestAuthentication", () => DAServer.TestAuthentication(DASettings.WebServiceAddress, "admin", "pw", false));
            Try("LoginCheck", () => server.LoginCheck("admin", "pw", DASettings.WebServiceAddress));
            Try("CheckSystemTime", () => DAServer.CheckSystemTime());
            Try("GetFacialRecognitionIntegrations", () => new DAIntegration().GetFacialRecognitionIntegrations());
            // Logout runs whether or not LoginCheck succeeded; CurrentUser is then printed as
            // "none" when null.
            server.Logout();
            Console.WriteLine("Logout: current user " + (server.CurrentUser == null ? "none" : server.CurrentUser.ToString()));
        }

        static void Pictures()
        {
            Console.WriteLine("== Pictures through the stand-in");
            byte[] png;
            // A blank 40x30 bitmap saved as PNG gives real image bytes to upload without needing a
            // file on disk.
            using (var bitmap = new Bitmap(40, 30))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                // ToArray is taken inside the using block, before the stream and bitmap are
                // disposed.
                png = stream.ToArray();
            }
            // The handler is kept in a variable so the same delegate can be removed at the end;
            // the event is static on DASytariaWS and would otherwise stay attached for the
            // process.
            EventHandler<TrafficEventArgs> traffic = (s, e) => Console.WriteLine("  traffic: sent " + e.BytesSent + ", received " + e.BytesReceived);
            DASytariaWS.TrafficPictureChanged += traffic;
            // The stored address goes through CorrectWebServiceUrl before being used as the
            // client's URL.
            using (var ws = new DASytariaWS { URL = DAServer.CorrectWebServiceUrl(DASettings.WebServiceAddress) })
            {
                DAServer server = DACommon.CurrentObject.DAServer;
                Console.WriteLine("UploadPicture: " + ws.UploadPicture(png, "ann.png"));
                // With ?. a null download prints an empty length instead of throwing.
                Console.WriteLine("DownloadPicture: " + server.DownloadPicture("ann.png")?.Length + " bytes");
                // The printed width and height show whether the 20x15 request was applied; the
                // image is disposed by the using.
                using (var image = DAServer.ConvertBytesToImage(server.DownloadPicture("ann.png", 20, 15), "ann.png"))
                    Console.WriteLine("DownloadPicture 20x15: " + image.Width + "x" + image.Height);
                Try("DownloadPicture (list)", () => server.DownloadPicture(new List<string> { "ann.png" }, 20, 15));
                // Deleting the same name twice shows what DeletePicture returns for a picture that
                // is already gone.
                Console.WriteLine("DeletePicture: " + ws.DeletePicture("ann.png") + ", again: " + ws.DeletePicture("ann.png"));
                Console.WriteLine("DownloadPicture after delete: " + (server.DownloadPicture("ann.png") == null ? "null" : "bytes"));
            }
            DASytariaWS.TrafficPictureChanged -= traffic;
        }

        static void Synchronise()
        {
            Console.WriteLine("== Synchronisation");
            // The event lets this thread wait for SynchronizationCompleted, which the asynchronous
            // run raises once it finishes.
            var done = new ManualResetEvent(false);
            SyncEngine sync = DACommon.CurrentObject.SyncEngine;
            sync.ProgressChanged += (s, e) => Console.WriteLine("  " + e.ProgressPercentage + "% " + e.UserState);
            sync.SynchronizationCompleted += (s, e) =>
            {
                Console.WriteLine("SynchronizationCompleted: " + (e.Error == null ? "no error" : Describe(e.Error)));
                done.Set();
            };
            sync.SynchronizeAsync(SyncEngineRunMode.Full);
            // The wait is capped at 60 seconds; if completion is not signalled by then, the method
            // returns anyway and Run disposes the service. Both handlers stay attached to the
            // shared SyncEngine.
            done.WaitOne(TimeSpan.FromSeconds(60));
        }

        static void Try(string label, Action action)
        {
            // The Action is wrapped in a function that returns "done", so both overloads share one
            // print-and-catch path.
            Try(label, () => { action(); return "done"; });
        }

        static void Try(string label, Func<object> call)
        {
            // Every exception is caught and printed, never rethrown, so the caller always carries
            // on.
            try
            {
                Console.WriteLine(label + ": " + call());
            }
            catch (Exception ex)
            {
                Console.WriteLine(label + ": stops: " + Describe(ex));
            }
        }

        static string Describe(Exception ex)
        {
            string text = ex.GetType().Name + " " + ex.Message;
            // The inner chain is walked outermost first, with " <- " between entries; a wrapper
            // around an IOException prints as "TargetInvocationException msg <- IOException msg".
            for (Exception inner = ex.InnerException; inner != null; inner = inner.InnerException)
                text += " <- " + inner.GetType().Name + " " + inner.Message;
            return text;
        }
    }
}
