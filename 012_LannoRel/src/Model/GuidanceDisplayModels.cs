using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Entities.InvoiceEntities;

namespace LannoRel.Model
{
    /// <summary>
    /// Written for the build: the report fields that the invoice display's page builders
    /// (DkfpDisplayDataViewModel.QueryAll / QueryAllZZ) fill on the guidance row models, and the
    /// small holders they fill them with.
    /// </summary>
    public sealed partial class GuidanceInvoiceCkbgdFpModel
    {
        /// <summary>The declaration row whose invoice data the shown invoice takes.</summary>
        public GuidanceInvoiceCkbgd InvoiceDisplayInfoAttribute { get; set; }

        public List<GuidanceInvoiceCkbgd> WayDetails { get; set; }

        public ObservableCollection<BgdInfo> InformationDetails { get; set; }

        public ObservableCollection<DataGridModel> FormModelDetails { get; set; }

        public DataRow BgdReportSysInfo { get; set; }

        public string Tmps { get; set; }

        public int MaxCurrentDisplayRecord { get; set; }

        public string StrDateNow { get; set; }

        public string WorkUnits { get; set; }
    }

    public partial class GuindanceInvoiceCkbgdFpZzModel
    {
        public ckbgd_fpzz InvoiceDisplayInfoAttribute { get; set; }

        public List<ZZDetails> WayDetails { get; set; }

        public ObservableCollection<BgdInfo> InformationDetails { get; set; }

        public DataRow BgdReportSysInfo { get; set; }

        public string Tmps { get; set; }

        public int MaxCurrentDisplayRecord { get; set; }

        public string StrDateNow { get; set; }

        public string WorkUnits { get; set; }
    }

    /// <summary>An attachment (附件单) of a shown invoice.</summary>
    public class BgdInfo
    {
        public string bgd_no { get; set; }

        public string file_name { get; set; }
    }

    /// <summary>A customer row of the report's form grid.</summary>
    public class DataGridModel
    {
        public fkdw_fp FormColumns { get; set; }
    }

    /// <summary>A certificate declaration row of a shown invoice.</summary>
    public class ZZDetails
    {
        public ckbgd_fpzz Ckbgd { get; set; }
    }

    public static class DisPlayModel
    {
        public static class DisPlayConfig
        {
            /// <summary>Rows shown at most on one report page (the lists' page size).</summary>
            public const int MaxCurrentDisplayRecord = 100;
        }
    }

    public static class SystemSettingModel
    {
        public static class Variables
        {
            /// <summary>The work unit: the invoicing company's name from its system settings.</summary>
            public static string WorkUnitsName
            {
                get
                {
                    var sys = new SeldaLix.InvoiceDataLogic().QueryData<zdkpsysinf_info>("zdkpsysinf_info", "select * from zdkpsysinf_info");
                    return sys.Count > 0 ? sys[0].ywcpname : string.Empty;
                }
            }
        }
    }

    /// <summary>A pair key the lists group rows by (value equality).</summary>
    public sealed class KC<T1, T2>
    {
        public KC(T1 item1, T2 item2)
        {
            Item1 = item1;
            Item2 = item2;
        }

        public T1 Item1 { get; private set; }

        public T2 Item2 { get; private set; }

        public override bool Equals(object obj)
        {
            var other = obj as KC<T1, T2>;
            return other != null && Equals(other.Item1, Item1) && Equals(other.Item2, Item2);
        }

        public override int GetHashCode()
        {
            return (Item1 == null ? 0 : Item1.GetHashCode()) ^ (Item2 == null ? 0 : Item2.GetHashCode());
        }
    }

    /// <summary>The (CGBH, SQID) key the certificate list groups rows by (value equality).</summary>
    public sealed class kc<T1, T2>
    {
        public T1 cgbh { get; set; }

        public T2 sqid { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as kc<T1, T2>;
            return other != null && Equals(other.cgbh, cgbh) && Equals(other.sqid, sqid);
        }

        public override int GetHashCode()
        {
            return (cgbh == null ? 0 : cgbh.GetHashCode()) ^ (sqid == null ? 0 : sqid.GetHashCode());
        }
    }

    public static class ObservableCollectionExtensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items)
        {
            return new ObservableCollection<T>(items);
        }
    }
}
