using System;
using ETRIMP_Common;

namespace DalraRex
{
    /// <summary>
    /// The log writer the verification dialogs call (PIMVerificationViewModel.8): writes a caught exception to the program's exception log.
    /// </summary>
    public static class StaticFunction
    {
        public static void RecordLogWPF(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }
}
