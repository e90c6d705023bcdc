/*
 * Identifies an Office application; Unknown is 0 and Word through PowerPoint are 1–5.
 */
namespace HelperLibrary
{
    public enum EOfficeApp
    	{
    		Unknown=0,
    		Word,
    		Excel,
    		Outlook,
    		Access,
    		PowerPoint
    	}
}
