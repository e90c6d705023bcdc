namespace HelperLibrary
{
	/// <summary>
    /// Provides data for error events.
    /// </summary>
    public class ErrorEventArgs : System.EventArgs
    {
        private System.Exception error;

        /// <summary>
        /// Gets or sets the error.
        /// </summary>
		public System.Exception Error
		{
            get 
			{
                return error;
            }
            set
			{
                error = value;
            }
        }

		/// <summary>
		/// Leaves Error null, so handlers must allow for a missing exception.
		/// </summary>
		public ErrorEventArgs()
		{
		}
		public ErrorEventArgs(System.Exception ex)
		{
			Error = ex;
		}
	}
}
