/*
 * Runs the email error report and the FTP download worker against local server processes started
 * through LocalServer. It checks what arrives at the server or on disk. The SMTP tests search the
 * sink's printed output for the subject, the body and the sections chosen by the ReportErrorMode
 * flags. The FTP tests write a server config beside a temporary root and download through
 * FtpDownloadWorker, waiting on events for completion and progress. Each FTP test creates its own
 * temporary directory and deletes it in finally.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using HelperLibrary;
using Xunit;

namespace Tests.HelperLibrary
{
    /// <summary>
    /// Jobs that talk to a server: Debian's aiosmtpd as the SMTP sink and vsftpd as the FTP server.
    /// </summary>
    public class ServerJobsTests
    {
        [Fact]
        public void ReportError_SendEmail_ReachesTheSmtpSinkWithTheReport()
        {
            // -u keeps Python output unbuffered, so the printed messages reach the captured output
            // promptly. -l sets the listen address with the chosen port.
            using (var sink = new LocalServer("/usr/bin/python3", port => "-u -m aiosmtpd -n -l 127.0.0.1:" + port))
            {
                // The mode flags choose which sections the report adds. The environment and
                // process sections are among the texts checked below.
                var report = new ReportError(ReportErrorMode.EnvironmentInfo | ReportErrorMode.ProcessInfo)
                {
                    From = "app@example.com", To = "support@example.com", Subject = "Crash report", Error = "Disk full while saving"
                };
                report.SmtpClient.Host = "127.0.0.1";
                report.SmtpClient.Port = sink.Port;

                report.SendEmail();

                // The sink prints END MESSAGE after each message, so waiting for it ensures the
                // whole message is in Output before the other checks run.
                Assert.True(sink.WaitForOutput("END MESSAGE"), sink.Output);
                Assert.Contains("Subject: Crash report", sink.Output);
                Assert.Contains("Disk full while saving", sink.Output);
                Assert.Contains("Environment Information", sink.Output);
                Assert.Contains("ProcessName: ", sink.Output);
            }
        }

        [Fact]
        public void ReportError_SendEmailAsync_KeepsTheCredentialsOfSetCredential()
        {
            using (var sink = new LocalServer("/usr/bin/python3", port => "-u -m aiosmtpd -n -l 127.0.0.1:" + port))
            {
                var report = new ReportError(ReportErrorMode.SystemInfo) { From = "app@example.com", To = "support@example.com", Subject = "Async", Error = "Queued report" };
                report.SmtpClient.Host = "127.0.0.1";
                report.SmtpClient.Port = sink.Port;
                // The test expects SetCredential to store the credentials in CredentialCache, and
                // that cache to be the one assigned to the SMTP client.
                report.SetCredential("operator", "secret");
                AsyncCompletedEventArgs completed = null;
                var done = new ManualResetEventSlim();
                // The client's SendCompleted event marks the end of the async send.
                report.SmtpClient.SendCompleted += (s, e) => { completed = e; done.Set(); };

                // The returned token is the user state of the async send and is compared with the
                // completion event.
                object token = report.SendEmailAsync();

                Assert.True(done.Wait(20000));
                Assert.Null(completed.Error);
                Assert.Equal(token, completed.UserState);
                Assert.Same(report.CredentialCache, report.SmtpClient.Credentials);
                // The cache entry is looked up by host, port and the Basic scheme.
                Assert.Equal("secret", report.CredentialCache.GetCredential("127.0.0.1", sink.Port, "Basic").Password);
                Assert.True(sink.WaitForOutput("Queued report"), sink.Output);
            }
        }

        static LocalServer StartFtpServer(string root)
        {
            return new LocalServer("/usr/sbin/vsftpd", port =>
            {
                // The config file is written one level above the root, so it is not inside the
                // directory served over FTP.
                string config = Path.Combine(root, "..", "vsftpd.conf");
                // background=NO keeps the server in the foreground so the Process handle tracks
                // it. Anonymous read-only access is enough for downloads.
                File.WriteAllText(config, string.Join("\n",
                    "listen=YES", "background=NO", "listen_address=127.0.0.1", "listen_port=" + port, "run_as_launching_user=YES",
                    "anonymous_enable=YES", "anon_root=" + root, "anon_world_readable_only=NO", "local_enable=NO", "write_enable=NO",
                    "seccomp_sandbox=NO", ""));
                // The config path is the only argument the server receives.
                return config;
            });
        }

        static (FtpDownloadWorker worker, RunWorkerCompletedEventArgs result, int[] percents) Download(int port, string destination, string file)
        {
            // The destination is passed with a trailing separator, and the file is later read back
            // from destination/file.
            var worker = new FtpDownloadWorker("127.0.0.1:" + port, "anonymous", "guest@example.com", destination + Path.DirectorySeparatorChar, file);
            var percents = new ConcurrentQueue<int>();
            RunWorkerCompletedEventArgs result = null;
            var done = new ManualResetEventSlim();
            // Progress can arrive on other threads, hence the concurrent queue.
            worker.ProgressChanged += (s, e) => percents.Enqueue(e.ProgressPercentage);
            worker.RunWorkerCompleted += (s, e) => { result = e; done.Set(); };
            worker.RunWorkerAsync();
            Assert.True(done.Wait(20000));
            // The final 100 percent may be reported after completion, so there is a short wait
            // without an assert; the callers check it.
            SpinWait.SpinUntil(() => percents.Contains(100), 2000);
            return (worker, result, percents.ToArray());
        }

        [Fact]
        public void FtpDownloadWorker_DownloadsTheFileWithProgressTo100()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid().ToString("N"));
            string root = Path.Combine(dir, "root"), destination = Path.Combine(dir, "download");
            Directory.CreateDirectory(root);
            Directory.CreateDirectory(destination);
            // 50000 seeded random bytes are expected to produce at least one progress report
            // strictly between 0 and 100.
            var data = new byte[50000];
            new Random(7).NextBytes(data);
            File.WriteAllBytes(Path.Combine(root, "update.bin"), data);
            try
            {
                using (var server = StartFtpServer(root))
                {
                    var (worker, result, percents) = Download(server.Port, destination, "update.bin");

                    Assert.Null(result.Error);
                    Assert.Equal(data, File.ReadAllBytes(Path.Combine(destination, "update.bin")));
                    Assert.Equal(data.Length, worker.ContentLength);
                    Assert.Contains(100, percents);
                    Assert.Contains(percents, p => p > 0 && p < 100);
                    // TestConnection succeeds for a non-empty file. The next test covers the empty
                    // and missing cases.
                    Assert.True(worker.TestConnection());
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void FtpDownloadWorker_EmptyFileDownloads_ButFailsTheConnectionTest()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid().ToString("N"));
            string root = Path.Combine(dir, "root"), destination = Path.Combine(dir, "download");
            Directory.CreateDirectory(root);
            Directory.CreateDirectory(destination);
            File.WriteAllBytes(Path.Combine(root, "empty.bin"), new byte[0]);
            try
            {
                using (var server = StartFtpServer(root))
                {
                    var (worker, result, percents) = Download(server.Port, destination, "empty.bin");

                    Assert.Null(result.Error);
                    Assert.Empty(File.ReadAllBytes(Path.Combine(destination, "empty.bin")));
                    Assert.Contains(100, percents);
                    // The empty file downloads fine, but TestConnection throws PException for it.
                    // A missing file makes TestConnection throw WebException.
                    Assert.Throws<PException>(() => worker.TestConnection());
                    Assert.Throws<WebException>(() => new FtpDownloadWorker("127.0.0.1:" + server.Port, "anonymous", "guest", destination, "missing.bin").TestConnection());
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
