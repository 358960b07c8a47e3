using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ElraDor.Interactivity;
using Entities;
using Entities.PlatFormEntities;
using Entities.WM.RiskControlEntities;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// Written for the build: what the VAT-invoice link dialog's pieces (AddedValuetaxKpTzdViewModel) use and none declares:
    /// the backing fields of its bound properties (_ghsName = ghsName, _ghsNsrdjNo = ghs_Nsrdj_no, _addressPhone = AddressPhone,
    /// _khhAndNumber = KhhAndNumber, _xfAddressPhone = XfAddressPhone, _xfKhhAndNumber = XfKhhAndNumber, _declarationColumns = DeclarationColumns,
    /// _entityXml = EntityXml, _entityAttribute = EntityAttribute, _isAllSelected = IsAllSelected, _cancelAction = the cached cancel action),
    /// the error display, the edit checks of the line dialog and the seller line of the red-letter form.
    /// </summary>
    public partial class AddedValuetaxKpTzdViewModel
    {
        private string _ghsName;
        private string _ghsNsrdjNo;
        private string _addressPhone;
        private string _khhAndNumber;
        private string _xfAddressPhone;
        private string _xfKhhAndNumber;
        private Action<Window> _cancelAction;
        private Dictionary<string, string> _declarationColumns = new Dictionary<string, string>();
        private Dictionary<string, Dictionary<string, object>> _entityXml = new Dictionary<string, Dictionary<string, object>>();
        private Dictionary<string, Dictionary<string, string>> _entityAttribute = new Dictionary<string, Dictionary<string, string>>();
        private bool _isAllSelected;

        /// <summary>the caption the dialog's error boxes carry</summary>
        private readonly string _strCaption = "增值税发票";

        bool _isShowError;
        /// <summary>the error list of the line dialog is shown</summary>
        public bool IsShowError { get { return _isShowError; } set { _isShowError = value; OnPropertyChanged("IsShowError"); } }

        /// <summary>logs a failed step and shows it under the caption</summary>
        private void MessageShow(Exception ex, string caption)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, caption);
            MessageBox.Show(ex.Message, caption);
        }

        /// <summary>an edited cell: the tick-all state and the totals follow</summary>
        private void DataGridDeclaration_SourceUpdate(ExCommandParameter param)
        {
            CheckIsAllSelected();
            CalcAmt();
        }

        /// <summary>the typed value of a field is accepted: amounts and quantities must be numbers, other fields any text</summary>
        private bool CheckFieldValue(string field, string text, bool required, object tag, bool showMessage)
        {
            if (string.IsNullOrEmpty(text))
            {
                return !required;
            }
            var property = typeof(zzsfp).GetProperty(field);
            if (property == null)
            {
                return true;
            }
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            decimal number;
            DateTime date;
            bool ok = type == typeof(decimal) ? decimal.TryParse(text, out number)
                : type == typeof(DateTime) ? DateTime.TryParse(text, out date) : true;
            if (!ok && showMessage)
            {
                MessageBox.Show(field + ": " + text, _strCaption);
            }
            return ok;
        }

        /// <summary>the buyer (ghs) whose tax number was typed is loaded into the form</summary>
        private void LoadRelatedData(string field, string value)
        {
            if (field != "gf_nsrdj_no" && field != "ghs_Nsrdj_no")
            {
                return;
            }
            IList<ghs> found = _bizLogic.QueryData<ghs>("", " and ghs_nsrdj_no='" + value.Replace("'", "''") + "' ");
            if (found != null && found.Count > 0)
            {
                ghsData = found[0];
            }
        }

        /// <summary>the ticked contract lines become the lines of the form, and the totals follow</summary>
        private void RefreshSelectedDetails()
        {
            DeclarationsCollection = new System.Collections.ObjectModel.ObservableCollection<kp_tzd_glxx>(SelectedDC.Values);
            CalcAmt();
        }

        /// <summary>the checks of the line dialog (CheckAllValue fills DataGridOneItemsSource with what is wrong)</summary>
        private void ValidateData()
        {
            DataGridOneItemsSource.Clear();
            CheckAllValue();
        }

        /// <summary>the seller line of the red-letter form: the buyer's name and tax number as the seller of the reversed invoice</summary>
        private void SetXhfHZD()
        {
            XfAddressPhone = string.Concat(ghsName, Environment.NewLine, ghs_Nsrdj_no);
        }
    }

    internal static class MsgBox
    {
        internal static void Show(string message)
        {
            MessageBox.Show(message);
        }
    }

    internal static class NumberToChinese
    {
        /// <summary>an amount in Chinese capital figures (人民币大写)</summary>
        internal static string SmallToBigCurrency(double amount)
        {
            return MoneyTransferHelper.MoneyTransform(amount.ToString("0.00"));
        }
    }

    internal static class LogWriter
    {
        internal static void WriteException_Txt(Exception ex, string step)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, step);
        }
    }

    internal static class ResourceHelper
    {
        internal const string DataDisplyFail = "数据显示失败";
    }

    internal static class Define_MenuTag
    {
        internal const string TrdbkpTzd = "TrdbkpTzd";
    }

    /// <summary>C# 14 extension members: the company record's names of another edition (address, bank, tax number, name)</summary>
    public static class EnterpriceRDXXNames
    {
        extension(EnterpriceRDXXEntity rdxx)
        {
            public string Address { get { return rdxx.address; } }
            public string bank_Name { get { return rdxx.bkname; } }
            public string bank_account { get { return rdxx.acc_no; } }
            public string NSRDJHM { get { return rdxx.nsrdj_no; } }
            public string NSRDJHMC { get { return rdxx.name; } }
        }

        extension(ParentClass row)
        {
            /// <summary>the row may be invoiced: it is ticked in its tab</summary>
            public bool isAllowToBills { get { return row.Selected; } }
        }
    }
}

namespace SAPOABarCodePrint
{
    internal static class NumberHelper
    {
        internal static string MoneyToChinese(string amount)
        {
            return LannoRel.ViewModel.MoneyTransferHelper.MoneyTransform(amount);
        }
    }
}
