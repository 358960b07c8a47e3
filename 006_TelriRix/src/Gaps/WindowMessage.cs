// Written from its caller (ImportPrintingOptionsVM): the print result texts and the import header table
// name it names, which stand nowhere else in the repository. Values chosen plainly (see notes 006.md).
namespace ETRIMP_Common
{
    public static class WindowMessage
    {
        public static class AppMsgBoxStr
        {
            /// <summary>Print failed (returned by Print and shown in the message box).</summary>
            public const string sPrintFailMsg = "打印失败";

            /// <summary>Print done: OkCommand compares the result with it to tell success from failure.</summary>
            public const string sPrintSuccessMsg2 = "打印成功";
        }
    }
}

namespace Data.CustomsDeclaration
{
    public static class ConstDefaultHeaderColumnNames
    {
        /// <summary>
        /// Passed as the table of CustomerDeclarationQuery.GetUpdatePrintCountSql after an import print:
        /// the import declaration header table (t_jkbgd_info, as CustomerDeclarationQuery.cs reads it).
        /// </summary>
        public const string BgdPrintCount = "t_jkbgd_info";
    }
}
