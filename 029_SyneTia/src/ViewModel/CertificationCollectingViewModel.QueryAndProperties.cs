/*
 * Exposes bindable properties for the certification collecting window, swaps the active entity,
 * and runs paged, grouped queries for certification records. Both query methods first turn the
 * filter strings in TDRGSoaTiC into one where clause. They then pick the entity type whose class
 * name matches the runtime type name of AsEntity and query it through csQuery with
 * DeclarationSorting. Each match also sets TableNmaeText to the matching caption. AsEntity
 * therefore decides which table is read, so it must be set before either query runs.
 * InputCollection turns the ListBoxItems display texts back into key/value pairs.
 */
using CertificationEntities;
using CertificationEntities.SC;
using CertificationEntities.WM;
using DetailEntities.SC;
using ETRIMP_BusinessLogic;
using SyneTiaBizLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using ElraDor.WPFControl;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace SyneTia.ViewModel
{
    /// <summary>
    /// 这是证明数据采集窗体的VM类
    /// </summary>
    public partial class CertificationCollectingViewModel : ObservableObject
    {
        #region 属性
        /// <summary>
        /// 是否显示忙碌指示器
        /// </summary>
        public bool WaitImg
        {
            get { return _waitImg; }
            // Notifies on every assignment, including one that leaves the value unchanged, so a
            // binding is told even when true is set again.
            set 
            {
                _waitImg = value;
                RaisePropertyChanged("WaitImg");
            }
        }
        /// <summary>
        /// 外键
        /// </summary>
        public Dictionary<string, string> FKColumns
        {
            get { return _fKColumns; }
            // Unlike the other properties here, replacing the dictionary raises no change
            // notification, so bindings are not told of a new dictionary.
            set { _fKColumns = value; }
        }
        /// <summary>
        /// 反馈查询条件
        /// </summary>
        public dzydfk_info FeedBackDataSelectItem
        {
            // Stored in the field BGQGoiaFsN; setting it notifies under the name
            // FeedBackDataSelectItem.
            get { return BGQGoiaFsN; }
            set
            {
                BGQGoiaFsN = value;
                RaisePropertyChanged("FeedBackDataSelectItem");
            }
        }
        /// <summary>
        /// 绑定查询条件
        /// </summary>
        public void SetTabNameAndCondition(TabNameAndConditionParameter parameter)
        {
            // Compares the runtime type name of AsEntity with the requested name and does nothing
            // when they already match, so AsEntity keeps its instance. AsEntity must be non-null
            // here, since GetType is called on it.
            if (AsEntity.GetType().Name == parameter.AsEntityType)
                return;
            // A new BusinessFormsViewModel is made for each switch and given a TextBlock whose
            // text is the requested entity type name. AsEntity is read back from that view model
            // after the add, so it holds whatever that view model has set by then.
            BusinessFormsViewModel businessFormsVM = new BusinessFormsViewModel();
            TextBlock textBlock = new TextBlock();
            textBlock.Text = parameter.AsEntityType;
            businessFormsVM.BusinessShow.Add(textBlock);
            //接收视图数据
            AsEntity = businessFormsVM.AsEntity;
        }
        #region 月报查询
        /// <summary>
        /// 获取条件对象
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="totalCount"></param>
        /// <returns></returns>
        private ObservableCollection<CertificationEntities.IDataInfo> QueryWMCertificationData(int pageSize, int pageIndex, out int totalCount)
        {
            // totalCount is set to zero up front so the out parameter holds a value even when no
            // entity name below matches; the matching branch then passes it by ref for the query
            // to fill.
            int x = 0;
            totalCount = x;
            ObservableCollection<IDataInfo> dataList = new ObservableCollection<IDataInfo>();
            #region 拼接Where条件
            // The builder first collects a fixed prefix clause for each filter string that carries
            // the marker from entry 20; the rest of the condition is appended after the loop.
            StringBuilder whereBuilder = new StringBuilder();
            foreach (string StrWhereNeedToDAL1 in TDRGSoaTiC)
            {
                if (StrWhereNeedToDAL1.Contains(StringResources.HiddenStrings.Get(20)))
                {
                    // The string is split on the separator from entry 21, and its second piece
                    // picks between entries 23 and 24. A marked string must hold that separator,
                    // since the second piece is read without a length check.
                    string[] whereStr = StrWhereNeedToDAL1.Split(new string[] { StringResources.HiddenStrings.Get(21) }, StringSplitOptions.None);
                    if (whereStr[1] == StringResources.HiddenStrings.Get(22))
                    {
                        whereBuilder.Append(StringResources.HiddenStrings.Get(23));//万
                    }
                    else
                    {
                        whereBuilder.Append(StringResources.HiddenStrings.Get(24));//业务
                    }
                }
            }

            // The remaining condition comes from the same filter list and _entityColumns, with the
            // marker string passed in the array argument.
            string WhereStr = AdvancedFilter.GetStrWhereByShowTextAndCols(TDRGSoaTiC, _entityColumns, new string[] { StringResources.HiddenStrings.Get(20) }, null);

            // With a prefix present, the condition is added through format 26; without one,
            // through format 27. An empty condition adds nothing. So with no filters at all
            // WhereStr ends up empty, and with only marked filters it is the prefix alone.
            if (whereBuilder.Length > 0)
            {
                if (WhereStr.Length > 0)
                {
                    whereBuilder.AppendFormat(StringResources.HiddenStrings.Get(26), WhereStr);//拼接
                }
            }
            else
            {
                if (WhereStr.Length > 0)
                {
                    whereBuilder.AppendFormat(StringResources.HiddenStrings.Get(27), WhereStr);//拼接
                }
            }
            WhereStr = whereBuilder.ToString();
            #endregion


            #region 根据TabItemHeader来绑定相关数据
            // The query target is chosen by the runtime class name of AsEntity. When no branch
            // matches, the method returns an empty collection with totalCount zero and leaves
            // TableNmaeText as it was.
            string entityName = AsEntity.GetType().Name;
            //免税品核销
            if (entityName == StringResources.HiddenStrings.Get(28))
            {
                // Every branch follows one pattern: the table name comes from the entity type name
                // with the WMCertification helper type. The query runs through csQuery with the
                // built condition, the page size and index, and DeclarationSorting, and it fills
                // totalCount. The rows are wrapped in a new collection, and the tab caption goes
                // to TableNmaeText.
                dataList = new ObservableCollection<IDataInfo>(csQuery.QueryAndPagingGroupBy<ProcessingOfMaterialsExemptionCertificateEntity>(SimplifyMergeTax.GetTableNameFromEntity(AsEntity.GetType().Name, CommonEnum.XtHelperType.WMCertification), WhereStr, null, pageSize, pageIndex, ref totalCount, DeclarationSorting));
                TableNmaeText = StringResources.HiddenStrings.Get(29);
            }
            //免税品核销冲红
            else if (entityName == StringResources.HiddenStrings.Get(30))
            {
                dataList = new ObservableCollection<IDataInfo>(csQuery.QueryAndPagingGroupBy<ProcessingOfMaterialsExemptionCertificateToWriteOffEntity>(SimplifyMergeTax.GetTableNameFromEntity(AsEntity.GetType().Name, CommonEnum.XtHelperType.WMCertification), WhereStr, null, pageSize, pageIndex, ref totalCount, DeclarationSorting));
                TableNmaeText = StringResources.HiddenStrings.Get(31);
            }
            //退货冲回完税证明
            else if (entityName == StringResources.HiddenStrings.Get(32))
            {
                dataList = new ObservableCollection<IDataInfo>(csQuery.QueryAndPagingGroupBy<ReturnShipmentBackTaxesCertificateEntity>(SimplifyMergeTax.GetTableNameFromEntity(AsEntity.GetType().Name, CommonEnum.XtHelperType.WMCertification), WhereStr, null, pageSize, pageIndex, ref totalCount, DeclarationSorting));
                TableNmaeText = StringResources.HiddenStrings.Get(33);
            }
            //委托出口货物证明
            else if (entityName == StringResources.HiddenStrings.Get(34))
            {
                dataList = new ObservableCollection<IDataInfo>(csQuery.QueryAndPagingGroupBy<EntrustExportCertificateEntity>(SimplifyMergeTax.GetTableNameFromEntity(AsEntity.GetType().Name, CommonEnum.XtHelperType.WMCertification), WhereStr, null, pageSize, pageIndex, ref totalCount, DeclarationSorting));  
                TableNmaeText = StringResources.HiddenStrings.Get(35);
            }
            //代理出口货物证明
            else if (entityName == StringResources.HiddenStrings.Get(36))
            {
                dataList = new ObservableCollection<IDataInfo>(csQuery.QueryAndPagingGroupBy<DelegateExportCertificateEntity>(SimplifyMergeTax.GetTableNameFromEntity(AsEntity.GetType().Name, CommonEnum.XtHelperType.WMCertification), WhereStr, null, pageSize, pageIndex, ref totalCount, DeclarationSorting));  
                TableNmaeText = StringResources.HiddenStrings.Get(37);
            }
            //出口货物转内销证明
            else if (entityName == StringResources.HiddenStrings.Get(38))
            {
                dataList = new ObservableCollection<IDataInfo>(csQuery.QueryAndPagingGroupBy<ExportGoodsToDomesticSalesCertificateEntity>(SimplifyMergeTax.GetTableNameFromEntity(AsEntity.GetType().Name, CommonEnum.XtHelperType.WMCertification), WhereStr, null, pageSize, pageIndex, ref totalCount, DeclarationSorting));
                TableNmaeText = StringResources.HiddenStrings.Get(39);
            }
            //出口卷烟退运税额抵扣证明
            else if (entityName == StringResources.HiddenStrings.Get(40))
            {
                dataList = new ObservableCollection<IDataInfo>(csQuery.QueryAndPagingGroupBy<DeclarationOfTaxExemptionForExportCigarettesEntity>(SimplifyMergeTax.GetTableNameFromEntity(AsEntity.GetType().Name, CommonEnum.XtHelperType.WMCertification), WhereStr, null, pageSize, pageIndex, ref totalCount, DeclarationSorting));
                TableNmaeText = StringResources.HiddenStrings.Get(41);
            }
            //商业经营免税烟草制品证明
            else if (entityName == StringResources.HiddenStrings.Get(42))
            {
                dataList = new ObservableCollection<IDataInfo>(csQuery.QueryAndPagingGroupBy<DutyFreePurchaseCigarettesEntity>(SimplifyMergeTax.GetTableNameFromEntity(AsEntity.GetType().Name, CommonEnum.XtHelperType.WMCertification), WhereStr, null, pageSize, pageIndex, ref totalCount, DeclarationSorting));
                TableNmaeText = StringResources.HiddenStrings.Get(43);
            }
            #endregion

            //返回数据
            return dataList;
        }
        #endregion

        #region 月报查询
        /// <summary>
        /// 时间数据绑定查询
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="totalCount"></param>
        /// <returns></returns>
        private ObservableCollection<CertificationEntities.IDataInfo> QuerySCCertificationData(int pageSize, int pageIndex, out int totalCount)
        {
            // Builds the where clause exactly as QueryWMCertificationData does and has the same
            // return contract; only the entity types and the names they are matched against
            // differ.
            totalCount = 0;
            ObservableCollection<IDataInfo> dataList = new ObservableCollection<IDataInfo>();
            #region 拼接Where条件
            StringBuilder whereBuilder = new StringBuilder();
            foreach (string StrWhereNeedToDAL1 in TDRGSoaTiC)
            {
                if (StrWhereNeedToDAL1.Contains(StringResources.HiddenStrings.Get(20)))
                {
                    string[] whereStr = StrWhereNeedToDAL1.Split(new string[] { StringResources.HiddenStrings.Get(21) }, StringSplitOptions.None);
                    if (whereStr[1] == StringResources.HiddenStrings.Get(22))
                    {
                        whereBuilder.Append(StringResources.HiddenStrings.Get(23));//万
                    }
                    else
                    {
                        whereBuilder.Append(StringResources.HiddenStrings.Get(24));//业务
                    }
                }
            }

            string WhereStr = AdvancedFilter.GetStrWhereByShowTextAndCols(TDRGSoaTiC, _entityColumns, new string[] { StringResources.HiddenStrings.Get(20) }, null);

            if (whereBuilder.Length > 0)
            {
                if (WhereStr.Length > 0)
                {
                    whereBuilder.AppendFormat(StringResources.HiddenStrings.Get(26), WhereStr);//拼接
                }
            }
            else
            {
                if (WhereStr.Length > 0)
                {
                    whereBuilder.AppendFormat(StringResources.HiddenStrings.Get(27), WhereStr);//拼接
                }
            }
            WhereStr = whereBuilder.ToString();
            #endregion


            #region 根据TabItemHeader来绑定相关数据
            // These branches also pass the WMCertification helper type when resolving the table
            // name. They reuse the caption entries of the WM query except entry 39, so matching
            // branches in both methods show the same caption.
            string entityName = AsEntity.GetType().Name;
            if (entityName == StringResources.HiddenStrings.Get(296))
            {
                dataList = new ObservableCollection<IDataInfo>(csQuery.QueryAndPagingGroupBy<ckts_sb_wmqyjljgmymszmsqb>(SimplifyMergeTax.GetTableNameFromEntity(AsEntity.GetType().Name, CommonEnum.XtHelperType.WMCertification), WhereStr, null, pageSize, pageIndex, ref totalCount, DeclarationSorting));
                TableNmaeText = StringResources.HiddenStrings.Get(29);
            }
            else if (entityName == StringResources.HiddenStrings.Get(350))
            {
                dataList = new ObservableCollection<IDataInfo>(csQuery.QueryAndPagingGroupBy<ckts_sb_lljgmymshxzmsqb>(SimplifyMergeTax.GetTableNameFromEntity(AsEntity.GetType().Name, CommonEnum.XtHelperType.WMCertification), WhereStr, null, pageSize, pageIndex, ref totalCount, DeclarationSorting));
                TableNmaeText = StringResources.HiddenStrings.Get(31);
            }
            else if (entityName == StringResources.HiddenStrings.Get(400))
            {
                dataList = new ObservableCollection<IDataInfo>(csQuery.QueryAndPagingGroupBy<tgbs_info>(SimplifyMergeTax.GetTableNameFromEntity(AsEntity.GetType().Name, CommonEnum.XtHelperType.WMCertification), WhereStr, null, pageSize, pageIndex, ref totalCount, DeclarationSorting));
                TableNmaeText = StringResources.HiddenStrings.Get(33);
            }
            else if (entityName == StringResources.HiddenStrings.Get(448))
            {
                dataList = new ObservableCollection<IDataInfo>(csQuery.QueryAndPagingGroupBy<wtck_info>(SimplifyMergeTax.GetTableNameFromEntity(AsEntity.GetType().Name, CommonEnum.XtHelperType.WMCertification), WhereStr, null, pageSize, pageIndex, ref totalCount, DeclarationSorting));
                TableNmaeText = StringResources.HiddenStrings.Get(35);
            }
            else if (entityName == StringResources.HiddenStrings.Get(496))
            {
                dataList = new ObservableCollection<IDataInfo>(csQuery.QueryAndPagingGroupBy<kjdl_info>(SimplifyMergeTax.GetTableNameFromEntity(AsEntity.GetType().Name, CommonEnum.XtHelperType.WMCertification), WhereStr, null, pageSize, pageIndex, ref totalCount, DeclarationSorting));
                TableNmaeText = StringResources.HiddenStrings.Get(37);
            }
            else if (entityName == StringResources.HiddenStrings.Get(688))
            {
                dataList = new ObservableCollection<IDataInfo>(csQuery.QueryAndPagingGroupBy<jyhx_info>(SimplifyMergeTax.GetTableNameFromEntity(AsEntity.GetType().Name, CommonEnum.XtHelperType.WMCertification), WhereStr, null, pageSize, pageIndex, ref totalCount, DeclarationSorting));
                TableNmaeText = StringResources.HiddenStrings.Get(41);
            }
            else if (entityName == StringResources.HiddenStrings.Get(592))
            {
                dataList = new ObservableCollection<IDataInfo>(csQuery.QueryAndPagingGroupBy<zyjy_info>(SimplifyMergeTax.GetTableNameFromEntity(AsEntity.GetType().Name, CommonEnum.XtHelperType.WMCertification), WhereStr, null, pageSize, pageIndex, ref totalCount, DeclarationSorting));
                TableNmaeText = StringResources.HiddenStrings.Get(43);
            }
            #endregion

            //返回数据
            return dataList;
        }
        #endregion

        /// <summary>
        /// 版权信息
        /// </summary>
        public string CopyRight
        {
            get { return _copyRight; }
            // Notifies on every assignment, in the same way as WaitImg.
            set
            {
                _copyRight = value;
                RaisePropertyChanged("CopyRight");
            }
        }
        /// <summary>
        /// Each ListBoxItems display text is split on the separator from entry 978: the first piece
        /// becomes the key, the second the value, and any later pieces are dropped. A text without
        /// the separator throws when the second piece is read. Two texts with the same first piece
        /// make ToDictionary throw, so every item must carry a unique key.
        /// </summary>
        public Dictionary<string, string> InputCollection()
        {

            return ListBoxItems.Select(a => a.ShowText.Split(new string[] { StringResources.HiddenStrings.Get(978) }, StringSplitOptions.None)).ToDictionary(s => s[0],
                        s => s[1]);
        }
        #endregion
    }




}
