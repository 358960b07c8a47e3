// The names another version gives the enterprise codes (034 UserCtrlNewRegisterVM.Registration reads them after registration,
// with its comments: OrgCode 报备号, HscustoOrgNo 纳税人登记号, OrgAgCode 审核信用管理编号): the same values as
// cpcode, nsrdj_no and shxy_no.
namespace Entities.PlatFormEntities
{
    public partial class EnterpriceEntity
    {
        public string OrgCode { get { return cpcode; } set { cpcode = value; } }
        public string HscustoOrgNo { get { return nsrdj_no; } set { nsrdj_no = value; } }
        public string OrgAgCode { get { return shxy_no; } set { shxy_no = value; } }
    }
}
