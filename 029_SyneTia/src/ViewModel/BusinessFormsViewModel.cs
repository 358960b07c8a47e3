/*
 * View model for a dialog where the user picks one business form and leaves an empty entity object
 * of that form's type in AsEntity. The constructor reads the global declare-system type to decide
 * which form group (WM or SC) and whether the Jyhx buttons are visible. A click runs
 * SelectTableCommand, which sends the clicked TextBlock's Tag through the name-to-index map for
 * the current system type, creates the matching entity, and then sets DialogResult on
 * BusinessForm. Adding TextBlocks to BusinessShow is a second path that creates an entity from a
 * type name. The caller reads AsEntity after the dialog returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.Helper;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using EvmeBex;
using ETRIMP_Common;
using System.Media;

namespace SyneTia.ViewModel
{
    /// <summary>
    /// 业务单据选择
    /// </summary>
    public class BusinessFormsViewModel : ObservableObject
    {
        /// <summary>   
        /// Jyhx 功能按钮显示状态值
        /// </summary>  
        private Visibility baGuanVisibily = Visibility.Collapsed;
        /// <summary>
        /// Bound visibility for the Jyhx buttons; the setter raises a change notification on every
        /// assignment, even when the value is unchanged.
        /// </summary>
        public Visibility JYVisibily
        {
            get { return this.baGuanVisibily; }
            set
            {
                this.baGuanVisibily = value;
                this.RaisePropertyChanged("JYVisibily");
            }
        }

        /// <summary>   
        /// WM 单据显示状态值
        /// </summary>  
        private Visibility wmvisibility = Visibility.Collapsed;
        public Visibility WmVisibility
        {
            get { return this.wmvisibility; }
            set
            {
                this.wmvisibility = value;
                this.RaisePropertyChanged("WmVisibility");
            }
        }

        /// <summary>
        /// SC 单据显示状态值
        /// </summary>
        private Visibility scvisibility = Visibility.Collapsed;
        public Visibility ScVisibility
        {
            get { return this.scvisibility; }
            set
            {
                this.scvisibility = value;
                this.RaisePropertyChanged("ScVisibility");
            }
        }

        /// <summary>   
        /// 构造函数
        /// </summary>   
        public BusinessFormsViewModel()
        {
            // Each group starts Collapsed from its field initializer, so any system type other
            // than ForeignTrade or Manufacturing leaves both WM and SC forms hidden.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ForeignTrade)
            {
                ScVisibility = Visibility.Collapsed;
                WmVisibility = Visibility.Visible;
            }
            else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Manufacturing)
            {
                WmVisibility = Visibility.Collapsed;
                ScVisibility = Visibility.Visible;
            }
            // Jyhx visibility depends only on the global flag, independent of the system type
            // chosen above.
            JYVisibily = GlobalSystemParam.IsHaveJyhxFunction ? Visibility.Visible : Visibility.Collapsed;
        }

        #region open

        /// <summary>
        /// Built on the first WM selection and reused for the lifetime of this view model.
        /// </summary>
        private Dictionary<string, int> wmTableIndexes = null;

        //打开选择
        private void OpenWmTable(TextBlock e)
        {
            // The lookup key is the TextBlock's Tag, not its displayed Text, so each WM
            // TextBlock's Tag must hold one of the exact names below.
            string tableName = e.Tag.ToString();
            if (tableName == null)
            {
                return;
            }

            // The map is created only once; later calls skip straight to the lookup.
            if (wmTableIndexes == null)
            {
                wmTableIndexes = new Dictionary<string, int>
                {
                    { "加工贸易不作价设备监管申请审批表", 0},
                    { "来料加工进出境货物保税情况核查表", 1},
                    { "来料加工进料成品出料不能外汇核销报告", 2},
                    { "进料加工进出口货物保税情况审核表", 3},
                    { "进料加工进出口货物不予保税情况审核单", 4},
                    { "进料加工进出口货物保税情况审核表(按序时账本核对)", 5},
                    { "退税申请书(来料加工保税转内销)", 6},
                    { "退税申请书(进料加工保税转内销)", 7}
                };
            }


            // An unknown name fails TryGetValue, so AsEntity keeps its previous value (null on a
            // fresh dialog), yet SelectTable still closes with DialogResult true.
            if (wmTableIndexes.TryGetValue(tableName, out int i))
            {
                // Example: Tag "进料加工进出口货物保税情况审核表" maps to 3, which creates an
                // EntrustExportCertificateEntity; the index only links a name to its case here.
                switch (i)
                {
                    case 0:
                        AsEntity = new CertificationEntities.WM.ProcessingOfMaterialsExemptionCertificateEntity();
                        break;
                    case 1:
                        AsEntity = new CertificationEntities.WM.ProcessingOfMaterialsExemptionCertificateToWriteOffEntity();
                        break;
                    case 2:
                        AsEntity = new CertificationEntities.WM.ReturnShipmentBackTaxesCertificateEntity();
                        break;
                    case 3:
                        AsEntity = new CertificationEntities.WM.EntrustExportCertificateEntity();
                        break;
                    case 4:
                        AsEntity = new CertificationEntities.WM.DelegateExportCertificateEntity();
                        break;
                    case 5:
                        AsEntity = new CertificationEntities.WM.ExportGoodsToDomesticSalesCertificateEntity();
                        break;
                    case 6:
                        AsEntity = new CertificationEntities.WM.DeclarationOfTaxExemptionForExportCigarettesEntity();
                        break;
                    case 7:
                        AsEntity = new CertificationEntities.WM.DutyFreePurchaseCigarettesEntity();
                        break;
                }
            }
        }

        #endregion open

        #region 检验检疫

        /// <summary>
        /// Lazily built name-to-index map for the SC form group, cached like wmTableIndexes.
        /// </summary>
        private Dictionary<string, int> jyjylist = null;
        //打开选择
        private void OpenScTable(TextBlock e)
        {
            string tableName = e.Tag.ToString();
            if (tableName == null)
            {
                return;
            }

            if (jyjylist == null)
            {

                jyjylist = new Dictionary<string, int>
                {
                    { "出口食品生产企业备案申请表", 0},
                    { "出口食品企业生产条件和加工工艺卫生要求保证措施汇总表", 1},
                    { "出口蔬菜备案企业种植情况表", 2},
                    { "出口食品生产企业备案检查表", 3},
                    { "出口企业备案申请表", 4},
                    { "申报委托书", 5},
                    { "自有进口检验申请单", 6}
                };
            }
            // Example: Tag "申报委托书" gives 5 and produces a new jyhx_info; names not in the map
            // leave AsEntity unchanged.
            if (jyjylist.TryGetValue(tableName, out int index))
            {
                switch (index)
                {
                    case 0:
                        AsEntity = new CertificationEntities.SC.ckts_sb_wmqyjljgmymszmsqb();
                        break;
                    case 1:
                        AsEntity = new CertificationEntities.SC.ckts_sb_lljgmymshxzmsqb();
                        break;
                    case 2:
                        AsEntity = new CertificationEntities.SC.tgbs_info();
                        break;
                    case 3:
                        AsEntity = new CertificationEntities.SC.wtck_info();
                        break;
                    case 4:
                        AsEntity = new CertificationEntities.SC.kjdl_info();
                        break;
                    case 5:
                        AsEntity = new CertificationEntities.SC.jyhx_info();
                        break;
                    case 6:
                        AsEntity = new CertificationEntities.SC.zyjy_info();
                        break;
                }
            }
        }

        #endregion

        #region 选择

        public ICommand SelectTableCommand
        {
            // Each read of the property builds a new RelayCommand that wraps SelectTable.
            get { return new RelayCommand<TextBlock>(this.SelectTable); }
        }

        //选择单据并关闭
        private void SelectTable(TextBlock e)
        {
            // The same global system type that chose the visible form group in the constructor
            // also chooses which map resolves the Tag.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ForeignTrade)
            {
                OpenWmTable(e);
            }
            else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Manufacturing)
            {
                OpenScTable(e);
            }
            // This runs even when no entity was created, and it needs BusinessForm to be assigned
            // before any form is selected.
            this.BusinessForm.DialogResult = true;
        }
        #endregion



        public ICommand CancelCommand
        {
            get
            {
                // The command parameter is the window to close; a null parameter does nothing, and
                // a non-null one gets DialogResult false, leaving AsEntity untouched.
                return new RelayCommand<Window>(window =>
                {
                    if (window != null)
                    {
                        window.DialogResult = false;
                    }
                });
            }
        }

        /// <summary>
        /// Result of the dialog, replaced on each successful selection or BusinessShow addition; it
        /// holds a new default instance, not a loaded record.
        /// </summary>
        public Object AsEntity;

        /// <summary>
        /// Set from outside and used only by SelectTable to end the dialog.
        /// </summary>
        public WPF_BusinessForms BusinessForm;

        private System.Collections.ObjectModel.ObservableCollection<TextBlock> _businessShow;

        /// <summary>
        /// 显示的单据: a form shown by its entity type name (the text of the block, as the collection screen's
        /// SetTabNameAndCondition hands it) becomes the chosen AsEntity, an empty record of that certificate type.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<TextBlock> BusinessShow
        {
            get
            {
                if (_businessShow == null)
                {
                    _businessShow = new System.Collections.ObjectModel.ObservableCollection<TextBlock>();
                    // The handler is attached once, when the collection is first created by this
                    // getter.
                    _businessShow.CollectionChanged += (sender, args) =>
                    {
                        // Removals, moves and Reset carry no NewItems, so only additions create an
                        // entity.
                        if (args.NewItems == null) return;
                        foreach (TextBlock block in args.NewItems)
                        {
                            // Only types in the assembly that defines tgbs_info are searched,
                            // matching the simple class name exactly; if two types share the name,
                            // the first one GetTypes returns is used.
                            Type type = typeof(CertificationEntities.SC.tgbs_info).Assembly.GetTypes().FirstOrDefault(t => t.Name == block.Text);
                            // When several blocks are added in one change, each match overwrites
                            // AsEntity, so the last matching block wins; a Text that names no type
                            // leaves it unchanged.
                            if (type != null) AsEntity = Activator.CreateInstance(type);
                        }
                    };
                }
                return _businessShow;
            }
        }
    }
}
