using System.Collections.Generic;
using System.Text;
using ETRIMP_DetailCollectingApp.Command;
using Entities;
using TorvoNix;
using ETRIMP_Common;
using System.Windows;
using System.Data;
using Microsoft.Win32;
using System.Windows.Controls;
using System.ComponentModel;
using ElraDor.Helper;
using DetailEntities.WM;
using DetailEntities.SC;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ImportViewModel : ObservableObject
    {
        #region 方法

        /// <summary>
        /// 设置EntityType
        /// </summary>
        void SetEntityType(string paraType)
        {
            // The same table name maps to a different entity class per system version, e.g.
            // cmdy_info gives the SC class under HN and the WM class under BJ. For an unknown
            // type, or a version other than HN or BJ, AsEntity keeps its previous value.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.HN)
            {
                switch (paraType)
                {
                    case "HWCKSB":
                        AsEntity = new DetailEntities.SC.hwcksb_info();
                        break;
                    case DBTableName.SC.r_cysm_info:
                        AsEntity = new DetailEntities.SC.cysm_info();
                        break;
                    case DBTableName.cmdy_info:
                        AsEntity = new DetailEntities.SC.cmdy_info();
                        break;
                    case DBTableName.cksh_info:
                        AsEntity = new DetailEntities.SC.cksh_info();
                        break;
                    case DBTableName.bnsh_info:
                        AsEntity = new DetailEntities.SC.bnsh_info();
                        break;
                    case "HWCK":
                        AsEntity = new DetailEntities.SC.hwck_ba();
                        break;
                }
            }
            else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.BJ)
            {
                switch (paraType)
                {
                    case DBTableName.export:
                        AsEntity = new DetailEntities.WM.ExportDetailDeclarationEntity();
                        break;
                    case DBTableName.r_wsp_info:
                        AsEntity = new DetailEntities.WM.PurchaseDetailDeclarationEntity();
                        break;
                    case DBTableName.cmdy_info:
                        AsEntity = new DetailEntities.WM.cmdy_info();
                        break;
                    case DBTableName.qksm_info:
                        AsEntity = new DetailEntities.WM.qksm_info();
                        break;
                    case DBTableName.cksh_info:
                        AsEntity = new DetailEntities.WM.cksh_info();
                        break;
                    case DBTableName.bnsh_info:
                       AsEntity = new DetailEntities.WM.bnsh_info();
                        break;
                    case DBTableName.cjsb_info:
                        AsEntity = new DetailEntities.WM.cjsb_info();
                        break;
                    case DBTableName.ckba_info:
                        AsEntity = new DetailEntities.WM.ckba_info();
                        break;
                    case DBTableName.hdqk_info:
                        AsEntity = new DetailEntities.WM.hdqk_info();
                        break;
                    // dbts_info has an entity here, but under BJ it appears as a form source only
                    // when IsDBTS is set, and it has no key columns in GetKeyColumns.
                    case DBTableName.DBTS.dbts_info:
                        AsEntity = new DetailEntities.WM.dbts_info();
                        break;
                }
            }
        }

        /// <summary>
        /// 加载要导入的表单来源
        /// </summary>
        void LoadXlsSource()
        {
            // A new dictionary is built on each call and then assigned, so the sources of the
            // previous version or mode are replaced rather than merged. Keys must be unique, since
            // Add throws on a duplicate.
            Dictionary<string, string> dicSource = new Dictionary<string, string>();
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.HN)
            {
                dicSource.Add("HWCKSB", "FormSource1");
                dicSource.Add(DBTableName.SC.r_cysm_info, "FormSource2");
                dicSource.Add(DBTableName.cmdy_info, "FormSource3");
                dicSource.Add(DBTableName.cksh_info, "FormSource4");
                dicSource.Add(DBTableName.bnsh_info, "FormSource5");
                dicSource.Add("HWCK", "FormSource6");
            }
            else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.BJ)
            {
                // In DBTS mode only four sources are offered, and export and purchase records
                // cannot be chosen.
                if (IsDBTS)
                {
                    dicSource.Add(DBTableName.DBTS.dbts_info, "FormSource7");
                    dicSource.Add(DBTableName.cmdy_info, "FormSource3");
                    dicSource.Add(DBTableName.cksh_info, "FormSource4");
                    dicSource.Add(DBTableName.bnsh_info, "FormSource5");
                }
                else
                {
                    dicSource.Add(DBTableName.export, "FormSource1");
                    dicSource.Add(DBTableName.r_wsp_info, "FormSource8");
                    dicSource.Add(DBTableName.cmdy_info, "FormSource3");
                    dicSource.Add(DBTableName.qksm_info, "FormSource9");
                    dicSource.Add(DBTableName.cksh_info, "FormSource4");
                    dicSource.Add(DBTableName.bnsh_info, "FormSource5");
                    dicSource.Add(DBTableName.cjsb_info, "FormSource10");
                    // ckba_info shares FormSource6 with HWCK under HN, and both use Column1 and
                    // Column6 as key columns.
                    dicSource.Add(DBTableName.ckba_info, "FormSource6");
                }
            }
            // Under a version other than HN or BJ, the list of sources is empty.
            DicFormSource = dicSource;
        }

        /// <summary>
        /// 获取表单类型对应的关键列
        /// </summary>
        private List<string> GetKeyColumns(string paraType)
        {
            List<string> columns = new List<string>();
            // Unlike the other methods, every version other than HN falls into the BJ column set
            // here. An unmatched type returns an empty list, not null.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.HN)
            {
                switch (paraType)
                {
                    case "HWCKSB":
                        columns.Add("Column1");
                        columns.Add("Column2");
                        break;
                    case DBTableName.SC.r_cysm_info:
                        columns.Add("Column1");
                        columns.Add("Column2");
                        columns.Add("Column3");
                        break;
                    case DBTableName.cksh_info:
                        columns.Add("Column1");
                        columns.Add("Column2");
                        columns.Add("Column4");
                        columns.Add("Column5");
                        break;
                    case DBTableName.bnsh_info:
                        columns.Add("Column1");
                        columns.Add("Column2");
                        columns.Add("Column4");
                        break;
                    case DBTableName.cmdy_info:
                        columns.Add("Column1");
                        columns.Add("Column4");
                        columns.Add("Column3");
                        break;
                    case "HWCK":
                        columns.Add("Column1");
                        columns.Add("Column6");
                        break;
                }
            }
            else
            {
                switch (paraType)
                {
                    case DBTableName.export:
                        columns.Add("Column7");
                        columns.Add("Column2");
                        break;
                    case DBTableName.r_wsp_info:
                        columns.Add("Column7");
                        columns.Add("Column2");
                        break;
                    case DBTableName.qksm_info:
                        columns.Add("Column7");
                        columns.Add("Column1");
                        break;
                    case DBTableName.cksh_info:
                        columns.Add("Column1");
                        columns.Add("Column2");
                        columns.Add("Column4");
                        columns.Add("Column5");
                        break;
                    case DBTableName.bnsh_info:
                        columns.Add("Column1");
                        columns.Add("Column2");
                        columns.Add("Column4");
                        break;
                    case DBTableName.cjsb_info:
                        columns.Add("Column8");
                        break;
                    case DBTableName.cmdy_info:
                        columns.Add("Column1");
                        columns.Add("Column4");
                        columns.Add("Column3");
                        break;
                    case DBTableName.ckba_info:
                        columns.Add("Column1");
                        columns.Add("Column6");
                        break;
                    case DBTableName.hdqk_info:
                        columns.Add("Column1");
                        columns.Add("Column2");
                        columns.Add("Column9");
                        break;
                }
            }
            return columns;
        }

        #endregion
    }
}
