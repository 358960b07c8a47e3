// Gaps of DeclarationDataLogic.cs.doc (ToDeclarationData(object[])): members it uses that stand nowhere in the
// repository, written from that caller.
using System;
using System.Collections.Generic;
using ElraDor.Model;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;

namespace DradaZo
{
    public partial class DeclarationDataLogic
    {
        /// <summary>Signature data of the declaration for the XTTSAI upload; nothing in the repository fills it, so
        /// the upload reports that no signature was obtained.</summary>
        private Dictionary<string, string> _signInfoDic;

        /// <summary>The count query prefix OtherDeclare (.OtherDeclare) puts before the SpPc table and its condition.</summary>
        private const string DataBase = "select count(*) from ";

        /// <summary>ToDeclarationData as OtherDeclare (.OtherDeclare) calls it: the nine values of the object[] form, in its order
        /// (period, target folder, declaration path, tables, two progress texts, data, mode, batch).</summary>
        public object[] ToDeclarationData(string sbYm, string targetDir, string path, List<Declare> declares, string ruleId,
            string ruleName, System.Data.DataSet data, string mode, string sbPc)
        {
            return ToDeclarationData(new object[] { sbYm, targetDir, path, declares, ruleId, ruleName, data, mode, sbPc });
        }

        private static void WriteExceptionLog(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }

        /// <summary>One line in the log: file, event and time of the upload.</summary>
        private static void WriteUpLoadEventLog(string fileName, string eventText, DateTime time)
        {
            CommonFunctions.WriteLog(string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}", time, eventText, fileName));
        }
    }

    internal static class OptionXmlCommonDocExtensions
    {
        /// <summary>The option's node text (006 reads the same through GetOneNodeInnertext).</summary>
        internal static string GetXmlNodeValue(this OptionXmlCommon option, string node)
        {
            return option.GetOneNodeInnertext(node);
        }
    }

    /// <summary>Markers of the upload service's answer for a declaration XML that was altered after signing or
    /// that is not encrypted. Nothing reveals the text; the marker is the code's own name.</summary>
    internal static class UD6ErrorMessagesGenMD5
    {
        internal const string XML_BeChanged = "XML_BeChanged";
        internal const string XML_NeedEncry = "XML_NeedEncry";
    }
}
