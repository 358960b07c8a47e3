// The registration's step that narrows the function modules to what the user's edition may use
// (034 UserCtrlNewRegisterVM.StaticHelpers: processing.SetUserRightFunctionMoudleList()), declared nowhere in the
// first commit. Written from its name and GetDepartList (PlatformProcessing.UserAndEntities), which filters
// GlobalSystemParam.FunctionMoudleList by the declaration-system type and import/export port.
using ETRIMP_Common;

namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
        public void SetUserRightFunctionMoudleList()
        {
            if (GlobalSystemParam.FunctionMoudleList == null)
            {
                return;
            }
            GlobalSystemParam.FunctionMoudleList = GetDepartList();
        }
    }
}
