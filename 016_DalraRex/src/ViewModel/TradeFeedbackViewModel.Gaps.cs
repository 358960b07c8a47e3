using System.Data;
using System;
using System.Collections.Generic;
using Entities;
using ETRIMP_BusinessLogic;
using TalviFen;
using DalraRex.Model;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// Fields the other pieces use under their obfuscated names.
    /// </summary>
    public partial class TradeFeedbackViewModel
    {
        private readonly BizLogic SQohgGMpIH = new BizLogic();
        private Dictionary<string, Declare> Ca8tt0lKM7;
        private System.Action O8etbj3wLk;
        private System.Action A0qt2irWAS;
        private System.Action EcKtEaG7P4;
        private System.Action kjZt73i7Ei;
        private System.Timers.Timer tMKhbN2FNt;
        private DataSet piGthxlOqG;
        private string cbthzsVjQT;
        private string QE4ter4ci8;
        private object[] HxetnPNKtl;
        private bool IkXtDGhrHm;
        private string YO9hiSetsc;
        private string p1nhuBtUMH;
        private string jL0hNX2SDM;
        private string OmohSHSyw8;
        private string dGchfC5T2Q;
        private decimal Ip5hBTGvPU;
        private int dr7h1ZGUxf;

        /// <summary>The feedback screen's first load (PIMVerificationViewModel.7 before it opens it).</summary>
        public void InitData()
        {
            LoadData();
        }

        /// <summary>Opens the screen on the tab of the route (FeedBackState).</summary>
        public void RouteSetCommand(int route)
        {
            TabSelectIndex = route;
        }

        /// <summary>The platform data the feedback screen works with (its declaration way).</summary>
        private void YZSBFeedBackCommon(PlatformProcessing platform)
        {
            platform.InitPlatformData();
        }

        /// <summary>The feedback text of the latest feedback record ("" when none).</summary>
        private string GetFkxxCode()
        {
            var record = bizLogic.QueryLatestYzqRecord(string.Empty);
            return record == null ? string.Empty : record.fkxx + "";
        }

        /// <summary>Query of the declaration number (the query command).</summary>
        private void ExecuteQueryCommand(System.Windows.Window window)
        {
            QueryAuditingResult(window);
        }

        /// <summary>Feedback read of the chosen file (the first feedback command).</summary>
        private void ExtractDataLast(System.Windows.Window window)
        {
            SetProgressBarVisibility(window);
        }

        /// <summary>Feedback by schedule: the month is checked, then the feedback record is polled.</summary>
        private void ExtractDataSetover(System.Windows.Window window)
        {
            CheckFeedbackContent();
            if (string.IsNullOrEmpty(TextMessage) && !string.IsNullOrEmpty(SbYm) && SbYm.Length >= 4) TimeStart();
        }

        /// <summary>Reads the chosen feedback file: it is decrypted (new key first, then the older ones) into the
        /// feedback folder under the program folder. The full reader (.4 with its XML table pieces) is not yet
        /// compiling; delete this part when it comes in.</summary>
        public void ReadInAuditingFeedbackFile()
        {
            try
            {
                if (string.IsNullOrEmpty(FilePath)) return;
                string target = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FeedBack") + System.IO.Path.DirectorySeparatorChar;
                System.IO.Directory.CreateDirectory(target);
                string temp = target + System.IO.Path.GetFileName(FilePath);
                System.IO.File.Copy(FilePath, temp, true);
                var files = ETRIMP_Common.CommonFunctions.FkEncodeSbFile(FilePath, temp, target);
                TextMessage = files != null && files.Count > 0 ? "反馈文件读入完成" : "反馈文件读入失败";
            }
            finally
            {
                BorderThicknessVisibility = System.Windows.Visibility.Hidden;
                ProcessMerIsEnable = true;
            }
        }

        /// <summary>The window the query was started from.</summary>
        private System.Windows.Window YHMhcgviNV;

        /// <summary>A query needs a month (yyyy or yyyyMM).</summary>
        private bool JJ87bxd8r()
        {
            return !string.IsNullOrEmpty(SbYm) && SbYm.Length >= 4;
        }

        /// <summary>The mask shows while the query runs.</summary>
        private void pLKrrq5hM()
        {
            BorderThicknessVisibility = System.Windows.Visibility.Visible;
        }

        /// <summary>Each tick counts down; at zero the timer stops and the feedback is searched again.</summary>
        private void JP0vUPUyY(object sender, System.Timers.ElapsedEventArgs e)
        {
            countDown--;
            if (countDown > 0) return;
            StopTimer(tMKhbN2FNt);
            countDown = 60;
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(TextMessageSearch));
        }

        /// <summary>The small window closed: the polling stops.</summary>
        private void q2n9erWbf()
        {
            if (tMKhbN2FNt != null) StopTimer(tMKhbN2FNt);
        }

        /// <summary>Leaves for the business details: the window closes.</summary>
        private void JVMrhhMjYmfDULEk1ZD(System.Windows.Window window)
        {
            if (window != null) window.Close();
        }

        /// <summary>The feedback search: the latest record is shown again.</summary>
        private void MAXoJjOPm()
        {
            LoadData();
        }

        /// <summary>The read rows' text cells are trimmed.</summary>
        private void Ua6skqlrG(DataTable table)
        {
            DataColumn_Trim(table);
        }

        /// <summary>Now, as the change time the updates write.</summary>
        private static string GetNow()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>The feedback session: the latest record, the signed-in check, the error box.</summary>
        private readonly FeedbackSession UuZhFskjvU = new FeedbackSession();

        private sealed class FeedbackSession
        {
            private readonly OnlineDeclarationAppAppBizLogic.YZQFeedbackLogic logic = new OnlineDeclarationAppAppBizLogic.YZQFeedbackLogic();

            public Entities.YCSBEntities.YZQRecordInfo QueryLatestYzqRecord(string type)
            {
                return logic.QueryLatestYzqRecord(type);
            }

            /// <summary>A user is signed in (the start check set the user); the record says where the check ran.</summary>
            public bool CheckCurUserIsLogin(Entities.YCSBEntities.YZQRecordInfo record)
            {
                return !string.IsNullOrEmpty(ETRIMP_Common.GlobalSystemParam.CurrentLoginCode) || !string.IsNullOrEmpty(ETRIMP_Common.GlobalSystemParam.TheLoginName);
            }

            public void ShowExceptionInfo(Exception ex, string message)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.ShowException(ex, message);
            }
        }
    }

    /// <summary>Where the feedback screen opens (PIMVerificationViewModel.7): its tab index.</summary>
    public enum FeedBackState { Import }
}
