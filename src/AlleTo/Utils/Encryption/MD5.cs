using System.Text;

namespace AlleTo.Utils.Encryption {
    /// <summary>
    /// MD5 as a hex string. ComputeHash hashes the UTF-8 bytes of its input and returns the digest
    /// as two uppercase digits per byte like ConversionUtils; "abc" gives
    /// "900150983CD24FB0D6963F7D28E17F72".
    /// </summary>
    public class MD5 {

        ///<summary>Hashes the UTF-8 bytes of a string.</summary>
        ///<param name="input">String to hash.</param>
        public string ComputeHash(string input) {
            return ConversionUtils.ToByteString(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(input)), "");
        }
    }
}
