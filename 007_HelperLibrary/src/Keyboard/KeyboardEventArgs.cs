using System;

namespace HelperLibrary.Keyboard
{
    #region class KeyboardEventArgs

    /// <summary>
    /// Represents the event args for the Click event of the keyboard control.
    /// </summary>
    public class KeyboardEventArgs : EventArgs
    {
        #region private fields

        private KeyboardKey keyboardKey;

        #endregion

        #region props

        /// <summary>
        /// Gets or sets the keyboard key.
        /// </summary>
        /// <value>The keyboard key.</value>
        public KeyboardKey KeyboardKey
        {
            get { return keyboardKey; }
            set { keyboardKey = value; }
        }

        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardEventArgs"/> class.
        /// </summary>
        /// <param name="kbKey">The KeyboardKey object.</param>
        public KeyboardEventArgs( KeyboardKey kbKey )
            : base()
        {
            // The key is held by reference, so later changes to the key object show through these
            // args.
            this.KeyboardKey = kbKey;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardEventArgs"/> class.
        /// </summary>
        public KeyboardEventArgs() 
            : base()
        {
           
        }

        #endregion

        #region public methods

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // Falls back to the type name when the args were built without a key.
            if ( this.KeyboardKey != null )
                return this.KeyboardKey.ToString();
            else
                return base.ToString();
        }

        #endregion
    }

    #endregion
}
