/*
 * Page hooks that receive a data object before deactivation and before activation.
 */
namespace HelperLibrary
{
    public interface IPropertyDialogPage
    {
        void BeforeDeactivated(object dataObject);
        void BeforeActivated(object dataObject);
    }
}
