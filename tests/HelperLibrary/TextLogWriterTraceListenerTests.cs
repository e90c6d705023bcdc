/*
 * Writes enough lines to a TextLogWriterTraceListener with a 300-byte limit and three pieces to
 * force it to roll over, then reads the log back and deletes it. The assertions expect numbered
 * piece files next to the main file and the oldest lines dropped. The read-back text must be
 * ordered oldest first, and deletion must be refused while the listener is attached to trace
 * listeners.
 */
using System;
using System.IO;
using System.Linq;
using HelperLibrary;
using Xunit;

namespace Tests.HelperLibrary
{
    public class TextLogWriterTraceListenerTests
    {
        [Fact]
        public void RollsIntoNumberedPieces_ReadsBackOldestFirst_AndDeletes()
        {
            string dir = Path.Combine(Path.GetTempPath(), "textlog-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "app.log");
            // Each line is 18 characters plus a line break, so 30 lines far exceed 300 and the
            // file must roll several times.
            var log = new TextLogWriterTraceListener(file) { MaxFileSize = 300, PiecesCount = 3 };
            try
            {
                for (int i = 0; i < 30; i++)
                    log.WriteLine(string.Format("line {0:00} of the log", i));

                // Rolled pieces are named app-1 and app-2, and no app-3 appears with PiecesCount
                // 3.
                Assert.True(File.Exists(Path.Combine(dir, "app-1.log")));
                Assert.True(File.Exists(Path.Combine(dir, "app-2.log")));
                Assert.False(File.Exists(Path.Combine(dir, "app-3.log")));

                string[] lines = log.GetTextLog().ToString().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal("line 29 of the log", lines.Last());
                Assert.DoesNotContain("line 00 of the log", lines);
                // Ordinal order equals write order only because the line numbers are zero-padded
                // to two digits.
                Assert.Equal(lines.OrderBy(l => l, StringComparer.Ordinal), lines);
                // The text kept must fit within the size limit plus two 18-character lines.
                Assert.True(lines.Sum(l => l.Length) <= 300 + 2 * 18);

                log.IsAttachedToTraceListeners = true;
                // DeleteLogFiles throws while the listener is marked as attached.
                Assert.Throws<PException>(() => log.DeleteLogFiles());
                log.IsAttachedToTraceListeners = false;

                log.DeleteLogFiles();
                Assert.Empty(Directory.GetFiles(dir));
                // OpenLogFile reports false once the files are gone.
                Assert.False(log.OpenLogFile());
            }
            finally
            {
                // Detaching again lets Close and the directory deletion run even when an assertion
                // failed part way through.
                log.IsAttachedToTraceListeners = false;
                log.Close();
                Directory.Delete(dir, true);
            }
        }
    }
}
