/*
 * Office versions keyed by major number; 13 has no member, so 2007 (12) is followed by 14.
 */
namespace HelperLibrary
{
    public enum EOfficeVersion
    	{
    		OfficeVersion_Unknown = 0,
    		OfficeVersion_95 = 7,
    		OfficeVersion_97 = 8,
    		OfficeVersion_2000 = 9,
    		OfficeVersion_XP = 10,
    		OfficeVersion_2003 = 11,
    		OfficeVersion_2007 = 12,
    		OfficeVersion_2010 = 14
    	}
}
