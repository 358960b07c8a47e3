// Names of the customs-reply read (WinYZQFKViewModel.5 Read_SCNewXML) and its message box, used there and declared
// nowhere; written from that caller. Values chosen plainly because nothing in the code reveals them:
// NameSpace is empty because the index is read with the plain path "ETRPR/ETRDATA" (its elements carry no
// namespace), so its children are found with the empty one; the tables are their own names (SopInfo_ = the group).
using System.Windows;

namespace ZaltaVik.ViewModel
{
    internal static class SysConst
    {
        /// <summary>the namespace of the reply's index and message files</summary>
        public const string NameSpace = "";
        /// <summary>the key table of the reply (never cleared before a read)</summary>
        public const string dt_Key = "dt_Key";
        /// <summary>备案表 feedback: scores written by Upd_BafbFk, not inserted</summary>
        public const string F_BABZURBAH = "F_BABZURBAH";
        /// <summary>商品资讯资料: after it is saved the intelligence items and the declarations' state are updated</summary>
        public const string SopInfo_Spzxzl = "Spzxzl";
        /// <summary>通知告知货物信息: read from its own file (MessageFile.TZGK)</summary>
        public const string SopInfo_TZGKHWXX = "TZGKHWXX";
    }

    internal static class MessageFile
    {
        /// <summary>the notice file of the reply, beside its index</summary>
        public const string TZGK = "TZGK.xml";
    }

    internal static class MessageBoxHelper
    {
        public static void Show(string text)
        {
            MessageBox.Show(text, "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }
}
