/*
 * Keeps a map of selected rows, keyed by primary key, for the overdue view and deletes those rows.
 * Select-all refetches the current page from rk462AfEx4S for the active business type and fills
 * SelectedDC from it. CheckIsAllSelected keeps IsAllSelected in step with the row flags.
 * DeleteData sends one delete string per selected entry, then calls ToCheck to reset the selection
 * before ThreadQuery runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ElraDor.Helper;
using DradaZo;
using Entities;
using Entities.PlatFormEntities;
using Entities.PlatFormEntities.SC;
using Entities.PlatFormEntities.WM;
using ETRIMP_Common;
namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public partial class OverdueViewModel : ObservableObject
    {
		/// <summary>
		/// 选择所有
		/// </summary>
		/// <param name="bl"></param>
		public void IfAllSelectMethod(bool bl)
		{
			try
			{
				// Every visible row takes the new checkbox state first, so the rows match whatever
				// SelectedDC ends up holding.
				WuxxInfoRightList.ToList().ForEach(item => item.IsSelected = bl);
				var tempRevokeList = new ObservableCollection<ParentClass>();
				if (bl)
				{
					SelectedDC.Clear();

					// The stored condition is refreshed here, so the refetch uses the current
					// management filter with the same PageSize and PageCurrent.
					_rightListCondition = GetManagementType();
					int count;
					// The business type picks the entity type, and for 出库 and 入库 so does the
					// system version; an unknown type yields an empty collection, leaving
					// SelectedDC empty. The returned count is not used.
					tempRevokeList = _businessType switch
					{
						"危险物品运输" => new ObservableCollection<ParentClass>(rk462AfEx4S.GetDataOnCondition<WuXXInfoEntity>(_tableName, _rightListCondition, null, PageSize, PageCurrent, out count, "BusinessStripState")),// 危险物品运输
						"寻车查询" => new ObservableCollection<ParentClass>(rk462AfEx4S.GetDataOnCondition<XXCXEntity>(_tableName, _rightListCondition, null, PageSize, PageCurrent, out count, "BusinessStripState")),
						"精准申报" => new ObservableCollection<ParentClass>(rk462AfEx4S.GetDataOnCondition<YqsbEntity>(_tableName, _rightListCondition, null, PageSize, PageCurrent, out count, "BusinessStripState")),// 疫情申报
						"出库" => GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.HZJKT ? new ObservableCollection<ParentClass>(rk462AfEx4S.GetDataOnCondition<Entities.PlatFormEntities.WM.cksh2_info>(_tableName, _rightListCondition, null, PageSize, PageCurrent, out count, "BusinessStripState")) : new ObservableCollection<ParentClass>(rk462AfEx4S.GetDataOnCondition<Entities.PlatFormEntities.SC.cksh2_info>(_tableName, _rightListCondition, null, PageSize, PageCurrent, out count, "BusinessStripState")),//出库
						"入库" => GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.HZJKT ? new ObservableCollection<ParentClass>(rk462AfEx4S.GetDataOnCondition<Entities.PlatFormEntities.WM.bnsh2_info>(_tableName, _rightListCondition, null, PageSize, PageCurrent, out count, "BusinessStripState")) : new ObservableCollection<ParentClass>(rk462AfEx4S.GetDataOnCondition<Entities.PlatFormEntities.SC.bnsh2_info>(_tableName, _rightListCondition, null, PageSize, PageCurrent, out count, "BusinessStripState")),
						"扫车" => new ObservableCollection<ParentClass>(rk462AfEx4S.GetDataOnCondition<Entities.scnlqk_info>(_tableName, _rightListCondition, null, PageSize, PageCurrent, out count, "")),
						"查看返空箱" => GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.HZJKT ? new ObservableCollection<ParentClass>(rk462AfEx4S.GetDataOnCondition<Entities.fktxjs_info>(_tableName, _rightListCondition, null, PageSize, PageCurrent, out count, "")) : new ObservableCollection<ParentClass>(rk462AfEx4S.GetDataOnCondition<Entities.fktxjs_info>(_tableName, _rightListCondition, null, PageSize, PageCurrent, out count, "")),
						"返仓提箱" => new ObservableCollection<ParentClass>(rk462AfEx4S.GetDataOnCondition<Entities.PlatFormEntities.fphtsj_info>(_tableName, _rightListCondition, null, PageSize, PageCurrent, out count, "")),
						_ => new ObservableCollection<ParentClass>(),
					};
					foreach (var item in tempRevokeList)
					{
						// Dictionary.Add throws if two fetched rows share a primary key; the catch
						// below only logs it, so the entries added before that row remain
						// selected.
						SelectedDC.Add(item.GetPrimaryKeyValue(), item);
						ToAddToSelectedDC(item);
					}
				}
				else
				{
					SelectedDC.Clear();
				}
			}
			catch (Exception ex)
			{
				LoggerHelper.Error(ex);
			}
		}
		private void ToCheck()
		{
			IsAllSelected = false;
			SelectedDC = new Dictionary<string, ParentClass>();
		}

		/// <summary>
		/// 检查是否有全部选中
		/// </summary>
		private void CheckIsAllSelected()
		{
			// The Count > 0 guard stops an empty list from reading as all selected; when the list
			// is empty, neither branch runs and IsAllSelected keeps its old value.
			if (WuxxInfoRightList.Count(item => !item.IsSelected) == 0 && WuxxInfoRightList.Count > 0)
			{
				IsAllSelected = true;
			}
			else if (WuxxInfoRightList.Count(item => !item.IsSelected) > 0)
			{
				IsAllSelected = false;
			}
		}

		/// <summary>
		/// 删除数据
		/// </summary>
		private void DeleteData()
		{
			var bllist = new List<string>();
			// First() throws on an empty dictionary, so at least one row must be selected before
			// this is called.
			var first = SelectedDC.First();
			var firstValue = first.Value.ToString();
			foreach (var item in SelectedDC)
			{
				// Each string carries the table name, the text of the first entry's value (the
				// same in every string) and that entry's own primary key.
				bllist.Add(string.Format("A('{0}','{1}','{2}')", _tableName, firstValue, item.Value.GetPrimaryKeyValue()));
			}
			rk462AfEx4S.DeleteWuXXInfo(bllist);
			// The selection is reset before ThreadQuery, so the query that follows starts with no
			// rows selected.
			ToCheck();
			ThreadQuery();
		}

    }
}
