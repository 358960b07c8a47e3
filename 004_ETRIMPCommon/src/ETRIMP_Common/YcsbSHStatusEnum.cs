// The review states of an online (远程申报) declaration, named by 042 and 014 but standing nowhere in the
// repository; written from those callers, which use the names only (ToString()).
namespace ETRIMP_Common
{
    public enum YcsbSHStatusEnum
    {
        全部,
        待审核,
        审核中,
        审核未通过,
        审核不通过,
        已申报,
        已复核,
        已退回,
        WaitDeal,
        ReturnEdit,
        WaitFlow,
        BackFlow,
        ApprovalDone,
        CompletePassage,
        YcsbSHStatus_Success
    }
}
