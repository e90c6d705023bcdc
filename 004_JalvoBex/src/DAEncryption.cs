/*
 * Supplies the base Encryption class with a fixed 24-byte key and 8-byte IV.
 */
using HelperLibrary;

namespace JalvoBex
{
    public class DAEncryption : Encryption
    {
        public DAEncryption()
            : base(
                Key: new byte[24]
                , IV: new byte[8])
        { }
    }
}
