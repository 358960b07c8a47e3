/*
 * Loads overdue-warning data for the current business type in two forms: a grouped summary list
 * and a paged detail list. Both methods switch on _businessType to choose a query on rk462AfEx4S,
 * and the processing cases also branch on GlobalSystemParam.CurrentSBVersionType to pick the WM or
 * SC query or entity type. The `_tableName` field must already be set before either call. Items
 * get an overdue status before being published, and the finished collection is assigned to
 * WuXXInfoEntitys or DetailEntitys through the application dispatcher.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.Windows;
using Entities;
using Entities.PlatFormEntities;
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using ElraDor.Helper;
using DradaZo;
using SC = Entities.PlatFormEntities.SC;
using WM = Entities.PlatFormEntities.WM;

#endregion

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    /// <summary>
    ///     预警ViewModel
    /// </summary>
    public partial class OverdueViewModel : ObservableObject
    {
        #region 内部函数定义

        /// <summary>
        /// 查询
        /// </summary>
        private void _ExecuteQuery()
        {
            // Built locally and assigned to the bound property only once, after every item has its
            // status.
            ObservableCollection<WuXXInfoEntity> wuXXInfoEntitys;
            // An unrecognised _businessType falls to the default case and yields an empty
            // collection.
            switch (_businessType)
            {
                // The stock-in grouped queries take no table name; the processing and stock-out
                // cases pass _tableName.
                case LanguageResource.PreStockIn:
                    wuXXInfoEntitys = new ObservableCollection<WuXXInfoEntity>(rk462AfEx4S.GetWuXXInfoGroupBySbymAndSbpc());
                    break;
                case LanguageResource.StockIn:
                    wuXXInfoEntitys = new ObservableCollection<WuXXInfoEntity>(rk462AfEx4S.GetXXCXGroupBySbymAndSbpc());
                    break;
                case LanguageResource.RealityStockIn:
                    wuXXInfoEntitys = new ObservableCollection<WuXXInfoEntity>(rk462AfEx4S.GetYqsbGroupBySbymAndSbno());
                    break;
                // Pre and reality processing share one grouped query; only the declare system
                // version decides between the WM and SC variants.
                case LanguageResource.PreProcessing:
                case LanguageResource.RealityProcessing:
                    if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.ShenZhen)
                    {
                        wuXXInfoEntitys = new ObservableCollection<WuXXInfoEntity>(rk462AfEx4S.GetCommonGroupBySbymAndSbPcWM(_tableName));
                    }
                    else
                    {
                        wuXXInfoEntitys = new ObservableCollection<WuXXInfoEntity>(rk462AfEx4S.GetCommonGroupBySbymSC(_tableName));
                    }
                    break;
                // PreStockOut and Inventory share the same grouped query, differing only in
                // _tableName.
                case LanguageResource.PreStockOut:
                case LanguageResource.Inventory:
                    wuXXInfoEntitys = new ObservableCollection<WuXXInfoEntity>(rk462AfEx4S.GetFktxjsGroupBySbym(_tableName));
                    break;
                case LanguageResource.RealityStockOut:
                    wuXXInfoEntitys = new ObservableCollection<WuXXInfoEntity>(rk462AfEx4S.GetFphtsjGroupBySbym());
                    break;
                default:
                    wuXXInfoEntitys = new ObservableCollection<WuXXInfoEntity>();
                    break;
            }

            // SFYQ is checked before SFJJYQ, so an item with both set to LanguageResource.Yes
            // becomes Overdued; a null or non-matching value in both gives Normal. string.Equals
            // compares ordinally, so case differences count as non-matching.
            foreach (WuXXInfoEntity item in wuXXInfoEntitys)
            {
                if (string.Equals(LanguageResource.Yes, item.SFYQ))
                {
                    item.YQZT = LanguageResource.Overdued;
                }
                else if (string.Equals(LanguageResource.Yes, item.SFJJYQ))
                {
                    item.YQZT = LanguageResource.NearOverdue;
                }
                else
                {
                    item.YQZT = LanguageResource.Normal;
                }
            }

            // Dispatcher.Invoke runs the assignment on the UI thread and blocks until it finishes,
            // so this method can be called from another thread. Replacing the whole collection
            // means the view receives a list whose statuses are already set.
            Application.Current.Dispatcher.Invoke(new Action(() => WuXXInfoEntitys = wuXXInfoEntitys), new object[0]);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="searchValue">搜索字符串</param>
        /// <param name="currentPageIndex">当前页</param>
        /// <param name="pageSize">每页多少行</param>
        /// <param name="dataCount">总行数</param>
        private void _ExecuteQuery(string searchValue, int currentPageIndex, int pageSize, out int dataCount)
        {
            // Detail variant: every branch must assign the out parameter dataCount, including the
            // default.
            ObservableCollection<ParentClass> parentClasses;
            switch (_businessType)
            {
                case LanguageResource.PreStockIn:
                    // The type argument picks the entity mapped for this business type. Each
                    // result is upcast to ParentClass, so one DetailEntitys property can hold any
                    // of them; this requires each entity type to derive from ParentClass.
                    parentClasses = new ObservableCollection<ParentClass>(rk462AfEx4S.GetDataOnCondition<WuXXInfoEntity>(_tableName, searchValue, null, currentPageIndex, pageSize, out dataCount, new[]
                    {
                        "SBYM",
                    })
                    );
                    break;
                case LanguageResource.StockIn:
                    parentClasses = new ObservableCollection<ParentClass>(rk462AfEx4S.GetDataOnCondition<XXCXEntity>(_tableName, searchValue, null, currentPageIndex, pageSize, out dataCount, new[]
                    {
                        "SBYM",
                    })
                    );
                    break;
                case LanguageResource.RealityStockIn:
                    parentClasses = new ObservableCollection<ParentClass>(rk462AfEx4S.GetDataOnCondition<YqsbEntity>(_tableName, searchValue, null, currentPageIndex, pageSize, out dataCount, new[]
                    {
                        "SBYM",
                    })
                    );
                    break;
                // Unlike the grouped query, pre and reality processing use different entity types
                // here (cksh2_info and bnsh2_info), each with a WM and an SC form chosen by the
                // declare system version.
                case LanguageResource.PreProcessing:
                    if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.ShenZhen)
                    {
                        parentClasses = new ObservableCollection<ParentClass>(rk462AfEx4S.GetDataOnCondition<WM.cksh2_info>(_tableName, searchValue, null, currentPageIndex, pageSize, out dataCount, new[]
                        {
                            "SBYM",
                        })
                        );
                    }
                    else
                    {
                        parentClasses = new ObservableCollection<ParentClass>(rk462AfEx4S.GetDataOnCondition<SC.cksh2_info>(_tableName, searchValue, null, currentPageIndex, pageSize, out dataCount, new[]
                        {
                            "SBYM",
                        })
                        );
                    }
                    break;
                case LanguageResource.RealityProcessing:
                    if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.ShenZhen)
                    {
                        parentClasses = new ObservableCollection<ParentClass>(rk462AfEx4S.GetDataOnCondition<WM.bnsh2_info>(_tableName, searchValue, null, currentPageIndex, pageSize, out dataCount, new[]
                        {
                            "SBYM",
                        })
                        );
                    }
                    else
                    {
                        parentClasses = new ObservableCollection<ParentClass>(rk462AfEx4S.GetDataOnCondition<SC.bnsh2_info>(_tableName, searchValue, null, currentPageIndex, pageSize, out dataCount, new[]
                        {
                            "SBYM",
                        })
                        );
                    }
                    break;
                case LanguageResource.PreStockOut:
                    // PreStockOut and Inventory split here into scnlqk_info and fphtsj_info…
                    // fktxjs_info respectively, although they share one grouped query above.
                    parentClasses = new ObservableCollection<ParentClass>(rk462AfEx4S.GetDataOnCondition<scnlqk_info>(_tableName, searchValue, null, currentPageIndex, pageSize, out dataCount, new[]
                    {
                        "SBYM",
                    })
                    );
                    break;
                case LanguageResource.Inventory:
                    parentClasses = new ObservableCollection<ParentClass>(rk462AfEx4S.GetDataOnCondition<fktxjs_info>(_tableName, searchValue, null, currentPageIndex, pageSize, out dataCount, new[]
                    {
                        "SBYM",
                    })
                    );
                    break;
                // The only case that passes two names, "SBYM" and "SBPC", in the final array;
                // every other case passes "SBYM" alone.
                case LanguageResource.RealityStockOut:
                    parentClasses = new ObservableCollection<ParentClass>(rk462AfEx4S.GetDataOnCondition<fphtsj_info>(_tableName, searchValue, null, currentPageIndex, pageSize, out dataCount, new[]
                    {
                        "SBYM",
                        "SBPC"
                    })
                    );
                    break;
                // Setting dataCount to 0 satisfies the out rule and reports zero total rows for an
                // unknown business type.
                default:
                    parentClasses = new ObservableCollection<ParentClass>();
                    dataCount = 0;
                    break;
            }

            // Status assignment for detail rows is delegated to _SetOverdueStatus, called once per
            // item.
            foreach (ParentClass item in parentClasses)
            {
                _SetOverdueStatus(item);
            }

            // Same dispatcher pattern as the grouped query: the fully processed collection
            // replaces DetailEntitys on the UI thread.
            Application.Current.Dispatcher.Invoke(new Action(() => DetailEntitys = parentClasses), new object[0]);
        }

        #endregion
    }
}
