/*
 * Exercises the serial-port library without needing a reader attached. It lists the ports, then
 * initialises a DACom on the named port, with every event handler attached first so that anything
 * raised during opening is printed. Fixed reader output is then fed straight to the parsing
 * methods, including a private splitter reached by reflection. Finally door commands are sent
 * through an EBSerialPort, each guarded so a failure is printed and the next command still runs.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using SerialPortLibrary;

namespace Examples
{
    /// <summary>
    /// SerialPortLibrary: the port list, a reader initialised on the port named by the first
    /// argument (COM1 when none), the parsers on made-up reader output, and the door commands.
    /// </summary>
    public static class SerialPortLibraryExample
    {
        public static void Run(string[] args)
        {
            // With a ConsoleTraceListener added, Trace output from the library appears inline with
            // the example's own lines.
            Trace.Listeners.Add(new ConsoleTraceListener());
            Console.WriteLine("ports: " + string.Join(", ", EBSerialPort.SerialPortNames));
            try
            {
                // The detail query can throw, so a refusal is printed and the example still goes
                // on to the reader.
                foreach (var port in EBSerialPort.SerialPortDetails.Get())
                    Console.WriteLine($"  {port["Name"]} {port["PNPDeviceID"]} {port["Description"]}");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"port details refused: {ex.GetType().Name}: {ex.Message}");
            }

            string name = args.Length > 0 ? args[0] : "COM1";
            using (var com = new DACom())
            {
                // These handlers are attached before InitializeCom1Port, so events raised while
                // the port opens are seen.
                com.LogChanged += (s, e) => Console.WriteLine("LogChanged: " + e.Message);
                com.GeneralErrorReceived += (s, e) => Console.WriteLine("GeneralErrorReceived: " + e.Tag.Message);
                com.ErrorReceived += (s, e) => Console.WriteLine("ErrorReceived: " + e.EventType);
                com.DataReceived += (s, e) => Console.WriteLine("DataReceived: " + string.Join(", ", e.UserID.Select(Show)) + " " + e.Error);
                Console.WriteLine($"InitializeCom1Port({name}, MagReader)");
                com.InitializeCom1Port(name, COMM_Option.MagReader, 0);
                // Com1 may be null after initialisation; ?. with ?? false then prints false
                // instead of throwing.
                Console.WriteLine("Com1 open: " + (com.Com1?.IsOpen ?? false));

                // what the readers would hand to Com_DataReceived
                Console.WriteLine("MagReader %B1124^DOE/JOHN^?;1124=? -> " + Show(com.GetMagUserID("%B1124^DOE/JOHN^?;1124=?\r\n")));
                // The input holds two CR-LF-terminated lines, showing which line GetMagUserID
                // takes its ID from.
                Console.WriteLine("MagReader two lines -> " + Show(com.GetMagUserID("%B0000^X?\r\n;A5678=?\r\n")));
                // The frame is 36 bytes with the ID in offsets 12 to 15; only the first two are
                // set and the other two stay zero.
                var frame = new byte[36];
                frame[12] = 0x39; frame[13] = 0x30;
                Console.WriteLine("BIOScrypt frame, ID bytes 39 30 00 00 -> " + com.CombineBytes(frame[12], frame[13], frame[14], frame[15]));
                // The splitter is private, so it is found with NonPublic | Instance; Cast<string>
                // relies on its result enumerating strings.
                var split = typeof(DACom).GetMethod("CheckMultipleUserIDExistance", BindingFlags.NonPublic | BindingFlags.Instance);
                var ids = ((System.Collections.IEnumerable)split.Invoke(com, new object[] { "1124\r5678\r" })).Cast<string>();
                Console.WriteLine("PCProx 1124\\r5678\\r -> " + string.Join(", ", ids.Select(Show)));
            }

            // the door commands on a port that is not open: each traces its text, then the write fails
            using (var door = new EBSerialPort(name) { ComOption = COMM_Option.PCPRox })
            {
                // Each method group binds to door when the array is built, and the catch inside
                // the loop lets every command be attempted.
                foreach (Action command in new Action[] { door.OpenDoorControl, door.CloseDoorControl, door.BeepDoorOpen, door.BeepDoorClose })
                {
                    try
                    {
                        command();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine($"  refused: {ex.GetType().Name}: {ex.Message}");
                    }
                }
            }
        }

        /// <summary>
        /// Carriage returns are shown as a literal \r, so a multi-ID result stays on one console
        /// line.
        /// </summary>
        static string Show(string id) => id.Replace("\r", "\\r");
    }
}
