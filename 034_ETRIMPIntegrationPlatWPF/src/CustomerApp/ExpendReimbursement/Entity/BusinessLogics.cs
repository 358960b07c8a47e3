/*
 * Stores the InterFaceLogic passed to its constructor; the loan-approval click method has an empty
 * body.
 */
namespace CustomerApp.ExpendReimbursement.Entity
{
   public class BusinessLogics
    {
       InterFaceLogic mylogic;
        public BusinessLogics(InterFaceLogic logic)
        {
            mylogic = logic;
        }

       #region 贷款审批
       public void  LoanApprovalCommand1_Click()
       {
       }
       #endregion
    }
}
