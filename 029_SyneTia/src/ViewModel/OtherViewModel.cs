/*
 * Holds bindable state for two screens: DataExportViewModel carries one tip text, and
 * DataDeclarationViewModel carries the declaration settings, which are a type, a key item name,
 * SelectSsym, a year and three on/off switches. Every setter stores the value and then raises
 * OnPropertyChanged with the property's name as a literal string, so a bound view refreshes after
 * each assignment. No validation or coordination between properties happens here, and the classes
 * hold no logic beyond these fields.
 */
using System.Windows;
using ElraDor.Helper;
using ETRIMP_Common;
using SyneTiaBizLogic;
using FrmHByMenuNS.CollectingData.BodyFrame.ToolbarButton;
using FrmHByMenuNS.CollectingData.BodyFrame.CollectionData.ToolbarButton;
using FrmHByMenuNS.CollectingData.BodyFrame;
using System.Data.OleDb;
using FrmHByMenuNS.CollectingData;
using FrmHByMenuNS.OutwardDeclaration.CollectingData.NewDataAdding.Commodity;
using System.Windows.Controls;
using FrmHByMenuNS.OutwardDeclaration.CollectingData.NewDataAdding;
using AssemblyBD;
using ExcelOperationHelper;
using QRCode;
using BaseAccess;
using System.Data.Common;

namespace SyneTia.ViewModel
{
    public class DataExportViewModel : ObservableObject
    {
        #region 错误项显示文字
        /// <summary>
        /// Starts as a single space rather than null, so TipsText is non-null until a caller
        /// assigns null.
        /// </summary>
        string tipsText = " ";
        public string TipsText
        {
            get { return tipsText; }
            set
            {
                tipsText = value;
                // The literal must match the property name exactly; a rename that misses this
                // string leaves bound text stale without any error.
                this.OnPropertyChanged("TipsText");
            }
        }
        #endregion

    }


    /// <summary>
    /// 数据声明ViewModel
    /// </summary>
    public class DataDeclarationViewModel : ElraDor.Helper.ObservableObject
    {
        #region DAsEntity
        string dAsEntity;
        /// <summary>
        /// 声明类型
        /// </summary>
        public string DAsEntity
        {
            get { return dAsEntity; }
            // The notification fires on every assignment, even when the value is unchanged, so
            // bound listeners may see repeated events.
            set { dAsEntity = value; OnPropertyChanged("DAsEntity"); }
        }

        #endregion

        #region PrimaryKeyName

        string primaryKeyName;
        /// <summary>
        /// 主键项名称
        /// </summary>
        public string PrimaryKeyName
        {
            get { return primaryKeyName; }
            set { primaryKeyName = value; OnPropertyChanged("PrimaryKeyName"); }
        }

        #endregion

        #region SelectSsym
        string selectSsym;
        public string SelectSsym
        {
            get { return selectSsym; }
            set { selectSsym = value; OnPropertyChanged("SelectSsym"); }
        }

        #endregion

        #region YearOfDeclaration
        /// <summary>
        /// 年份
        /// </summary>
        string yearOfDeclaration;
        public string YearOfDeclaration
        {
            get { return yearOfDeclaration; }
            // Stored as text, not a number; no parsing or range check happens here.
            set { yearOfDeclaration = value; OnPropertyChanged("YearOfDeclaration"); }
        }

        #endregion


        #region IsDeclarationBySelectedData
        /// <summary>
        /// Defaults to false, as do the other two switches, until the view or a caller sets it.
        /// </summary>
        bool isDeclarationBySelectedData;
        /// <summary>
        /// 单条数据声明
        /// </summary>
        public bool IsDeclarationBySelectedData
        {
            get { return isDeclarationBySelectedData; }
            set { isDeclarationBySelectedData = value; OnPropertyChanged("IsDeclarationBySelectedData"); }
        }
        #endregion



        #region IsHaveNotOnlyOneSsym

        bool isHaveNotOnlyOneSsym;

        /// <summary>
        /// 不是只有一个ssym
        /// </summary>
        public bool IsHaveNotOnlyOneSsym
        {
            get { return isHaveNotOnlyOneSsym; }
            set { isHaveNotOnlyOneSsym = value; OnPropertyChanged("IsHaveNotOnlyOneSsym"); }
        }

        #endregion

        #region IsAutomaticSorting
        bool isAutomaticSorting;
        /// <summary>
        /// 自动调整顺序
        /// </summary>
        public bool IsAutomaticSorting
        {
            get { return isAutomaticSorting; }
            set
            {
                // The field is written before OnPropertyChanged, so handlers that read
                // IsAutomaticSorting during the event see the new value.
                isAutomaticSorting = value;
                OnPropertyChanged("IsAutomaticSorting");
            }
        }
        #endregion



    }
}
