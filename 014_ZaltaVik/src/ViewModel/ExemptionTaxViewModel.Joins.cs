// Joins of the list's command handlers to the methods of .ExemptionDeclarations/.CommandHandlers that do their job, written from the
// command names and the methods' work.
using Entities.YCSBEntities;

namespace ZaltaVik.ViewModel
{
    public partial class ExemptionTaxViewModel
    {
        partial void JoinLeftOutCommands()
        {
            ExecuteYZQ = Cmd_YZQFK;                       // YZQCommand: 放行指令反馈 (WinYZQFK)
            ExecuteDetectJQ = ShowDoubtfulPointInfo;           // DetectJQCommand: 申报预检 -> 存疑问题
            ExecuteSBNotice = Cmd_ConfirmDeclaration;          // SBNoticeCommand: 申报确认
            ExecuteDQUpload = () => { if (EnsureCurrentRecord()) System.Threading.Tasks.Task.Factory.StartNew(Cmd_GDQuery); };  // DQUploadCommand: 电子底单上传 (DQUploadSbData; the row it works on, then the blocking call off the UI thread)
            ExecutePrintscreen = window => GetGDUrlPrint();       // PrintscreenCommand: 申报截图打印
            ExecuteCheckDoubtfulPoint = ShowDoubtfulPointInfo;
            ExecuteToOfficialDeclaration = () => { if (EnsureCurrentRecord()) System.Threading.Tasks.Task.Factory.StartNew(DeclareExemptionTax); };  // 转正式申报: the chosen row first, as .SubmitAndCancel's checks take it
        }
    }
}
