// Members of the feedback window's view model (WinYZQFKViewModel.cs) and of the list command that opens
// it (ExemptionTaxViewModel.6: Initial, YZQFK) that stand nowhere in the repository, written from their
// callers. The window's three commands run through 042's YZQFeedbackLogic (request, status, download);
// 确定 then reads the downloaded file in (.2 ReadInAuditingFeedbackFile -> .3 FK_NewRead).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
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

        /// <summary>查询 (申请反馈): asks the tax office for the feedback of SbYm and the chosen document type.</summary>
        private void Query(Window window)
        {
            string type = TheYzqFkTypeEnum.ToString();
            string sbym = SbYm;
            string dzType = DzTypeSelectedItem.Key;
            IsDownLoading = true;
            Task.Factory.StartNew(() => _yzqFeedbackLogic.SendFKUp(type, sbym, dzType)).ContinueWith(t =>
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    IsDownLoading = false;
                    if (t.Exception != null)
                        ZtText = t.Exception.InnerException.Message;
                    else if (!string.IsNullOrEmpty(t.Result))
                        ZtText = t.Result;
                    ZtVisibility = Visibility.Visible;
                }));
            });
        }

        /// <summary>确定 (下载反馈): downloads the feedback file of this type (042 DownLoad_FK); FilePath holds it, and it is read in.</summary>
        private void DoDeclare(Window window)
        {
            string type = TheYzqFkTypeEnum.ToString();
            IsDownLoading = true;
            IsHavingNow = true;
            Task.Factory.StartNew(() =>
            {
                string fkxx, zt, fileName;
                string path = _yzqFeedbackLogic.DownLoad_FK(type, out fkxx, out zt, out fileName);
                return new[] { path, fkxx, zt };
            }).ContinueWith(t =>
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    IsDownLoading = false;
                    IsHavingNow = false;
                    if (t.Exception != null)
                    {
                        ZtText = t.Exception.InnerException.Message;
                        return;
                    }
                    FilePath = t.Result[0] ?? string.Empty;
                    FkxxText = t.Result[1];
                    ZtText = t.Result[2];
                    IsDownLoadFinish = !string.IsNullOrEmpty(FilePath);
                    ZtVisibility = Visibility.Visible;
                    // the downloaded file is read into the local tables (.2 ReadInAuditingFeedbackFile), off the UI thread
                    if (IsDownLoadFinish)
                        Task.Factory.StartNew(ReadInAuditingFeedbackFile);
                }));
            });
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
            return p2Ztdq4TU0D1imLCa66.jtn8ab4omtFGd8Q7H3r.WdmXGu4k0m(id);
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
