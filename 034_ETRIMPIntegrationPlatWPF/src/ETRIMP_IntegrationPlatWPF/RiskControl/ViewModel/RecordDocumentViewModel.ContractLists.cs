/*
 * Backs the document-records page of the risk-control module. It holds the query name, the
 * contract-number filter, the right-hand xmht list with its selection, the paging state of the
 * left-hand list and two panel visibilities, and each of these raises a change notice for binding.
 * The commands the view reads are built on each property access and route to private handlers,
 * most of which end in QueryData. Picking a table tab maps the tab tag to an entity type in
 * AsEntity and re-queries, and InputCollection then appends the selected row's contract number to
 * the base condition string. DeleteData removes the selected records by their keys in one SQL
 * statement run by the business logic.
 */
using ElraDor.Helper;
using ElraDor.Interactivity;
using Entities;
using ETRIMP_BusinessLogic;
using CylaVio;
using Microsoft.Reporting.WinForms;
using Entities.WM.RiskControlEntities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using MahApps.Metro.Controls;
using CaldaNia;
using System.ServiceModel;
using ETRIMP_ControlLibrary;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RecordDocumentViewModel : RCBaseViewModel
    {
        private string _name;
        private string _xy_no;
        /// <summary>
        /// Tag of the current table tab; SelectTableAndQuery sets it, and InputCollection reads it
        /// to choose which column of the selected row is appended to the condition.
        /// </summary>
        private string _tableName;
        private ObservableCollection<xmht> _xmhtCollection;
        private xmht _xmhtSelectItem;
        private int _xmhtSelectIndex;
        private int _pageCurrentLeft;
        private int _pageSizeLeft;
        private int _nMaxLeft;
        /// <summary>
        /// Backing list for PageSizeListLeft; the getter fills it with the default sizes when it is
        /// read while empty.
        /// </summary>
        private IList<int> plLeft;
        private ObservableCollection<xmht> _glXmhtCollection;
        private xmht _glXmhtSelectedItem;
        private Visibility _wmVisibility;
        private Visibility _scVisibility;

        #region "属性"

        /// <summary>
        /// 视图名称
        /// </summary>
        public string Name
        {
            get { return this._name; }
            set
            {
                this._name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// 运输协议编号
        /// </summary>
        public string Xy_no
        {
            get { return this._xy_no; }
            set
            {
                this._xy_no = value;
                this.RaisePropertyChanged("Xy_no");
            }
        }

        /// <summary>
        /// 右侧，进境运输工具舱单数据集合
        /// </summary>
        public ObservableCollection<xmht> XmhtCollection
        {
            get { return this._xmhtCollection; }
            set
            {
                if (value.Count == 0)
                {
                    ObservableCollection<xmht> emptyCollection = new ObservableCollection<xmht>();
                    emptyCollection.Add(new xmht());
                    this._xmhtCollection = emptyCollection;
                }
                this._xmhtCollection = value;
                this.RaisePropertyChanged("XmhtCollection");
            }
        }

        /// <summary>
        /// 右侧，选择的进境运输工具舱单
        /// </summary>
        public xmht XmhtSelectItem
        {
            get { return this._xmhtSelectItem; }
            set
            {
                this._xmhtSelectItem = value;
                this.RaisePropertyChanged("XmhtSelectItem");
            }
        }

        /// <summary>
        /// 右侧，选择的进境运输工具舱单索引
        /// </summary>
        public int XmhtSelectIndex
        {
            get { return this._xmhtSelectIndex; }
            set
            {
                this._xmhtSelectIndex = value;
                this.RaisePropertyChanged("XmhtSelectIndex");
            }
        }

        /// <summary>
        /// 左侧，当前页
        /// </summary>
        public int PageCurrentLeft
        {
            get { return this._pageCurrentLeft; }
            set
            {
                this._pageCurrentLeft = value;
                this.RaisePropertyChanged("PageCurrentLeft");
            }
        }

        /// <summary>
        /// 左侧，页面条数
        /// </summary>
        public int PageSizeLeft
        {
            get { return this._pageSizeLeft; }
            set
            {
                this._pageSizeLeft = value;
                this.RaisePropertyChanged("PageSizeLeft");
            }
        }

        /// <summary>
        /// 左侧，最大页码
        /// </summary>
        public int NMaxLeft
        {
            get { return this._nMaxLeft; }
            set
            {
                this._nMaxLeft = value;
                this.RaisePropertyChanged("NMaxLeft");
            }
        }

        /// <summary>
        /// 左侧，页面条数列表
        /// </summary>
        public IList<int> PageSizeListLeft
        {
            get
            {
                // The list is filled only when empty, so the sizes 50, 100, 200, 300 and 500 are
                // added once. A non-empty list assigned through the setter is returned as it is,
                // and an empty list assigned there gets the defaults on its next read.
                if (this.plLeft.Count == 0)
                {
                    this.plLeft.Add(50);
                    this.plLeft.Add(100);
                    this.plLeft.Add(200);
                    this.plLeft.Add(300);
                    this.plLeft.Add(500);
                }
                return this.plLeft;
            }
            set
            {
                this.plLeft = value;
                this.RaisePropertyChanged("PageSizeListLeft");
            }
        }

        /// <summary>
        /// 左侧，进境运输工具舱单数据集合
        /// </summary>
        public ObservableCollection<xmht> GlXmhtCollection
        {
            get { return this._glXmhtCollection; }
            set
            {
                this._glXmhtCollection = value;
                this.RaisePropertyChanged("GlXmhtCollection");
            }
        }

        /// <summary>
        /// 左侧，选择的进境运输工具舱单
        /// </summary>
        public xmht GlXmhtSelectedItem
        {
            get { return this._glXmhtSelectedItem; }
            set
            {
                this._glXmhtSelectedItem = value;
                this.RaisePropertyChanged("GlXmhtSelectedItem");
            }
        }

        /// <summary>
        /// 舱单入库表头模块切换
        /// </summary>
        public Visibility WMVisibility
        {
            get { return this._wmVisibility; }
            set
            {
                this._wmVisibility = value;
                this.RaisePropertyChanged("WMVisibility");
            }
        }

        /// <summary>
        /// 舱单生成表头模块切换
        /// </summary>
        public Visibility SCVisibility
        {
            get { return this._scVisibility; }
            set
            {
                this._scVisibility = value;
                this.RaisePropertyChanged("SCVisibility");
            }
        }
        #endregion

        /// <summary>
        /// Menu clicks hand the tree item to HandleQuery, which forwards it to SelectMenu; every
        /// read of this property creates a new command object.
        /// </summary>
        public override RelayCommand<TreeViewItem> MenuCommand
        {
            get { return new RelayCommand<TreeViewItem>(HandleQuery); }

        }

        /// <summary>
        /// 查询command
        /// </summary>
        public override ICommand BtnQueryCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    this.QueryData();

                });
            }
        }

        /// <summary>
        /// 重置command
        /// </summary>
        public override ICommand BtnResetCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ResetQueryItem();
                });
            }
        }

        /// <summary>
        /// 切换表command
        /// </summary>
        public RelayCommand<RadioButton> CheckTableCommand
        {
            // Tab radio buttons pass themselves to CheckTable, which forwards them to PageChanged.
            get
            {
                return new RelayCommand<RadioButton>(rb =>
                {
                    CheckTable(rb);
                });
            }
        }

        /// <summary>
        /// 监控右侧数据
        /// </summary>
        public ICommand SelectionChangedCommand
        {
            get
            {
                // The selection event's parameter object is passed unchanged through
                // HandleSelectionChanged to XmhtSelectionChanged.
                return new RelayCommand<ExCommandParameter>(HandleSelectionChanged);
            }
        }

        /// <summary>
        /// 左侧，当前页码变更时候触发事件
        /// </summary>
        public RelayCommand PageCurrentChangedLeft
        {
            get
            {
                // A page change runs the same QueryData as the query button rather than a separate
                // paging call.
                return new RelayCommand(() =>
                {
                    this.QueryData();
                });
            }
        }

        #region 删除功能

        /// <summary>
        /// 删除已选择的数据
        /// </summary>
        /// <returns>成功数量</returns>
        protected override int DeleteData()
        {
            // Builds one statement that lists the key of every record in SelectedDC and returns
            // the count reported by ExecuteOperation. For entities other than czqd, the table name
            // is the runtime type name of AsEntity prefixed with YCSBDB, and rows are matched on
            // yjtbh.
            StringBuilder syncInfo = new StringBuilder();
            if (this.AsEntity.GetType().Name == "czqd")
            {
                syncInfo.Append(@" delete from ");
            }
            else
            {
                syncInfo.Append(" DELETE FROM YCSBDB." + this.AsEntity.GetType().Name + " WHERE yjtbh IN (");
            }
            foreach (KeyValuePair<string, ParentClass> kvp in this.SelectedDC)
            {
                // Each key is wrapped in single quotes, has any embedded quote doubled and is
                // followed by a comma, so keys A and O'B give 'A','O''B',.
                syncInfo.Append("'" + (kvp.Key == null ? null : kvp.Key.Replace("'", "''")) + "',");
            }

            // Drops the comma left after the last key before the closing parenthesis is added, so
            // the example becomes ('A','O''B') ;.
            syncInfo.Remove(syncInfo.Length - 1, 1);

            syncInfo.Append(") ;");
            return this._bizLogic.ExecuteOperation(syncInfo.ToString());
        }

        #endregion

        /// <summary>
        /// 根据表名切换实体并查询
        /// </summary>
        /// <param name="_TableName">表名</param>
        private void CheckSCPara(string _TableName)
        {
            // Maps the tab tag to the entity whose type drives the query. Tag and entity names
            // differ, for example czfx selects hkyd and hyck selects zhd. A tag not listed here
            // leaves AsEntity as it was, and the query still runs.
            switch (_TableName)
            {
                case "zxd"://进境运输工具舱单运抵信息单
                    this.AsEntity = new zxd();
                    break;
                case "czfx"://出境运输工具载货清单放行信息表
                    this.AsEntity = new hkyd();
                    break;
                case "czqd"://出境运输工具载货清单
                    this.AsEntity = new ckfp();
                    break;
                case "hyck"://进境运输工具舱单
                    this.AsEntity = new zhd();
                    break;
                case "hyfx"://进境运输工具载货清单放行信息表
                    this.AsEntity = new tlyd();
                    break;
                case "hyqd"://进境运输工具载货清单
                    this.AsEntity = new hytd();
                    break;
                case "kjqd":
                    this.AsEntity = new ckbgd();
                    break;
                case "zzsfp"://进境运输工具申请信息
                    this.AsEntity = new Entities.WM.RiskControlEntities.zzsfp();
                    break;
                case "gnysdz":// 国内运输段
                    this.AsEntity = new gnysdz();
                    break;
                case "nsb_info":// 场站作业舱变3105
                    this.AsEntity = new nsb_info();
                    break;
                case "ywgnsb_detail_yl":// 运单3604载货清单（预留）
                    this.AsEntity = new yzsj();
                    break;

            }

            this.QueryData();

        }

        public override string InputCollection()
        {
            // The screen conditions are collected before the base call, which builds the condition
            // string returned here.
            this.InitInputCollection();
            string strSC = base.InputCollection();
            // A contract number is appended only on the Menu003 page and only when a right-hand
            // row is selected. The tab decides the column: zxd, czqd, zzsfp and kjqd use
            // yunshuhtbh, nsb_info adds nothing, and every other tab, such as hyqd, uses
            // jinchukbgyjbh. The value is joined straight onto the base string, with no separator
            // added here.
            if (MenuTag == Menu003.进境运输工具舱单运抵信息单.ToString())
            {
                if (this.XmhtSelectItem != null)
                {
                    if (this._tableName == "zxd")
                    {
                        strSC += this.XmhtSelectItem.yunshuhtbh;
                    }
                    else if (this._tableName == "czqd")
                    {
                        strSC += this.XmhtSelectItem.yunshuhtbh;
                    }
                    else if (this._tableName == "zzsfp" || this._tableName == "kjqd")
                    {
                        strSC += this.XmhtSelectItem.yunshuhtbh;
                    }
                    else if (this._tableName != "nsb_info")
                    {
                        strSC += this.XmhtSelectItem.jinchukbgyjbh;//运输协议号
                    }
                }
            }
            return strSC;
        }

    }
}
