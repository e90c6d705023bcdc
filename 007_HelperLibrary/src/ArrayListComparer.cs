namespace HelperLibrary
{
}
