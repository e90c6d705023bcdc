/*
 * Reports whether an ICMP echo to the given address succeeds; a PingException, such as one for a
 * host name that cannot be resolved, yields false.
 */
using System.Net.NetworkInformation;

namespace SocketConnectors
{
    public static class PingServer
    {
        public static bool Ping(string address)
        {
            try
            {
                using (Ping pingSender = new Ping())
                {
                    return pingSender.Send(address).Status == IPStatus.Success;
                }
            }
            catch (PingException)
            {
            }
            return false;
        }
    }
}
