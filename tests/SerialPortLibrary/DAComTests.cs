/*
 * Checks how DACom parses reader input and sets up its port: taking a user ID from magnetic-card
 * track text, joining four bytes into an ID, splitting one line that holds two IDs, and logging an
 * unknown COM port name. The splitting method is private and is reached by reflection.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SerialPortLibrary;
using Xunit;

namespace Tests.SerialPortLibrary
{
    public class DAComTests
    {
        [Theory]
        [InlineData("%B1124^DOE/JOHN^?;1124=?\r\n", "1124\r")]
        [InlineData(";AB5678=?", "5678\r")]
        [InlineData("%B0000^X?\r\n;A5678=?\r\n", "A5678\r")]
        public void GetMagUserID_TakesTheTrackID(string track, string id)
        {
            // The ID is taken between ; and = and ends in a carriage return; the cases show
            // ;AB5678 giving 5678, while ;A5678 after a % track keeps its A.
            Assert.Equal(id, new DACom().GetMagUserID(track));
        }

        [Fact]
        public void CombineBytes_BIOScryptFrame_GivesIDLowByteFirst()
        {
            var frame = new byte[36];
            frame[12] = 0x01; frame[13] = 0x01;
            var com = new DACom();
            // Bytes 12 and 13 are both 1 and the rest 0: 1 + 1 × 256 = 257, so the first argument
            // is the low byte.
            Assert.Equal(257, com.CombineBytes(frame[12], frame[13], frame[14], frame[15]));
            // The arguments 1, 2, 3, 4 combine as 0x04030201, with the last argument as the high
            // byte.
            Assert.Equal(0x04030201, com.CombineBytes(1, 2, 3, 4));
        }

        [Fact]
        public void PCProx_SplitsTwoIDs()
        {
            // private: Com_DataReceived applies it to each line a PCProx reader sends
            var split = typeof(DACom).GetMethod("CheckMultipleUserIDExistance", BindingFlags.NonPublic | BindingFlags.Instance);
            var ids = ((IEnumerable)split.Invoke(new DACom(), new object[] { "1124\r5678" })).Cast<string>();
            // The split falls after the carriage return, which stays on the first ID.
            Assert.Equal(new[] { "1124\r", "5678" }, ids);
        }

        [Fact]
        public void InitializeCom1Port_UnknownName_LogsError()
        {
            var messages = new List<string>();
            using (var com = new DACom())
            {
                com.LogChanged += (s, e) => messages.Add(e.Message);
                // COM_NONE is not a valid port name, so no port is opened and Com1 stays null.
                com.InitializeCom1Port("COM_NONE", COMM_Option.MagReader, 0);
                Assert.Null(com.Com1);
            }
            // Exactly one log message is raised, and it includes the rejected name.
            Assert.Equal(new[] { "Error: Invalid first COM port: COM_NONE" }, messages);
        }
    }
}
