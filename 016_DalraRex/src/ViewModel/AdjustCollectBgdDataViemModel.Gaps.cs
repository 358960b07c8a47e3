using System.Collections.ObjectModel;
using System.Text;
using ETRIMP_Common;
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
    public partial class AdjustCollectBgdDataViemModel
    {
        private Dictionary<string, AdjustEntity> Lx1JAB2inO = new Dictionary<string, AdjustEntity>();
        private BizLogic ydUJUUXilC;
        private ObservableCollection<AdjustEntity> seKJTWBaLi;
        private DataAccess_CustomsDeclaration.CustomsDeclarationDataAccess JT2J5r0ekB;
        private CommonXmlManager IIhJ11sStx;
        private List<string> LxXJbI6f5I;
        private List<string> R9tJ2m5uxG;
        private ObservableCollection<CustomsDeclarationForCheckCmcode> LZlJKOZsfQ;
        private ObservableCollection<CustomsDeclarationForCheckCmcode> eEBJpp5dJT;
        private ObservableCollection<CustomsDeclarationForCheckCmcode> axpJWpEHdi;
        private List<string> _importBgdNoList;
        private List<string> _exportBgdNoList;
        private ObservableCollection<HLModelEntity> _comboBoxCollections_HL;
        private string NcwJwr94Rr;
        private StringBuilder _bgdNoBuilder;
        private List<DateTime> GpRJXhyTNA;
        private bool CfPJI21Cru;
        private bool HOrJVNmhUZ;
        private System.Windows.Visibility _progressBarVisibility2;
        private System.Windows.Visibility _progressBarVisibility;
        private bool cqXJ90LUDu;
        private bool _waitImg;
        private System.Windows.Visibility _checkBoxColumnVisibility;
        private IList<CommodityCode> _collections_Cmcode;
        private IList<Entities.MatchingDocuments.AdjustmentCommodityCode> _collections_Cmdy;

        /// <summary>Customer whose rate table is asked for (empty: the default one).</summary>
        private string wgDJqtATgE;

        /// <summary>The rate table of the month last fetched.</summary>
        private System.Data.DataTable LhmJvXvyYi;

        /// <summary>The logic object under the name .Load uses.</summary>
        private BizLogic bizLogic { get { return ydUJUUXilC; } }

        /// <summary>The chosen declarations (quoted, comma separated), their numbers by direction and dates, under the names .CommodityCodeCheck uses.</summary>
        private StringBuilder bgdNoBuilder { get { return _bgdNoBuilder; } }
        private List<string> exportBgdNoList { get { return _exportBgdNoList; } }
        private List<string> importBgdNoList { get { return _importBgdNoList; } }
        private List<DateTime> checkDate { get { return GpRJXhyTNA; } }

        /// <summary>Month of a rate row (yyyyMM).</summary>
        private static string Getvalue(HLModelEntity item) { return item.sb_ym + ""; }
        /// <summary>Currency name of a rate row (matched with the rate table's columns).</summary>
        private static string Getservervalue(HLModelEntity item) { return item.biname; }
        /// <summary>Currency code of a rate row.</summary>
        private static string GetreadValue(HLModelEntity item) { return item.bicode; }
        /// <summary>Rate of a rate row.</summary>
        private static decimal GetListOrganizationid(HLModelEntity item) { return item.hl; }
        private static void SetValue(HLModelEntity item, decimal value) { item.hl = value; }

        /// <summary>Fetches the month's rate table.</summary>
        private void LoadDayRate(ETRIMP_BusinessLogic.ExchangeRateHelperLogic rateHelper, string url, HLModelEntity item)
        {
            LhmJvXvyYi = rateHelper.GetExchangeRate(url);
        }

        /// <summary>Takes the row's rate from the column of the month's rate table.</summary>
        private void SetColumnRate(string queryDay, HLModelEntity item, int columnIndex)
        {
            if (LhmJvXvyYi == null || LhmJvXvyYi.Rows.Count == 0) return;
            item.hl = CommonFunctions.ToDecimal(LhmJvXvyYi.Rows[0][columnIndex] + "");
        }

        /// <summary>The collected months' rates are worked out (RateData).</summary>
        private void Run()
        {
            RateData();
        }

        /// <summary>Checks the commodity codes of the chosen declarations' lines: a line whose code the enterprise's
        /// commodity codes lack is listed for the code check.</summary>
        private void CheckCmcode(string bgdList, string maxDate, string minDate)
        {
            var lines = ydUJUUXilC.SelectAllBgdData<CkbgdAndJkbgdEntity>("'11','12'", bgdList, maxDate, minDate);
            var known = new HashSet<string>();
            foreach (var c in Collections_Cmcode) known.Add((c.cmcode + "").Trim());
            var missing = new List<CkbgdAndJkbgdEntity>();
            foreach (var line in lines)
                if (!known.Contains((line.cmcode + "").Trim())) missing.Add(line);
            var bgd_no = new Dictionary<string, string>();
            newDispatcher.Invoke(new Action(() => checkData(missing, ref bgd_no)));
        }

        /// <summary>A row's tick changed: the chosen rows and the tick-all follow.</summary>
        private void InvertDataCollectionStatus(ElraDor.Interactivity.ExCommandParameter env)
        {
            SelectedCustomsCollection();
            AllChangeCheck();
        }

        /// <summary>Ticks or unticks every row.</summary>
        private void SelectedPersonalCustomsCollection(bool selected)
        {
            foreach (var item in DataCollection) item.IfSelected = selected;
            SelectedCustomsCollection();
        }

        /// <summary>After a tick: the tick-all follows.</summary>
        private void RefreshCheckAll()
        {
            AllChangeCheck();
        }

        /// <summary>Cancel: the window closes.</summary>
        private void DeleteEvent(System.Windows.Window window)
        {
            if (window != null) window.Close();
        }

        /// <summary>Closes the waiting window.</summary>
        private void CloseWaitWindow(System.Windows.Window window)
        {
            if (window != null) window.Close();
        }
    }
}
