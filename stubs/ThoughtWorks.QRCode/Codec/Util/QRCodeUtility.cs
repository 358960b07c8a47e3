// Stand-in for ThoughtWorks.QRCode.Codec.Util (ThoughtWorks.QRCode, not served here). The suite
// imports this namespace without using a type from it; the library's text helper is given so that
// the namespace exists.
using System.Text;

namespace ThoughtWorks.QRCode.Codec.Util
{
    public static class QRCodeUtility
    {
        /// <summary>True when the text holds characters outside ISO-8859-1 (single-byte) text.</summary>
        public static bool IsUniCode(string value)
        {
            if (string.IsNullOrEmpty(value))
                return false;
            foreach (char c in value)
            {
                if (c > 0xFF)
                    return true;
            }
            return false;
        }
    }
}
