/*
 * Runs the client's server-facing pieces against shared process state: DASettings values, the
 * DAServer and SyncEngine held by DACommon.CurrentObject, and the static DASytariaWS traffic
 * event. Settings are written and read back; pictures are uploaded and deleted through DASytariaWS
 * and downloaded through DAServer against Stubs.PictureWebService. A full synchronization and a
 * batched LoadSQL are expected to fail with a CryptographicException wrapped in PException. Event
 * handlers are removed in finally blocks so later tests don't receive them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using HelperLibrary;
using JalvoBex;
using Xunit;

namespace Tests.JalvoBex
{
    /// <summary>
    /// These share the client's registry settings and DACommon.CurrentObject.
    /// </summary>
    [Collection("Registry")]
    public class ServerTests
    {
        [Fact]
        public void Settings_RoundTripPlainAndJsonValues_EncryptedOnesAreRefused()
        {
            var profile = Guid.NewGuid();
            DASettings.OrganizationSys = 41;
            DASettings.EnableBatchSync = true;
            DASettings.LastSynchDate = new DateTime(2024, 5, 6, 8, 0, 0);
            DASettings.DefaultRollCallProfile = profile;
            // Object-valued settings must keep their type and fields when read back.
            DASettings.BarcodeSetting = new BarcodeSetting { RecognizePdf417 = true };
            DASettings.FacialRecognitionIntegration = new IntegrationSettingSafr { Sys = 3, Type = "SAFR", Directory = "door" };

            Assert.Equal((41, true, new DateTime(2024, 5, 6, 8, 0, 0), profile), (DASettings.OrganizationSys, DASettings.EnableBatchSync, DASettings.LastSynchDate.Value, DASettings.DefaultRollCallProfile.Value));
            Assert.True(DASettings.BarcodeSetting.RecognizePdf417);
            // The integration setting must come back as IntegrationSettingSafr with its Directory
            // intact.
            Assert.Equal("door", Assert.IsType<IntegrationSettingSafr>(DASettings.FacialRecognitionIntegration).Directory);
            // Setting AdminPassword throws CryptographicException instead of storing the text.
            Assert.Throws<CryptographicException>(() => DASettings.AdminPassword = "secret");
            // Setting null clears the date, so later reads give null.
            DASettings.LastSynchDate = null;
            Assert.Null(DASettings.LastSynchDate);
        }

        [Fact]
        public void Pictures_UploadDownloadResizeAndDelete_ThroughTheStandIn()
        {
            byte[] png;
            // A 40 by 30 PNG serves as the picture bytes.
            using (var bitmap = new Bitmap(40, 30))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                png = stream.ToArray();
            }
            var traffic = new List<long>();
            // TrafficPictureChanged is static, so this handler sees every picture call made in the
            // block below and must be removed in finally.
            EventHandler<TrafficEventArgs> count = (s, e) => traffic.Add(e.BytesReceived);
            DASytariaWS.TrafficPictureChanged += count;
            try
            {
                using (var service = new Stubs.PictureWebService())
                using (var ws = new DASytariaWS { URL = DAServer.CorrectWebServiceUrl(service.Address) })
                {
                    // DAServer reads WebServiceAddress, so the server object and ws reach the same
                    // service.
                    DASettings.WebServiceAddress = service.Address;
                    DAServer server = DACommon.CurrentObject.DAServer;

                    Assert.True(ws.UploadPicture(png, "ann.png"));
                    Assert.Equal(png, server.DownloadPicture("ann.png"));
                    // Asking for 20 by 15 returns bytes that decode to an image of exactly that
                    // size.
                    using (var image = DAServer.ConvertBytesToImage(server.DownloadPicture("ann.png", 20, 15), "ann.png"))
                        Assert.Equal(new Size(20, 15), image.Size);
                    // The first delete removes the picture and returns true; the second finds
                    // nothing and returns false.
                    Assert.Equal((true, false), (ws.DeletePicture("ann.png"), ws.DeletePicture("ann.png")));
                    // A missing picture downloads as null.
                    Assert.Null(server.DownloadPicture("ann.png"));
                }
            }
            finally
            {
                DASytariaWS.TrafficPictureChanged -= count;
            }
            // Six picture calls were made (one upload, three downloads, two deletes), and each
            // raised one traffic event.
            Assert.Equal(6, traffic.Count);
            // The second event belongs to the first full download, so its BytesReceived equals the
            // PNG length.
            Assert.Equal(png.Length, traffic[1]);
        }

        [Fact]
        public void SynchronizeAsync_ReportsTheRefusedLoginThroughSynchronizationCompleted()
        {
            SyncEngine sync = DACommon.CurrentObject.SyncEngine;
            var progress = new List<string>();
            RunWorkerCompletedEventArgs completed = null;
            // The completion handler sets this event so the test can wait for the background run,
            // for up to 60 seconds.
            var done = new ManualResetEventSlim();
            ProgressChangedEventHandler onProgress = (s, e) => progress.Add(e.ProgressPercentage + " " + e.UserState);
            RunWorkerCompletedEventHandler onCompleted = (s, e) => { completed = e; done.Set(); };
            // The engine is shared, so both handlers are detached in finally.
            sync.ProgressChanged += onProgress;
            sync.SynchronizationCompleted += onCompleted;
            try
            {
                sync.SynchronizeAsync(SyncEngineRunMode.Full);
                Assert.True(done.Wait(TimeSpan.FromSeconds(60)));
            }
            finally
            {
                sync.ProgressChanged -= onProgress;
                sync.SynchronizationCompleted -= onCompleted;
            }

            // Only the credential step reports progress, at 10 percent, before the run stops.
            Assert.Equal(new[] { "10 Validating user credential..." }, progress);
            Assert.IsType<PException>(completed.Error);
            // The underlying cause is the CryptographicException, wrapped in PException.
            Assert.IsType<CryptographicException>(completed.Error.GetBaseException());
        }

        [Fact]
        public void BatchSyncWithoutBatchSize_StillSendsTheQueries()
        {
            DASettings.EnableBatchSync = true;
            DASettings.BatchSize = 0;

            // A BatchSize of 0 must not end the call early: it reaches the same failure as the
            // refused login, a CryptographicException inside PException.
            var ex = Assert.Throws<PException>(() => DACommon.CurrentObject.DAServer.LoadSQL(new List<string> { "SELECT 1", "SELECT 2" }, false, true));
            Assert.IsType<CryptographicException>(ex.GetBaseException());
        }
    }
}
