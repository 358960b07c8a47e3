/*
 * Loads the lookup lists for this view model and, only when the HL combo box collection has
 * entries, resolves the enterprise code and then calls LookData.
 */
using System.Windows;
using System.Windows.Controls;
using ElraDor.Helper;
using TalviFen;
using ETRIMP_ControlLibrary;
using ElraDor;
using ETRIMP_InterfaceClassLibraryLogic;
using Entities;
using ElraDor.Model;
using DalraRex.Model;
using ExchangeRateEntities;
using Entities.CustomsDeclaration;
using ETRIMP_Common;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 汇总征免表选择修改的ViewModelh层
    /// </summary>
    public partial class AdjustCollectBgdDataViemModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 加载数据集合
        /// </summary>
        private void LoadList()
        {
            HlCodeList = Cdda.GetTableInfo<HlCodeEntity>("001");//海关代码
            Entities_Currency = Cdda.GetTableInfo<Entities.CurrencyType>("005");//币制
            // Runs after both tables are read, so the combo box collections it builds can draw on
            // them.
            InitComboBoxCollections();

            // With no HL entries the method stops here, leaving ecCode unset and skipping
            // LookData.
            if (ComboBoxCollections_HL == null || ComboBoxCollections_HL.Count == 0)
            {
                return;
            }

            ElraDor.Model.OptionXmlCommon xmlCommon = new ElraDor.Model.OptionXmlCommon();
            xmlCommon.InitValue();
            string ecCodeClient = xmlCommon.GetOptionNameByID2("EntRegNO");
            // An empty option falls back to the user's code; otherwise short values are
            // zero-padded to two characters, so "7" becomes "07".
            ecCode = string.IsNullOrEmpty(ecCodeClient) ? EVBEVELAppContextClient.USER_ECode : ecCodeClient.PadLeft(2, '0');

            LookData();
        }
    }
}
