// Members of WinYZQFKViewModel.FeedbackProcessing (fkxx_cl, the hand-pass feedback of the SC reply) used there and declared nowhere,
// written from their uses. Built together with .14. GetText goes through the hidden-string provider
// (StringResources, returns string.Empty): nothing decoded.
using System;
using System.Data;
using System.Text;
using ETRIMP_BusinessLogic;
using ElraDor.WPFWindow;
using EvmeBex;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel
    {
        private static string GetText(int id)
        {
            return StringResources.HiddenStrings.Get(id);
        }

        /// <summary>the local data the hand-pass feedback reads (its statements are hidden strings)</summary>
        private readonly FeedbackDataAccess pubDataAccess = new FeedbackDataAccess();
        /// <summary>the feedback number and statements of the hand-pass feedback</summary>
        private readonly FeedbackStatements yzqLogic = new FeedbackStatements();

        private void OnNoGoods()
        {
            ShowMessage("没有需要反馈的数据！");
        }

        private void OnBeginFeedback()
        {
            ZtText = "正在反馈...";
            ZtVisibility = System.Windows.Visibility.Visible;
        }

        /// <summary>the code the feedback is for</summary>
        private sealed class CpCodeClosure
        {
            public string CpCode;
            public WinYZQFKViewModel Owner;
        }

        /// <summary>the hand-pass number of one feedback and its check errors</summary>
        private sealed class HandPassClosure
        {
            public CpCodeClosure Outer;
            public string HandPassNo;
            public StringBuilder Errors;

            public void OnCheckFailed()
            {
                ShowMessage(Errors.ToString());
            }

            public void OnFeedbackDone()
            {
                Outer.Owner.ZtText = "反馈完成";
            }
        }

        /// <summary>the table being fed back</summary>
        private sealed class DeclareClosure
        {
            public HandPassClosure Parent;
            public CpCodeClosure Outer;
            public Declare Item;

            public void OnItem()
            {
                Outer.Owner.ZtText = "正在反馈" + Item.DisplayName + "：" + Item.Count + "条";
            }
        }

        /// <summary>queries of the local database; an empty statement (a hidden one) gives no data</summary>
        private sealed class FeedbackDataAccess
        {
            private readonly DataOperate dataOperate = new DataOperate();

            public object GetDataSet(string sql, string tableName)
            {
                if (string.IsNullOrWhiteSpace(sql))
                    return null;
                return dataOperate.Query(sql);
            }
        }

        /// <summary>
        /// the feedback's number and statements: a new number is the time it is made; an item flags the table's rows with
        /// the hand-pass number (handpass_no1, the column the feedback reads it from); nothing reveals a header (none).
        /// </summary>
        private sealed class FeedbackStatements
        {
            private readonly DataOperate dataOperate = new DataOperate();

            public object CreateFeedbackNo()
            {
                return DateTime.Now.ToString("yyyyMMddHHmmss");
            }

            public object BuildFeedbackHeader()
            {
                return string.Empty;
            }

            public object BuildFeedbackItem(string tableName, string handPassNo)
            {
                return "update " + tableName + " set handpass_no1 = '" + (handPassNo ?? string.Empty).Replace("'", "''") + "'";
            }

            public void ExecuteSql(string sql)
            {
                dataOperate.ExecuteSql(sql);
            }
        }
    }

    /// <summary>the read-in's record of an unexpected failure: the log</summary>
    internal static class MessageBlackBox
    {
        public static void Admittance(string text)
        {
            ElraDor.LogTools.LogHelper.WriteLog(new Exception(text), "反馈");
        }
    }
}
