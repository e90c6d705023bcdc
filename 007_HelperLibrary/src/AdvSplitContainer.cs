using System.Reflection;
using System.Windows.Forms;

namespace HelperLibrary
{
    /// <summary>
    /// Advanced split container allowing to apply the SplitterDistance from derivating control.
    /// </summary>
    internal class AdvSplitContainer : SplitContainer
    {
        #region Constructors

        /// <summary>
        /// Constructor for the AdvSplitContainer.
        /// </summary>
        public AdvSplitContainer() : base()
        {
        }

        #endregion


        #region Methods

        /// <summary>
        /// Applies the split distance.
        /// </summary>
        public void ApplySplitterDistanceEx()
        {
            // ApplySplitterDistance is private to SplitContainer, so it is looked up on that type;
            // a lookup on a derived type can't see it.
            MethodInfo me = typeof(SplitContainer).GetMethod("ApplySplitterDistance", BindingFlags.Instance | BindingFlags.NonPublic);

            // If no such method is found, the call does nothing instead of throwing.
            if (me != null)
            {
                // Exceptions raised inside the invoked method arrive wrapped in a
                // TargetInvocationException.
                me.Invoke(this, null);
            }
        }

        #endregion
    }
}
