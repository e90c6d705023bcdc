/*
 * Downloads one file over FTP on a BackgroundWorker thread, reporting percentage progress with a
 * status text as the user state. The constructor stores the server, credentials, local directory
 * and file name and hooks DoWork, so RunWorkerAsync starts the download. DoWork first asks the
 * server for the file size, then retrieves the file in 4096-byte chunks into a local file,
 * updating ContentLength and CurrentLength as it goes. TestConnection performs only the size
 * request, on the calling thread.
 */
using System;

using System.Net;
using System.ComponentModel;
using System.IO;


namespace HelperLibrary
{
    public class FtpDownloadWorker : BackgroundWorker
    {
        private string server;
        private string user;
        private string password;
        private string destinationDirectory;
        private string fileName;
        private long contentLength = 0;
        private long currentLength = 0;

        /// <summary>
        /// Bytes received so far; reset to 0 at the start of each run and updated on the worker
        /// thread.
        /// </summary>
        public long CurrentLength
        {
            protected set { currentLength = value; }
            get { return currentLength; }
        }

        public long ContentLength
        {
            protected set { contentLength = value; }
            get { return contentLength; }
        }

        public string FileName
        {
            protected set { fileName = value; }
            get { return fileName; }
        }

        public string DestinationDirectory
        {
            protected set { destinationDirectory = value; }
            get { return destinationDirectory; }
        }

        public string Password
        {
            protected set { password = value; }
            get { return password; }
        }

        public string User
        {
            protected set { user = value; }
            get { return user; }
        }

        public string Server
        {
            protected set { server = value; }
            get { return server; }
        }


        public FtpDownloadWorker(string server, string user, string password, string destinationDirectory, string fileName)
            : base()
        {
            this.Server = server;
            this.User = user;
            this.Password = password;
            this.FileName = fileName;
            this.DestinationDirectory = destinationDirectory;
            this.DoWork += new DoWorkEventHandler(FtpDownloadWorker_DoWork);
            // ReportProgress throws InvalidOperationException unless progress reporting is
            // enabled.
            this.WorkerReportsProgress = true;
        }

        private void FtpDownloadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            FtpWebRequest ftp;
            FtpWebResponse response = null;
            Stream ftpStream = null;
            FileStream fs = null;

            int buffLength = 4096;

            contentLength = 0;
            currentLength = 0;

            try
            {

                // The local path is plain concatenation, so DestinationDirectory needs a trailing
                // separator. The file is created or truncated before any FTP request, so a failed
                // download leaves an empty or partial file.
                fs = new FileStream(DestinationDirectory + FileName, FileMode.Create);
                this.ReportProgress(0, "Connecting ...");
                // FileName serves both as the remote path under the server root and as the local
                // file name.
                ftp = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + Server + "/" + FileName));
                ftp.Method = "SIZE";
                ftp.UseBinary = true;
                ftp.Credentials = new NetworkCredential(User, Password);


                try
                {
                    response = null;
                    response = (FtpWebResponse)ftp.GetResponse();
                    // The SIZE reply's ContentLength is the base for the percentages; RETR is
                    // issued as a separate request.
                    contentLength = response.ContentLength;
                }
                finally
                {
                    if (response != null)
                        response.Close();
                }


                ftp = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + Server + "/" + FileName));
                ftp.Method = "RETR";
                ftp.UseBinary = true;
                ftp.Credentials = new NetworkCredential(User, Password);

                try
                {
                    response = null;
                    response = (FtpWebResponse)ftp.GetResponse();
                    ftpStream = response.GetResponseStream();
                    int n;

                    byte[] buff = new byte[buffLength];

                    ReportProgress(0, "Downloading ...");
                    // A read returning 0 marks the end of the stream. The first chunk is read
                    // before the loop, so the first percentage is reported before any write, e.g.
                    // 4096 of 10000 bytes reports 41, with Convert.ToInt32 rounding 40.96.
                    n = ftpStream.Read(buff, 0, buffLength);
                    currentLength += n;
                    // An empty file (length 0) is already complete.
                    ReportProgress(contentLength > 0 ? Convert.ToInt32((100.0 * currentLength) / contentLength) : 100, "Downloading ...");
                    while (n > 0)
                    {
                        fs.Write(buff, 0, n);
                        n = ftpStream.Read(buff, 0, buffLength);
                        currentLength += n;
                        // Inside the loop the cast truncates rather than rounds.
                        ReportProgress((int)((100.0 * currentLength) / contentLength), "Downloading ...");
                    }
                }
                finally
                {
                    if (ftpStream != null)
                        ftpStream.Close();
                }
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                    fs = null;
                }

                if (response != null)
                    response.Close();
            }
            // Reached only when no exception was thrown; otherwise the exception leaves DoWork and
            // BackgroundWorker hands it to RunWorkerCompleted as Error.
            ReportProgress(100, "Download Completed");
        }

        /// <summary>
        /// Returns true or throws, never false: a failed request throws from GetResponse, and a
        /// size of 0 or less throws PException.
        /// </summary>
        public bool TestConnection()
        {
            FtpWebRequest ftp;
            FtpWebResponse response = null;
            ftp = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + Server + "/" + FileName));
            ftp.Method = "SIZE";
            ftp.UseBinary = true;
            ftp.Credentials = new NetworkCredential(User, Password);


            try
            {
                response = null;
                response = (FtpWebResponse)ftp.GetResponse();
                if (response.ContentLength <= 0)
                {
                    throw new PException("Invalid file content length.");
                }
            }
            finally
            {
                if (response != null)
                    response.Close();
            }

            return true;
        }
    }
}
