/*
 * Selects the reader type, which decides the parser and baud rate, and the kind of host program.
 */
namespace SerialPortLibrary
{
    public enum COMM_Option
    {
        None,
        MagReader,
        BIOScrypt,
        PCPRox
    }

    public enum SourceUIType
    {
        WinService,
        Application
    }
}
