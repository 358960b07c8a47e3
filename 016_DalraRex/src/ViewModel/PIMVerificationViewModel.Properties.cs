/*
 * Holds the bindable state of a WPF view model for a verification screen: button and search
 * visibility flags, column lists for a DataGrid whose columns are built in code, entity metadata
 * dictionaries, query text and paging values. Most setters store the backing field and then raise
 * PropertyChanged so bound controls refresh, but GridColumnsCollection, DeclarationColumns,
 * EntityXml, EntityAttribute and DeclarationSorting raise nothing when replaced. Column metadata
 * is built in steps: GetdataList fills EntityXml from R7oOKyx2ee, and GetEntityColumsName turns it
 * into EntityAttribute and then DeclarationColumns. LoadFixColumns appends a row-selection
 * checkbox column to GridColumnsCollection, which must already hold a collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ElraDor;
using ElraDor.Helper;
using ElraDor.ResourceDic.DataGridColumns;
using TalviFen;
using Entities;
using System.Collections.ObjectModel;
using Microsoft.Win32;
using System.IO;
using ETRIMP_Common;
using Newtonsoft.Json;
using DataGridHelper = ElraDor.ResourceDic.Helper.DataGridHelper;
using Entities.SC.PIMVerificationEntities;
using Entities.YCSBEntities;
using DalraRex.Model;

using Application = System.Windows.Application;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using DataGrid = System.Windows.Controls.DataGrid;
using Path = System.IO.Path;

namespace DalraRex.ViewModel
{
    public partial class PIMVerificationViewModel : ObservableObject
    {
        #region 界面属性和对象命令

        /// <summary>
        /// Each Visibility property in this region stores its field and raises PropertyChanged
        /// through the expression overload, so a change shows or hides the bound button at once.
        /// </summary>
        public Visibility BtnAdjustVisibility
        {
            get { return _btnAdjustVisibility; }
            set
            {
                _btnAdjustVisibility = value;
                this.RaisePropertyChanged(() => this.BtnAdjustVisibility);
            }
        }
        public Visibility BtnDownloadTemplateVisibility
        {
            get { return _btnDownloadTemplateVisibility; }
            set
            {
                _btnDownloadTemplateVisibility = value;
                this.RaisePropertyChanged(() => this.BtnDownloadTemplateVisibility);
            }
        }

        public Visibility BtnSb_noSortVisibility
        {
            get { return _btnSb_noSortVisibility; }
            set { _btnSb_noSortVisibility = value; this.RaisePropertyChanged(() => this.BtnSb_noSortVisibility); }
        }

        public Visibility BtnTryCalculateVisibility
        {
            get { return _btnTryCalculateVisibility; }
            set { _btnTryCalculateVisibility = value; this.RaisePropertyChanged(() => this.BtnTryCalculateVisibility); }
        }

        public Visibility BtnTotalVisibility
        {
            get { return _btnTotalVisibility; }
            set { _btnTotalVisibility = value; this.RaisePropertyChanged(() => this.BtnTotalVisibility); }
        }

        public Visibility SearchVisibility
        {
            set { _searchVisibility = value; this.RaisePropertyChanged(() => this.SearchVisibility); }
            get { return _searchVisibility; }
        }

        public Visibility BtnCustomCollectionVisibility
        {
            set { _btnCustomCollectionVisibility = value; this.RaisePropertyChanged(() => this.BtnCustomCollectionVisibility); }
            get { return _btnCustomCollectionVisibility; }
        }
        #endregion



        /// <summary>
        /// 必须写这个属性，表示是同一个模型对象
        /// </summary>
        public object AsEntity
        {
            get
            {
                return _asEntity;
            }
            set
            {
                // mYAOw2orWs only takes a value while it is still null, so it keeps the first
                // non-null entity seen. For example, setting A, then B, then A again stores A on
                // the second set; the third set finds A equal to A and triggers nothing.
                if (mYAOw2orWs == null)
                {
                    mYAOw2orWs = _asEntity;
                }
                _asEntity = value;
                // The comparison is by reference because both sides are typed object. Two
                // different instances with equal content still count as a change and trigger the
                // refresh.
                if (_asEntity != mYAOw2orWs)
                {
                    // Dispatcher.Invoke runs the callback synchronously on the UI thread, so the
                    // setter does not return until AfterDataGridBindingComplet has finished. It
                    // needs Application.Current to exist. No PropertyChanged is raised for
                    // AsEntity itself.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        AfterDataGridBindingComplet();

                    }), new object[0]);

                }

            }
        }
        #region 属性


        public ObservableCollection<DataGridColumn> GridColumnsCollection
        {
            get
            {
                return _gridColumnsCollection;
            }
            set
            {
                // Replacing the collection raises no notification, so a grid already bound to the
                // old instance keeps showing it. LoadFixColumns adds to whatever instance is
                // current here.
                _gridColumnsCollection = value;
            }
        }

        public ObservableCollection<ParentClass> DeclarationsCollection
        {
            get { return _declarationsCollection; }
            set
            {
                if (value.Count == 0)
                {
                    _declarationsCollection = new ObservableCollection<ParentClass>() { new jlsb_info() };
                }
                _declarationsCollection = value;
                // The string form of the notification has to match the property name exactly.
                // Renaming the property without updating this string silently stops bound controls
                // from refreshing.
                RaisePropertyChanged("DeclarationsCollection");
            }
        }


        /// <summary>
        /// ColumnsDecalre and ColumnsTab2Decalre are parallel column lists, each paired with a
        /// selected-item property. The lists notify with string names and the item properties with
        /// expressions.
        /// </summary>
        public ObservableCollection<ColumnTemp> ColumnsDecalre
        {
            get { return kqmOcjybdH; }
            set
            {
                kqmOcjybdH = value;
                // Only a wholesale replacement of the collection is announced here. Adding or
                // removing items relies on the ObservableCollection's own change events.
                RaisePropertyChanged("ColumnsDecalre");
            }
        }

        public ColumnTemp ColumnsDecalreItem
        {
            get { return _columnsDecalreItem; }
            set
            {
                _columnsDecalreItem = value;
                RaisePropertyChanged(() => this.ColumnsDecalreItem);
            }
        }

        public ObservableCollection<ColumnTemp> ColumnsTab2Decalre
        {
            get { return _columnsTab2Decalre; }
            set
            {
                _columnsTab2Decalre = value;
                RaisePropertyChanged("ColumnsTab2Decalre");
            }
        }

        public ColumnTemp ColumnsTab2DecalreItem
        {
            get { return RRXOjhgiG8; }
            set
            {
                RRXOjhgiG8 = value;
                RaisePropertyChanged(() => this.ColumnsTab2DecalreItem);
            }
        }


        /// <summary>
        /// 等待图状态 true显示等待图 false 则和显示等待图
        /// </summary>
        public bool WaitImg
        {
            get { return _waitImg; }
            set
            {
                _waitImg = value;
                RaisePropertyChanged(() => this.WaitImg);
            }
        }
        public bool TabControlCkeck
        {
            get { return _tabControlCkeck; }
            set
            {
                _tabControlCkeck = value;
                RaisePropertyChanged(() => this.TabControlCkeck);
            }
        }

        /// <summary>
        /// 检查radiobutton是否选中true为同时统计 false为按指定的商品编码进行统计
        /// </summary>
        public string CheckRadioBtn
        {
            get { return UfcOytdaO5; }
            set
            {
                UfcOytdaO5 = value;
                RaisePropertyChanged(() => this.CheckRadioBtn);
            }
        }

        /// <summary>
        /// 记住显示的哪些列，并记住sql列名
        /// </summary>
        public Dictionary<string, string> DeclarationColumns
        {
            // Filled by GetEntityColumsName with the field description as key and the mapped name
            // as value. The setter raises no notification.
            get { return _declarationColumns; }
            set { _declarationColumns = value; }
        }
        /// <summary>
        /// 实体下属字段记录
        /// </summary>
        public Dictionary<string, Dictionary<string, object>> EntityXml
        {
            get { return _entityXml; }
            set { _entityXml = value; }
        }
        /// <summary>
        /// 实体名对应的实体属性
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> EntityAttribute
        {
            get { return HFjOlpleFI; }
            set { HFjOlpleFI = value; }
        }

        public string DeclarationSorting
        {
            get { return _declarationSorting; }
            set { _declarationSorting = value; }
        }

        #region 分页属性


        /// <summary>
        /// 数据量
        /// </summary>
        public int NMax
        {
            get { return _nMax; }
            set
            {
                _nMax = value;
                RaisePropertyChanged(() => this.NMax);
            }
        }

        #endregion



        #endregion

        #region 下拉控件属性
        /// <summary>
        /// 查询选中项
        /// </summary>
        public ComboBoxItem SearchSelectedItem
        {
            get { return _searchSelectedItem; }
            set
            {
                _searchSelectedItem = value;
                RaisePropertyChanged(() => this.SearchSelectedItem);
            }
        }
        #endregion

        #region 搜索文本属性
        /// <summary>
        /// 查询文本框内容
        /// </summary>
        public string QueryContent
        {
            get { return _queryContent; }
            set
            {
                _queryContent = value;
                RaisePropertyChanged(() => this.QueryContent);
            }
        }
        #endregion

        #region 表格列、动态表头步骤三


        /// <summary>
        /// 加载固定列信息
        /// </summary>
        private void LoadFixColumns()
        {


            //加载项目固定行
            DefinedDataGridCheckBoxColumn dataGridCheckBoxColumn = new DefinedDataGridCheckBoxColumn();//动态列第一列为checkbox
            // CheckAll is shown as the header checkbox. Its binding source is set explicitly to
            // this view model, so the header binds to BindHeaderCkeck1 whatever the grid's
            // DataContext is.
            dataGridCheckBoxColumn.Header = CheckAll;//为列设置全选checkbox
            //创建和hedaer设置绑定 绑定总checkboxn
            Binding headerbBinding = new Binding("BindHeaderCkeck1");//绑定总checkbox 旁边的总集合名称
            headerbBinding.Source = this;
            dataGridCheckBoxColumn.Header1BingindElementStyle = headerbBinding;
            // FindResource throws if the style key is not found in the application resources, so
            // both styles must be defined before this method runs.
            dataGridCheckBoxColumn.HeaderStyle1 = (Style)Application.Current.FindResource("DeclareDataGridHeaderStyle");//显示在上面的sytle
            dataGridCheckBoxColumn.CellElementStyle = (Style)Application.Current.FindResource("DeclareDataGridCellStyle");        //特列cell样式
            //设置列绑定
            Binding binding = new Binding("tempItem");//绑定临时集合
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.NotifyOnSourceUpdated = true;
            dataGridCheckBoxColumn.Binding = binding;
            // The column is appended rather than inserted. It is only the first column if the
            // collection is empty when this method is called.
            GridColumnsCollection.Add(dataGridCheckBoxColumn);
        }

        /// <summary>
        /// 获取实体对应字段
        /// </summary>
        /// <param name="entityName"></param>
        private void GetEntityColumsName(string entityName = "jlsb_info")
        {
            // DeclarationColumns is rebuilt from empty on every call.
            DeclarationColumns = new Dictionary<string, string>() { };
            // EntityAttribute is loaded only while it is null. Later calls reuse the cached map
            // whatever entityName is passed, so a different entity needs EntityAttribute cleared
            // first.
            if (EntityAttribute == null)
            {
                EntityAttribute = R7oOKyx2ee.GetEntityColums(EntityXml, entityName);
            }
            foreach (var item in EntityAttribute.Keys)
            {
                // The dictionary indexer throws KeyNotFoundException if an attribute map lacks a
                // "NotMapped", "Description" or "Name" entry. The match against "true" is
                // case-sensitive.
                if (EntityAttribute[item]["NotMapped"]=="true")
                {
                    continue;
                }
                // Dictionary.Add throws if two mapped fields share the same Description, because
                // the description is the key.
                DeclarationColumns.Add(EntityAttribute[item]["Description"].ToString(), EntityAttribute[item]["Name"]);
            }
        }
        #endregion
        #region 公共方法
        /// <summary>
        /// 申报单xml读取
        /// </summary>
        /// <returns></returns>
        private bool GetdataList()
        {
            // EntityXml is overwritten even when the loader returns null. The caller then gets
            // false and should not go on to GetEntityColumsName.
            EntityXml = R7oOKyx2ee.GetEntityProperty();
            if (EntityXml == null)
            {
                return false;
            }

            return true;
        }
        #endregion



        #region ColumnTemp列属性

        #endregion

        /// <summary>
        /// 每页显示数
        /// </summary>
        public int PageSize
        {
            get { return _pageSize; }
            set
            {
                _pageSize = value;
                RaisePropertyChanged(() => this.PageSize);
            }
        }

        /// <summary>
        /// 当前页码
        /// </summary>
        public int PageCurrent
        {
            get { return _pageCurrent; }
            set
            {
                // Like PageSize, this only stores the value and notifies. Reloading the page data
                // is left to whatever reacts to the change.
                _pageCurrent = value;
                RaisePropertyChanged(() => this.PageCurrent);
            }
        }

        /// <summary>
        /// 每页显示数
        /// </summary>
        public IList<int> PageSizeList
        {
            get
            {
                // The default sizes 50, 100, 200, 300 and 500 are added lazily on the first read.
                // Assigning an empty list therefore refills it on the next get, while a non-empty
                // list is returned unchanged.
                if (_pageSizeList.Count == 0)
                {

                    _pageSizeList.Add(50); _pageSizeList.Add(100);
                    _pageSizeList.Add(200); _pageSizeList.Add(300);
                    _pageSizeList.Add(500);
                }
                return _pageSizeList;
            }
            set
            {
                this._pageSizeList = value;
                RaisePropertyChanged(() => this.PageSizeList);
            }
        }
    }
}
