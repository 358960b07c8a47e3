/*
 * Declares UDF_ShowView, which takes a BusinessLogics; BusinessLogics in turn keeps an
 * InterFaceLogic reference.
 */
namespace CustomerApp.ExpendReimbursement.Entity
{
    public interface InterFaceLogic
    {
        #region 贷款审批
       void UDF_ShowView(BusinessLogics blogic);
        #endregion
    }
}
