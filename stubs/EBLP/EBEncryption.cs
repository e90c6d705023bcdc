// Stand-in for the maker's licence library (EBLP), which can't be had here. It validates no key:
// every check is refused with the ExpiredException its callers handle.
using HelperLibrary;

namespace EBLP
{
    /// <summary>
    /// What a validated licence key grants; the stand-in never hands one out.
    /// </summary>
    public class EBApplicationSecurity
    {
    }

    public class EBEncryption
    {
        public EBApplicationSecurity ValidateKeyEx(string key, int orgSys, int primaryOrgSys)
        {
            throw new ExpiredException("The licence key could not be validated: the licence library is a stand-in that refuses every key.");
        }
    }
}
