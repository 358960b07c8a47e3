/*
 * Loads the enterprise's change records through EnterpriseLogic and groups them into one
 * EIFilingChangeModel per application month, taken as the yyyyMM of sq_date. Each group holds the
 * field name with its old and new values for every record of that month, plus comma-joined
 * categories and notes. The constructor builds these groups in the order the records come back and
 * then selects the first group. The three commands do nothing when executed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Entities.PlatFormEntities;
using System.Windows.Input;
using ElraDor.Helper;
using DradaZo;
using ETRIMP_BusinessLogic;
using DetailEntities;
using System.Data;
using System.Windows;
using ETRIMP_IntegrationPlatWPF.Model;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using Microsoft.Win32;

using Microsoft.Reporting.WinForms;
using CylaVio;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 企业变更当前档案
    /// </summary>
    public class EIFilingChangeViewModel : ObservableObject
    {
        #region Propety

        /// <summary>
        /// 企业变更记录集合
        /// </summary>
        List<EnterpriceRDBGEntity> _EnterpriceRDBG;
        /// <summary>
        /// 企业变更记录集合
        /// </summary>
        public List<EnterpriceRDBGEntity> EnterpriceRDBG
        {
            // Loaded on the first read. The as cast gives null if the query result is not a List,
            // so a later read runs the query again.
            get
            {
                if (_EnterpriceRDBG == null)
                    _EnterpriceRDBG = new EnterpriseLogic().QueryEnterpriceRDBG() as List<EnterpriceRDBGEntity>;
                return _EnterpriceRDBG;
            }
            // Raises no change notification. Assigning null makes the next read query again.
            set
            {
                _EnterpriceRDBG = value;
            }
        }

        /// <summary>
        /// 需要显示的字段 一般是组合的字段
        /// </summary>
        Dictionary<string, string> ModifyField;
        /// <summary>
        /// No value is assigned anywhere in this class, so it stays null until a caller sets it.
        /// </summary>
        public Dictionary<string, string> ModifyFieldDictionary
        {
            get { return ModifyField; }
            set { ModifyField = value; }
        }
        EnterpriceRDXXEntity _EnterpriceRDXX;
        public EnterpriceRDXXEntity EnterpriceRDXX
        {
            // Loaded on the first read in the same way as EnterpriceRDBG. Nothing else in this
            // class reads it.
            get
            {
                if (_EnterpriceRDXX == null)
                    _EnterpriceRDXX = new EnterpriseLogic().QueryEnterpriceRDXX();
                return _EnterpriceRDXX;
            }
            set
            {
                _EnterpriceRDXX = value;
            }
        }

        /// <summary>
        /// DDL集合
        /// </summary>
        ObservableCollection<EIFilingChangeModel> _EIFilingChangeCollection;

        /// <summary>
        /// DDL集合
        /// </summary>
        public ObservableCollection<EIFilingChangeModel> EIFilingChangeCollection
        {
            get { return _EIFilingChangeCollection; }
            // Raises PropertyChanged so bindings follow a replaced collection. The constructor
            // fills the backing field directly instead.
            set
            {
                _EIFilingChangeCollection = value;
                RaisePropertyChanged("EIFilingChangeCollection");
            }
        }

        /// <summary>
        /// 当前选中的DDL对象
        /// </summary>
        EIFilingChangeModel _CurrentEIFilingChange;
        /// <summary>
        /// 当前选中的DDL对象
        /// </summary>
        public EIFilingChangeModel CurrentEIFilingChange
        {
            get { return _CurrentEIFilingChange; }
            set
            {
                // The constructor sets this to the first month group once the groups exist.
                _CurrentEIFilingChange = value;
                RaisePropertyChanged("CurrentEIFilingChange");
            }
        }

        /// <summary>
        /// 当前选中的DDL内容对象
        /// </summary>
        EIFilingContentOfChange _CurrentContentCollection;
        /// <summary>
        /// 当前选中的DDL内容对象
        /// </summary>
        public EIFilingContentOfChange CurrentContentCollection
        {
            get { return _CurrentContentCollection; }
            set
            {
                // Nothing in this class assigns it, so it changes only through bindings or
                // callers.
                _CurrentContentCollection = value;
                RaisePropertyChanged("CurrentContentCollection");
            }
        }

        #endregion

        #region Method

        public EIFilingChangeViewModel()
        {

            //ddl集合
            _EIFilingChangeCollection = new ObservableCollection<EIFilingChangeModel>();

            // Records are matched by year and month only. For example, two records in the same
            // month with fszl "A" and then "B" end up in one group whose Fsj is "A,B".
            EnterpriceRDBG.ForEach(b =>
            {
                //检索符合企业变更记录申报期是否匹配datagrid的申报期的集合
                IEnumerable<EIFilingChangeModel> EIFilingChanged = EIFilingChangeCollection.Where(a =>
                    a.SqDate.ToString("yyyyMM") == b.sq_date.ToString("yyyyMM"));
                // A new group is added only when no group has that month, so each month has at
                // most one group and First() is that group.
                if (EIFilingChanged.Any())
                {
                    //如果变更记录的申报期所在的对象还没有更新信息集
                    if (EIFilingChanged.First().ContentOfChangeCollection == null)
                    {
                        // Groups created below already start with a collection, so this check only
                        // matters for a group whose collection is null.
                        EIFilingChanged.First().ContentOfChangeCollection = new ObservableCollection<EIFilingContentOfChange>();//创建更新信息集
                    }
                    EIFilingContentOfChange EIFilingContent = new EIFilingContentOfChange();
                    EIFilingContent.FieldMean = b.field_mean;//字段
                    EIFilingContent.FieldContentOld = b.field_old;//变更前
                    EIFilingContent.FieldContentNew = b.field_new;//变更后
                    EIFilingChanged.First().ContentOfChangeCollection.Add(EIFilingContent);//追加内容信息

                    //信息类别
                    EIFilingChanged.First().Fsj += "," + b.fszl;
                    //内容
                    EIFilingChanged.First().Note += "," + b.note;
                    //审核状态
                    EIFilingChanged.First().ShFlag = b.sh_flag;

                }
                else
                {
                    //没有变更信息就创建变更信息
                    ObservableCollection<EIFilingChangeModel> _EIFilingChangeCollectionT = EIFilingChangeCollection;

                    // The group's SqDate is the full date of the first record seen for that month.
                    EIFilingChangeModel EIFilingChangeModelT = new EIFilingChangeModel()
                    {
                        SqDate = b.sq_date//申报期

                    };
                    EIFilingChangeModelT.ContentOfChangeCollection = new ObservableCollection<EIFilingContentOfChange>()//创建信息内容集合
                {
                     new EIFilingContentOfChange()//添加对象信息
                     {
                      FieldMean=b.field_mean,
                      FieldContentOld=b.field_old,
                      FieldContentNew=b.field_new
                     }
                };
                    EIFilingChangeModelT.Fsj = b.fszl;
                    EIFilingChangeModelT.Note = b.note;
                    EIFilingChangeModelT.ShFlag = b.sh_flag;

                    // _EIFilingChangeCollectionT refers to the same collection as the backing
                    // field, so the add raises CollectionChanged on the bound collection.
                    _EIFilingChangeCollectionT.Add(EIFilingChangeModelT);//变更信息集合添加所有变更信息
                }
            });

            //如果ddl集合存在
            if (_EIFilingChangeCollection.Count > 0)
            {
                //当前Ddl集合选中第一个
                CurrentEIFilingChange = _EIFilingChangeCollection.First<EIFilingChangeModel>();
            }

        }

        #endregion

        #region Command

        /// <summary>
        /// Each read of the property builds a new RelayCommand.
        /// </summary>
        public System.Windows.Input.ICommand SqDataAddCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                });
            }
        }

        public System.Windows.Input.ICommand SqDataDeleteCommand
        {
            get
            {
                // The MetroWindow parameter is passed in but not used.
                return new RelayCommand<MetroWindow>((b) =>
                {
                });
            }
        }

        public System.Windows.Input.ICommand ReadTheFeedbackCommand
        {
            get
            {
                // Same pattern as SqDataAddCommand: a new command with an empty action on every
                // read.
                return new RelayCommand(() =>
                {
                });
            }
        }
        #endregion
    }
}
