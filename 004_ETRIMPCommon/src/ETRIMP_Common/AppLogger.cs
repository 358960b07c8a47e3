// The program log under the name the detail-collection deduct window's opener (010 DetailCollectingViewModel.DeductAndNumberQuery
// ShowDeduct) calls: AppLogger.ErrorFormat(format, args) -> CommonFunctions.WriteLog of the formatted text.
namespace ETRIMP_Common
{
    public static class AppLogger
    {
        public static void ErrorFormat(string format, params object[] args)
        {
            CommonFunctions.WriteLog(string.Format(format, args));
        }
    }
}
