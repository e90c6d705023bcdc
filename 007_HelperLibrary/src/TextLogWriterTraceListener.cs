/*
 * Writes trace output to a log file, optionally prefixing each message with a timestamp, and
 * splits the log into numbered pieces by size. Every Write or WriteLine passes the text to the
 * base listener and then to OnWrite, which keeps a running byte count in FileSize under
 * lockObject. ValidateFileSize compares that count with PieceFileSize and, once it is exceeded,
 * closes the writer so RenameLogFile can shift every piece up one number, dropping the oldest. A
 * FileSize of -1 means unknown and makes the next write re-read the length from disk.
 * DeleteLogFiles and GetTextLog require the listener to be detached from Trace and Debug first,
 * and pause writing while they work on the files.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.APIs;
using System.Text;

namespace HelperLibrary
{
    public class TextLogWriterTraceListener : TextWriterTraceListener
    {
        /// <summary>
        /// -1 marks the size as unknown; OnWrite then reads the real length from disk before adding
        /// to it.
        /// </summary>
        private long fileSize = -1;

        /// <summary>
        /// Raised with any exception caught in Write or WriteLine; when no handler is attached, the
        /// exception is dropped.
        /// </summary>
        public event EventHandler<EventArgs<Exception>> Error;

        /// <summary>
        /// A value of 0 or less turns piece rotation off (see ValidateFileSize).
        /// </summary>
        private long maxFileSize = 0;
        private long piecesCount = 1;


        /// <summary>
        /// Size limit for one piece, derived from MaxFileSize and PiecesCount by
        /// OnChangingPieceFileSize.
        /// </summary>
        private long pieceFileSize = 0;

        /// <summary>
        /// Changing the count recomputes PieceFileSize; the count also sets how many numbered files
        /// RenameLogFile keeps and DeleteLogFiles and GetTextLog visit.
        /// </summary>
        public long PiecesCount
        {
            get { return piecesCount; }
            set
            {
                if (piecesCount != value)
                {
                    piecesCount = value;
                    OnChangingPieceFileSize();
                }
            }
        }

        public long PieceFileSize
        {
            get { return pieceFileSize; }
            protected set { pieceFileSize = value; }
        }

        /// <summary>
        /// Splits MaxFileSize evenly over the pieces with integer division: 10,000,000 bytes over 4
        /// pieces gives 2,500,000 per piece, and 10 bytes over 3 gives 3. With fewer than two
        /// pieces, the single file may use the whole MaxFileSize.
        /// </summary>
        protected void OnChangingPieceFileSize()
        {
            if (piecesCount < 2)
            {
                PieceFileSize = MaxFileSize;
                return;
            }
            pieceFileSize = maxFileSize / piecesCount;

        }


        /// <summary>
        /// Guards fileinfo and fileSize across writes, Close, DeleteLogFiles and GetTextLog.
        /// </summary>
        object lockObject = new object();

        private string dateTimeFormat = "yyyy-MM-dd HH:mm:ss.fff";
        /// <summary>
        /// When false, Write and WriteLine return before anything reaches the file.
        /// </summary>
        private bool enabled = true;

        private string fileName;

        /// <summary>
        /// Cached for the current file; it is nulled whenever the size must be re-read.
        /// </summary>
        private FileInfo fileinfo;

        /// <summary>
        /// FileName keeps the path given to the base listener, so the size and the piece names can
        /// be derived from it.
        /// </summary>
        public TextLogWriterTraceListener(string fileName) : base(fileName)
        {
            FileName = fileName;
        }

        public TextLogWriterTraceListener(string fileName, string name) : base(fileName, name)
        {
            FileName = fileName;
        }


        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }


        public string DateTimeFormat
        {
            get { return dateTimeFormat; }
            set { dateTimeFormat = value; }
        }

        public string FileName
        {
            get { return fileName; }
            protected set { fileName = value; }
        }

        public long FileSize
        {
            get
            {
                return fileSize;
            }
            protected set { fileSize = value; }
        }

        public long MaxFileSize
        {
            get { return maxFileSize; }
            set
            {
                if (maxFileSize != value)
                {
                    maxFileSize = value;
                    OnChangingPieceFileSize();
                }
            }
        }

        /// <summary>
        /// Adds a "[timestamp]: " prefix only when TraceOutputOptions contains DateTime, writes
        /// through the base listener, then counts the bytes in OnWrite. Any exception, including
        /// one raised during rotation, goes to the Error event instead of to the caller.
        /// </summary>
        public override void Write(string message)
        {
            try
            {
                if (!enabled)
                {
                    return;
                }

                if ((TraceOutputOptions & TraceOptions.DateTime) == TraceOptions.DateTime)
                {
                    message = string.Format("[{0}]: {1}", DateTime.Now.ToString(DateTimeFormat), message);
                }

                base.Write(message);
                OnWrite(message);
            }
            catch (Exception exception)
            {
                if (Error != null)
                {
                    Error(this, new EventArgs<Exception>(exception));
                }
            }
        }

        /// <summary>
        /// Same steps as Write, but the base call also adds the line terminator, and OnWrite counts
        /// only the message text.
        /// </summary>
        public override void WriteLine(string message)
        {
            try
            {
                if (!enabled)
                {
                    return;
                }

                if ((TraceOutputOptions & TraceOptions.DateTime) == TraceOptions.DateTime)
                {
                    message = string.Format("[{0}]: {1}", DateTime.Now.ToString(DateTimeFormat), message);
                }

                base.WriteLine(message);
                OnWrite(message);
            }
            catch (Exception exception)
            {
                if (Error != null)
                {
                    Error(this, new EventArgs<Exception>(exception));
                }
            }
        }

        /// <summary>
        /// A null exception writes nothing; otherwise the text from ToStringRecursive goes through
        /// WriteLine, so the same timestamp and size rules apply.
        /// </summary>
        public void WriteLine(Exception ex)
        {
            if (ex != null)
            {
                WriteLine(ex.ToStringRecursive());
            }
        }

        public void Write(Exception ex)
        {
            if (ex != null)
            {
                Write(ex.ToStringRecursive());
            }
        }

        /// <summary>
        /// Resetting fileinfo and fileSize after the base close makes the next write re-read the
        /// file length.
        /// </summary>
        public override void Close()
        {
            base.Close();

            lock (lockObject)
            {
                fileinfo = null;
                fileSize = -1;
            }
        }

        /// <summary>
        /// Adds the encoded byte count of message to FileSize, then checks the total against the
        /// piece limit. When FileSize is -1, the current length is first taken from disk, or 0 if
        /// the file does not exist yet. An empty message, a missing FileName or writer, or a zero
        /// count leaves the size unchanged.
        /// </summary>
        protected virtual void OnWrite(string message)
        {
            if (string.IsNullOrEmpty(message) || string.IsNullOrEmpty(FileName) || Writer == null || Writer.Encoding == null)
            {
                return;
            }

            // Counted in the encoding the writer writes the file in.
            var size = Writer.Encoding.GetByteCount(message);

            if (size <= 0)
            {
                return;
            }

            lock (lockObject)
            {
                if (FileSize < 0)
                {
                    if (fileinfo == null)
                    {
                        fileinfo = new FileInfo(FileName);
                    }
                    if (!fileinfo.Exists)
                    {
                        FileSize = 0;
                    }
                    else
                    {
                        // FileInfo caches its attributes, so Refresh is needed for Length to
                        // include bytes written since the object was created.
                        fileinfo.Refresh();
                        FileSize = fileinfo.Length;
                    }
                }

                FileSize += size;

                ValidateFileSize();
            }
        }

        /// <summary>
        /// Returns true only when this call added the listener; the Contains check keeps it from
        /// being registered twice.
        /// </summary>
        protected virtual bool AddToTraceListeners()
        {
            if (!System.Diagnostics.Trace.Listeners.Contains(this))
            {
                System.Diagnostics.Trace.Listeners.Add(this);

                return true;
            }
            return false;
        }

        protected virtual bool RemoveFromTraceListeners()
        {
            if (System.Diagnostics.Trace.Listeners.Contains(this))
            {
                System.Diagnostics.Trace.Listeners.Remove(this);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Setting true or false adds the listener to Trace.Listeners or removes it; the results of
        /// the helper calls are discarded.
        /// </summary>
        public virtual bool IsAttachedToTraceListeners
        {
            get
            {
                return System.Diagnostics.Trace.Listeners.Contains(this);
            }
            set
            {
                if (value)
                {
                    AddToTraceListeners();
                }
                else
                {
                    RemoveFromTraceListeners();
                }
            }
        }

        /// <summary>
        /// Debug.Listeners counterpart of AddToTraceListeners, with the same duplicate check.
        /// </summary>
        protected virtual bool AddToDebugListeners()
        {
            if (!System.Diagnostics.Debug.Listeners.Contains(this))
            {
                System.Diagnostics.Debug.Listeners.Add(this);

                return true;
            }
            return false;
        }

        protected virtual bool RemoveFromDebugListeners()
        {
            if (System.Diagnostics.Debug.Listeners.Contains(this))
            {
                System.Diagnostics.Debug.Listeners.Remove(this);

                return true;
            }
            return false;
        }

        public virtual bool IsAttachedToDebugListeners
        {
            get
            {
                return System.Diagnostics.Debug.Listeners.Contains(this);
            }
            set
            {
                if (value)
                {
                    AddToDebugListeners();
                }
                else
                {
                    RemoveFromDebugListeners();
                }
            }
        }

        /// <summary>
        /// Throws while the listener is still attached, so no trace call writes during deletion.
        /// Writing is disabled and the writer is closed so no piece is held open, the cached size
        /// is reset, and each piece from PiecesCount-1 down to 0 is deleted if present. Enabled is
        /// restored in finally even if a delete throws.
        /// </summary>
        public virtual void DeleteLogFiles()
        {
            if (IsAttachedToTraceListeners)
            {
                throw new PException("Detach the log from Trace listeners first.");
            }
            if (IsAttachedToDebugListeners)
            {
                throw new PException("Detach the log from Debug listeners first.");
            }

            lock (lockObject)
            {
                FileInfo fi;
                var e = Enabled;
                try
                {
                    Enabled = false;
                    base.Close();
                    if (Writer != null)
                    {
                        Writer.Close();
                        Writer = null;
                    }

                    fileinfo = null;
                    fileSize = -1;

                    // Start from last piece backwards. For each piece that exists, delete it
                    for (var index = (int)PiecesCount - 1; index >= 0; index--)
                    {
                        fi = new FileInfo(GetPieceFilename(index));
                        if (fi.Exists)
                        {
                            fi.Delete();
                        }
                        fi = null;
                    }
                }
                finally
                {
                    Enabled = e;
                }
            }
        }

        /// <summary>
        /// Nothing happens while rotation is off or the piece is still within PieceFileSize.
        /// Otherwise FileSize is set to -1 so the next write re-reads the length, the writer is
        /// closed to release the file, and RenameLogFile(0) shifts the pieces.
        /// </summary>
        protected virtual void ValidateFileSize()
        {
            if (MaxFileSize <= 0 || FileSize <= PieceFileSize)
            {
                return;
            }

            if (fileinfo.Exists)
            {
                // Force refresh of current fileinfo and size 
                FileSize = -1;

                // Close writer
                Writer.Close();
                Writer = null;

                // Start the rename process
                RenameLogFile(0);
            }
        }

        /// <summary>
        /// Joins all pieces into one StringBuilder, oldest first: the loop runs from the highest
        /// piece number down to 0, so the current file's text comes last. The writer is closed only
        /// just before reading piece 0, the file being written. Each existing piece is read as
        /// UTF-8 in 4096-char blocks, and the cached size is reset after every piece. Enabled is
        /// restored in the outer finally.
        /// </summary>
        public virtual StringBuilder GetTextLog()
        {
            var e = Enabled;
            if (IsAttachedToTraceListeners)
            {
                throw new PException("Detach the log from Trace listeners first.");
            }
            if (IsAttachedToDebugListeners)
            {
                throw new PException("Detach the log from Debug listeners first.");
            }

            try
            {
                Enabled = false;

                lock (lockObject)
                {
                    fileinfo = null;
                    fileSize = -1;
                    StreamReader sr = null;
                    var sb = new StringBuilder();
                    var buff = new char[4096];
                    int charsRead;
                    var buffsize = 4096;
                    string fileName;
                    for (var pieceNum = (int)PiecesCount - 1; pieceNum >= 0; pieceNum--)
                    {
                        fileName = GetPieceFilename(pieceNum);
                        try
                        {
                            // Check if file exist and open it
                            fileinfo = new FileInfo(fileName);
                            if (fileinfo.Exists)
                            {
                                if (pieceNum == 0)
                                {
                                    base.Close();

                                    if (Writer != null)
                                    {
                                        Writer.Close();
                                        Writer = null;
                                    }
                                }
                                sr = new StreamReader(fileName, Encoding.UTF8);

                                // Read the whole file
                                do
                                {
                                    charsRead = sr.ReadBlock(buff, 0, buffsize);
                                    if (charsRead > 0)
                                    {
                                        sb.Append(buff, 0, charsRead);
                                    }
                                } while (charsRead > 0);
                            }
                        }
                        finally
                        {
                            fileinfo = null;
                            fileSize = -1;
                            if (sr != null)
                            {
                                sr.Close();
                            }
                        }
                    }

                    return sb;
                }
            }
            finally
            {
                Enabled = e;
            }
        }

        /// <summary>
        /// Piece 0, or any lower number, is FileName itself. Higher numbers insert "-n" before the
        /// last dot, so "app.log" with 2 gives "app-2.log". A name with no dot gets the suffix at
        /// the end, so "app" gives "app-2".
        /// </summary>
        protected virtual string GetPieceFilename(int pieceNum)
        {
            if (pieceNum <= 0)
            {
                return FileName;
            }
            var i = FileName.LastIndexOf('.');
            if (i >= 0)
            {
                return FileName.Insert(i, string.Format("-{0}", pieceNum));
            }
            return string.Format("{0}-{1}", FileName, pieceNum);
        }

        /// <summary>
        /// Shifts pieces upwards from pieceNum, deepest first, so each target name is free before
        /// MoveTo. With PiecesCount 3 and all files present, RenameLogFile(0) recurses down to 2
        /// and deletes "app-2.log" as the last piece. It then moves "app-1.log" to "app-2.log" and
        /// "app.log" to "app-1.log". A missing piece stops the chain there, leaving the pieces
        /// above it untouched.
        /// </summary>
        protected virtual void RenameLogFile(int pieceNum)
        {
            // Verify current piece
            if (pieceNum >= PiecesCount)
            {
                return;
            }

            // Get file
            var fi = new FileInfo(GetPieceFilename(pieceNum));
            if (!fi.Exists)
            {
                return;
            }

            // Verify next piece: the following piece MUST NOT exist BEFORE rename the current file
            // It cannot rename the current file to an existing file
            RenameLogFile(pieceNum + 1);
            if (pieceNum == PiecesCount - 1)
            {
                fi.Delete();
            }
            else
            {
                fi.MoveTo(GetPieceFilename(pieceNum + 1));
            }
            fi = null;
        }



        /// <summary>
        /// Hides the base property so that code using this type can read the writer but only
        /// derived code can replace it; get and set still go to the base listener's writer.
        /// </summary>
        public new TextWriter Writer
        {
            get { return base.Writer; }
            protected set { base.Writer = value; }
        }

        /// <summary>
        /// Returns false if FileName is empty or the file is absent. Otherwise it passes the file
        /// with the "Open" verb to APIsShell.ShellExecute and returns true without checking that
        /// call's result.
        /// </summary>
        public bool OpenLogFile()
        {
            if (string.IsNullOrEmpty(FileName) || !File.Exists(FileName))
            {
                return false;
            }
            APIsShell.ShellExecute(IntPtr.Zero, "Open", FileName, null, null, (int)ShowCommand.SW_NORMAL);
            return true;
        }

    }
}
