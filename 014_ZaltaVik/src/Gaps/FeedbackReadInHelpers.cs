// Helpers the feedback read-in pieces (ViewModel/WinYZQFKViewModel.*.cs) name and that stand nowhere, written
// from their uses. Texts and formats that nothing in the code reveals are chosen plainly.
using System;
using System.Collections.Generic;
using System.Windows;
using Entities.YCSBEntities;
using OnlineDeclarationAppAppBizLogic;

namespace ZaltaVik.ViewModel
{
    /// <summary>原产地反馈的固定值 (date formats, status keys, record texts, file markers)</summary>
    internal static class CommonKeyData
    {
        public const string DateFormatStr = "yyyyMM";
        public const string DateFormatStrTwo = "yyyy-MM";
        /// <summary>the status key of a feedback that is back (042 YZQFeedbackLogic.DownLoad_FK downloads on "SUCC")</summary>
        public const string YzqFk_Back = "SUCC";
        public const string YzqFk_Noback = "NOBACK";
        public const string YzqTemplet_Back = "反馈已返回";
        public const string YzqTemplet_Noback = "反馈未返回";
        public const string YzqTemplet_Download = "反馈已下载";
        public const string YzqFileName_Back = "";
        /// <summary>the downloaded feedback is a zip archive</summary>
        public const string YzqFk_ZipFlag = ".zip";
        public const string YzqFk_DecryFolder = "YzqFkDecry";
        public const string YzqFk_FileExtension = ".xml";
        public const string YzqFkxx = "_yzqfk";
        public const string YzqFkxx_TS = "_yzqfk_ts";
    }

    /// <summary>原产地反馈的提示文本</summary>
    internal static class Msg
    {
        public const string Warning_YouNeedSelectTwo = "请选择模板类型和申报年月！";
        public const string Warning_InputRightYm = "请输入正确的申报年月！";
        public const string Warning_OperationFailure = "操作失败！";
        public const string Text_LoadHistoryRecord = "正在加载历史下载记录……";
        public const string Text_YZQReadingFile = "正在读取反馈文件……";
    }

    /// <summary>exception log of the read-in (ElraDor's log)</summary>
    internal static class LogService
    {
        public static void WriteException(Exception ex, string message)
        {
            ElraDor.LogTools.LogHelper.WriteLog(ex, message);
        }
    }

    /// <summary>runs a screen update on the UI thread</summary>
    internal sealed class TextViewModel
    {
        public static readonly TextViewModel Instance = new TextViewModel();

        public void Run(Action action)
        {
            if (Application.Current == null)
                action();
            else
                Application.Current.Dispatcher.Invoke(action);
        }
    }

    /// <summary>state shared by the program's screens: whether the CA password was checked in this run</summary>
    internal static class AppStaticClass
    {
        public static bool IsCaChecked;
    }

    /// <summary>
    /// The feedback window's record and request calls under the names the read-in's version uses, over 042
    /// YZQFeedbackLogic (UpdateRecord, InsertRecord, SendFKUp, QueryStatus, DownLoad_FK).
    /// </summary>
    internal sealed class YzqFeedbackRecordLogic
    {
        private readonly YZQFeedbackLogic _logic = new YZQFeedbackLogic();

        public Dictionary<string, string> QueryStatus(string yzqfkType)
        {
            return _logic.QueryStatus(yzqfkType);
        }

        /// <summary>downloads the feedback file; fkxx/zt as 042 gives them, errMsg the failure</summary>
        public string DownLoad_FK(string yzqfkType, ref string fkxx, ref string zt, ref string errMsg)
        {
            try
            {
                string fileName;
                return _logic.DownLoad_FK(yzqfkType, out fkxx, out zt, out fileName);
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                return null;
            }
        }

        public bool UpdateTableInfo(YZQRecordInfo record)
        {
            return _logic.UpdateRecord(record);
        }

        public bool InYZQRecordInfo(YZQRecordInfo record)
        {
            return _logic.InsertRecord(record);
        }

        /// <summary>requests the feedback; the platform's message, empty when the request went through</summary>
        public string GetHtml(string yzqfkType, string sbym, string dzType)
        {
            return _logic.SendFKUp(yzqfkType, sbym, dzType);
        }
    }
}
