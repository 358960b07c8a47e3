// DateFuncManager, named by BizLogic.SqlBuildersAndChecks.cs but standing nowhere in the repository: written from its
// caller, which writes the value unquoted into an insert as the record's time number.
using System;

namespace TalviFen
{
    internal static class DateFuncManager
    {
        /// <summary>The current time as the number yyyyMMddHHmmss.</summary>
        internal static string GetNumberFormatTime()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmss");
        }
    }
}
