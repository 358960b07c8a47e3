// Gaps of the SC export (hwcksb_info) add/modify dialog: the members its pieces (ModifyOrAddSCExportViewModel
// .FieldsAndProperties with .CodeAndPeriodChecks … .StaticSettings, and ModifyOrAddSCExportViewModel.cs) use and no piece declares, written from their uses.
//   Handlers whose rule nothing shows (pb79qFa2k8, j3s93eWkTp, xD79AhGuHT, GXv9VUpvyq, PZ39M70WuJ, caA9WN28C5) report no
//   finding and change nothing; the four the field dispatcher names by their check (…usd_hl_fv, …zssl_fv, …usd_amt_fv,
//   …ywlx_note_fv) run those checks.
//   R: the dialog's resource texts (control names, messages, a format); their .resx stands nowhere, so, as the hidden-string
//   providers, every entry is string.Empty (no text is put in their place).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Reflection;
using DetailEntities;
using DetailEntities.SC;
using ElraDor.WPFWindow;
using Entities;
using ETRIMP_Common;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ModifyOrAddSCExportViewModel : AddUpdBaseVM
    {
        private readonly ScExportData scExportData = new ScExportData();
        private readonly ScExportData yns97NOs5j = new ScExportData();
        private List<string> tableColumnNames = new List<string>();
        private bool ayt9cgVjl4;
        private Action<BusinessTypeCode> resetBusinessTypeTick;
        private DataRow cmcodeRow;
        private string EtL9iBZtbr;
        private string dqh7x1NeaG = string.Empty;
        private BusinessTypeCode changedBusinessType;
        private List<BusinessTypeCode> checkedBusinessTypes = new List<BusinessTypeCode>();

        private enum Ic_Type { Business_Type }

        // the table and key Initial names are the dialog's TableName/KeyFiled, which Submit reads
        private string _tableName { get { return TableName; } set { TableName = value; } }
        private string _keyName { get { return KeyFiled; } set { KeyFiled = value; } }
        private string KeyName { get { return KeyFiled; } }

        private void Initialization(AddUpdBaseVM vm)
        {
            InitializeBaseVM(vm);
        }

        /// <summary>初始化业务类型: each code starts unticked</summary>
        private void ResetBusinessTypeTick(BusinessTypeCode code)
        {
            code.IsCheck = false;
        }

        /// <summary>业务类型按钮选中: each code whose tick changed is added to / taken from the record's business types</summary>
        private void YwlxCheckedClickExecute()
        {
            if (BusinessTypeCodes == null || DataEntity == null)
                return;
            if (DataEntity.businesstype == null)
                DataEntity.businesstype = string.Empty;
            foreach (BusinessTypeCode code in BusinessTypeCodes.ToList())
            {
                if (code.IsCheck == checkedBusinessTypes.Contains(code))
                    continue;
                changedBusinessType = code;
                RefreshBusinessType();
            }
        }

        /// <summary>a new entry keeps only the fields of the last record named in keep</summary>
        private static void ConstructEntityWhenAdd(hwcksb_info entity, List<string> keep)
        {
            foreach (PropertyInfo pi in entity.GetType().GetProperties())
            {
                if (!pi.CanWrite || pi.GetIndexParameters().Length > 0 || keep.Contains(pi.Name))
                    continue;
                pi.SetValue(entity, pi.PropertyType.IsValueType ? Activator.CreateInstance(pi.PropertyType) : null, null);
            }
        }

        /// <summary>the record's export (离境) date, none when it is not a date</summary>
        private static DateTime? ConvertStringToDateTime(hwcksb_info entity)
        {
            DateTime date;
            if (entity == null || !DateTime.TryParse(entity.exportdate, out date))
                return null;
            return date;
        }

        /// <summary>the code list under the typed text (commodity codes of the export date)</summary>
        private void QueryBottomCollection(string propertyName, string text)
        {
            DataTable source = GlobalSystemParam.DTCmcodeInfo;
            if (source == null)
                return;
            DataTable result = displayData.FilterCmcodeInfo(source, DataEntity.exportdate, DataEntity.sb_ym, text);
            if (propertyName == nameof(CmcodeText))
            {
                BottomCollectionCmcode = result;
                IsBottomListOpenCmcode = true;
            }
            else
            {
                BottomCollectionSbCmcode = result;
                IsBottomListOpenSbCmcode = true;
            }
        }

        /// <summary>the commodity row of the code (second argument), none when the code stands nowhere</summary>
        private void FindCmcodeRow(out DataRow row, string relatedCode, string cmcode, string flag, bool isUnion, bool isCheck)
        {
            row = null;
            DataTable source = GlobalSystemParam.DTCmcodeInfo;
            if (source == null || string.IsNullOrEmpty(cmcode) || !source.Columns.Contains("cmcode"))
                return;
            row = source.AsEnumerable().FirstOrDefault(r => cmcode.Equals(r["cmcode"].ToString()));
        }

        /// <summary>the platform rate row of the record's currency</summary>
        private bool IsRecordCurrency(CurrencyType currency)
        {
            return currency.Bicode == DataEntity.bicode;
        }

        /// <summary>the typed text goes into the record's field of the control's name (with or without "tb_"); true when it was set</summary>
        private bool SetInputText(string controlName, string text, bool isUnion, object tag, bool isCheck)
        {
            if (DataEntity == null || string.IsNullOrEmpty(controlName))
                return false;
            PropertyInfo pi = DataEntity.GetType().GetProperty(controlName)
                ?? (controlName.StartsWith("tb_") ? DataEntity.GetType().GetProperty(controlName.Substring(3)) : null);
            if (pi == null || !pi.CanWrite)
                return false;
            Type type = Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType;
            try
            {
                object value = string.IsNullOrEmpty(text)
                    ? (pi.PropertyType == typeof(string) ? string.Empty : (pi.PropertyType.IsValueType && type == pi.PropertyType ? Activator.CreateInstance(type) : null))
                    : Convert.ChangeType(text, type);
                pi.SetValue(DataEntity, value, null);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>the message list is emptied</summary>
        private static void SetMenuVisible(ObservableCollection<string> messages)
        {
            messages.Clear();
        }

        // the field checks the dispatcher names
        private void hW99HY6Ju3() { hwck_sb_usd_hl_fv(); }
        private void dmF9N5SjGW() { hwck_sb_zssl_fv(); }
        private void AQJ9fJT62r() { hwck_sb_usd_amt_fv(); }
        private void nSI9prUbGK() { hwck_ywlx_note_fv(); }

        // field handlers whose rule nothing shows: no finding, no change
        private void pb79qFa2k8() { }
        private void j3s93eWkTp(bool isUnion) { }
        private void xD79AhGuHT() { }
        private void GXv9VUpvyq() { }
        private void PZ39M70WuJ() { }
        private void caA9WN28C5(bool isUnion, bool isCheck) { }

        /// <summary>the dialog's data calls beyond DataBizLogic's own</summary>
        private class ScExportData : TorvoNix.DataBizLogic
        {
            /// <summary>the first row of T's table meeting the caller's condition (" and …")</summary>
            public DataSet GetExistsKZCm<T>(string first, string condition)
            {
                return QueryTableDs("select * from " + typeof(T).Name + " where 1=1" + condition + " limit 1");
            }

            /// <summary>控制条件 of the control type: flag and its start/end (tb_backsys_kz, as DradaZo reads it)</summary>
            public void Getsys_kz(string kzlx, ref string flag, ref string stDate, ref string endDate)
            {
                new DradaZo.OverDueLogic().Getsys_kz(kzlx, ref flag, ref stDate, ref endDate);
            }

            /// <summary>the export rows of the same declared code, trade mode and application date</summary>
            public DataSet GetExistsKYData(string qygGdm, string cmcode, string tradeMode, string qygSj)
            {
                DataTable table = SelectFromTableName("hwcksb_info", new Dictionary<string, object>
                {
                    { "hwck_sb_cmcode", cmcode ?? string.Empty }, { "bb_trademode", tradeMode ?? string.Empty }, { "qyg_sj", qygSj ?? string.Empty }
                });
                DataSet ds = new DataSet();
                ds.Tables.Add(table.Copy());
                return ds;
            }

            /// <summary>the value last entered for the key, kept in kv_hwcksb_&lt;column&gt;</summary>
            public void SaveKeyValue(string key, string value, string column)
            {
                InsertData(new Dictionary<string, object>
                {
                    { "kv_key", key }, { column, value }, { "updtime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") }
                }, "kv_hwcksb_" + column);
            }

            /// <summary>the code rows (commodity codes) under the typed code</summary>
            public DataTable QueryIcCodeByFlagAndCode(string flag, string customsNo, string businessType, string code)
            {
                DataTable source = GlobalSystemParam.DTCmcodeInfo;
                if (source == null || !source.Columns.Contains("cmcode"))
                    return new DataTable();
                DataRow[] rows = source.AsEnumerable().Where(r => r["cmcode"].ToString().StartsWith(code ?? string.Empty)).ToArray();
                return rows.Length == 0 ? source.Clone() : rows.CopyToDataTable();
            }

            /// <summary>a switch of the dialog nothing shows the source of: off</summary>
            public bool jUT992RPF5()
            {
                return false;
            }
        }
    }

    public partial class DetailCollectingViewModel
    {
        /// <summary>after a dialog saves, the screen's row of the key is read again</summary>
        public void RefreshData(Selected dataEntity, string keyValue)
        {
            RefreshCollection(dataEntity, keyValue);
        }
    }

    /// <summary>the dialog's resource texts; their .resx stands nowhere, so each is string.Empty (see the top)</summary>
    internal static class R
    {
        public static string Bu { get { return string.Empty; } }
        public static string Hl { get { return string.Empty; } }
        public static string mf { get { return string.Empty; } }
        public static string mg { get { return string.Empty; } }
        public static string Bn { get { return string.Empty; } }
        public static string zssl { get { return string.Empty; } }

        internal static class G_ControlCode
        {
            public static string u54bH9gY3faCX8frM { get { return string.Empty; } }
            public static string ger3Y2gY52siCEcE5w { get { return string.Empty; } }
            public static string ge4306gY3r3bBh6Vyw { get { return string.Empty; } }
            public static string ge43IcgY3rFMDv0V1Q { get { return string.Empty; } }
            public static string ger62fgY52WijOir42 { get { return string.Empty; } }
            public static string gerHC7Y5avOajZForo { get { return string.Empty; } }
            public static string ger3KRgY4DYbuAgqlU { get { return string.Empty; } }
            public static string geCshuck_sb_usd_hl_fv3Y2gY52siCEcE5w { get { return string.Empty; } }
            public static string geCshuck_sb_zssl_fv { get { return string.Empty; } }
            public static string geCshuck_sb_usd_amt_fv { get { return string.Empty; } }
            public static string geCshuck_ywlx_note_fv { get { return string.Empty; } }
            public static string ger3FUgY4xiQGfMlFQQ { get { return string.Empty; } }
        }
    }

    /// <summary>the exception log under the names the dialog calls</summary>
    internal class FeatherLogHelper
    {
        public static readonly FeatherLogHelper Instance = new FeatherLogHelper();

        public void Write(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }

    internal static class LogWriter
    {
        public static void Error(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }
}

namespace TorvoNix
{
    /// <summary>控制类型 the SC export dialog reads (its checks hand the names to the control table)</summary>
    internal enum KzlxType
    {
        AD1350,
        DEVCONTINUATIONENABLEINPUTDAYS
    }
}
