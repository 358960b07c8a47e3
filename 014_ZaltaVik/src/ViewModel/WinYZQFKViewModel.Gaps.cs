// Members of the feedback window's view model (WinYZQFKViewModel.cs) and of the list command that opens
// it (ExemptionTaxViewModel.CommandHandlers: Initial, YZQFK) that stand nowhere in the repository, written from their
// callers. The window's 查询 runs the first commit's request/poll/download chain (.UpdateAndConfirm, .CommandsAndTimer); 确定 on the
// finish panel that chain opens closes the window.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Entities.YCSBEntities;
using OnlineDeclarationAppAppBizLogic;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel
    {
        /// <summary>打开前: the screen for the feedback type, then the last stored record of that type.</summary>
        public void Initial()
        {
            InitUI();
            LoadData();
        }

        /// <summary>反馈状态: the tax office's state of this feedback type (042 QueryStatus), shown in ZtText.</summary>
        public void YZQFK()
        {
            Dictionary<string, string> status = _yzqFeedbackLogic.QueryStatus(TheYzqFkTypeEnum.ToString());
            if (status != null && status.Count > 0)
            {
                ZtText = status.First().Value;
                ZtVisibility = Visibility.Visible;
            }
        }

        /// <summary>查询: the window's button starts the first commit's chain (.UpdateAndConfirm Confirm: the check of the month and
        /// document type, the request record, .UpdateAndConfirm Query's request and poll timer, then .CommandsAndTimer QueryCommandExecute and
        /// FKDownloadCommandExecute, which downloads the feedback and reads it in).</summary>
        private void Query(Window window)
        {
            Confirm(window);
        }

        private bool _finishOpen;
        /// <summary>The finish panel (flyout fofinish) is open: the chain's download ended (.CommandsAndTimer FKDownloadCommandExecute).</summary>
        public bool FinishOpen
        {
            get { return _finishOpen; }
            set { _finishOpen = value; RaisePropertyChanged(() => this.FinishOpen); }
        }

        /// <summary>确定 on the finish panel: the feedback is read in, so the window closes (IsOk, 是否自动退出界面, is set
        /// where the chain ends).</summary>
        private void DoDeclare(Window window)
        {
            FinishOpen = false;
            if (IsOk)
                CloseWindow(window);
        }

        /// <summary>关闭: not while a download runs.</summary>
        private void CloseWindow(Window window)
        {
            if (IsHavingNow || window == null)
                return;
            window.Close();
        }

        private static YZQRecordInfo GetYzqRecord(YZQFeedbackLogic logic, string yzqfkType)
        {
            return logic.QueryLatestYzqRecord(yzqfkType);
        }

        private static string GetRecordCode(YZQRecordInfo record) { return record.yzqfk_record_ID; }
        private static string GetRecordMark(YZQRecordInfo record) { return record.flag; }
        private static string GetRecordLocalSbym(YZQRecordInfo record) { return record.sb_ym; }
        private static string GetRecordFeedback(YZQRecordInfo record) { return record.fkxx; }
        private static string GetRecordState(YZQRecordInfo record) { return record.fkzt; }

        private static bool TextMatches(string text, string other)
        {
            return string.Equals(text, other, StringComparison.Ordinal);
        }

        /// <summary>hidden strings: the program's provider (string.Empty)</summary>
        private static string GetResourceString(int id)
        {
            return StringResources.HiddenStrings.Get(id);
        }
    }

    /// <summary>
    /// 反馈窗口的初始文本 (query box and message line). Nothing in the code reveals their texts: empty.
    /// </summary>
    internal static class GlobelClass
    {
        public static readonly string QueryTextWidthTestGWService = string.Empty;
        public static readonly string MessageWidthTestGWService = string.Empty;
    }
}
