using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ElraDor.Helper;
using ETRIMP_Common;
using MahApps.Metro.Controls;

namespace SyneTia.ViewModel
{
    /// <summary>
    /// 数据浏览修改 的保存 (SaveDataCommandEvent runs it on a worker), declared nowhere: written from that caller. The chosen
    /// field of every shown record is set to the entered value (the date, when the date box is shown), by each record's key,
    /// in one transaction.
    /// </summary>
    internal partial class ShowAndEditTableDataViewModel : ObservableObject
    {
        private void SaveTableData(MetroWindow window)
        {
            try
            {
                string column = this.SelectItem == null ? null : (string)this.SelectItem.key;
                if (string.IsNullOrEmpty(column) || this.dataInfos.Count == 0)
                {
                    this.SetErrorText("请选择要修改的字段和数据");
                    return;
                }
                string value = this.DataValueVisibility == Visibility.Visible ? this.UpdataDateValue.ToString("yyyy-MM-dd") : this.UpdataTextValue;
                List<string> sqls = this.dataInfos
                    .Select(d => this.CCQuery.AppendUpdateWhere(this.CCQuery.GetUpdateSql((string)this._EntityData, new Dictionary<string, string> { { column, value } }, null), d.GetPrimaryKeyName(), d.GetPrimaryKeyValue()))
                    .ToList();
                if (!this.CCQuery.UpdateDataFromTableNameList(sqls))
                {
                    this.SetErrorText("保存失败");
                    return;
                }
                this.SetSucceedText();
                Application.Current.Dispatcher.Invoke(new Action(() => this.ShowSucceedMessage(window)));
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "在数据浏览修改数据时报错");
                this.SetErrorText("保存失败");
            }
        }
    }
}
