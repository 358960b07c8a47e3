/*
 * Gathers data for the customer-management view model from a shared selection (SelectedDC), the
 * active menu (MenuTag) and the _bizLogic service. BizQueryData loads the customer rows linked to
 * each selected key and writes comma-joined customer ids and names back onto the selected
 * entities. UserDefineExecuteSQL builds one statement per selected entry and runs them as one
 * batch. GetDataFromWtdbAndRdxxToZfdb turns rows from a declared query into khh_zf inserts, runs
 * them, and then queues work on the application dispatcher.
 */
using ETRIMP_BusinessLogic;
using Entities;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using DradaZo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    //客户管理
    public partial class CustomerViewModel : RCBaseViewModel
    {
        /// <summary>
        /// A separate business-logic instance, used here only to execute the khh_zf insert batch;
        /// every other query goes through _bizLogic.
        /// </summary>
        protected readonly WZFBizLogic _bizWZFLogic = new WZFBizLogic();
        private void BizQueryData()
        {
            // A null or empty selection returns before any SQL is built, so the trailing AND below
            // is always followed by at least one condition.
            if (SelectedDC == null)
            {
                return;
            }
            if (SelectedDC.Count == 0)
            {
                return;
            }
            int flag = 0;
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT *");
            sb.Append(" FROM khh");
            sb.Append(" WHERE");
            sb.Append(" 1 = 1");
            sb.Append(" AND");
            // Example: keys A and B give "... WHERE 1 = 1 AND JCWZF_OBJECTID = 'A' OR
            // JCWZF_OBJECTID = 'B'"; single quotes inside a key are doubled to keep the literal
            // intact.
            foreach (KeyValuePair<string, ParentClass> item in SelectedDC)
            {
                if (flag == 0)
                {
                    sb.Append(" JCWZF_OBJECTID = '" + item.Key.Replace("'", "''") + "'");
                }
                else
                {
                    sb.Append(" OR JCWZF_OBJECTID = '" + item.Key.Replace("'", "''") + "'");
                }
                flag += 1;
            }
            // One query fetches the customers for all selected keys; they are split per key in
            // memory below.
            ObservableCollection<khh> khh = new ObservableCollection<khh>(_bizLogic.QueryData<khh>(sb.ToString()));

            string condition = string.Empty;
            string names = string.Empty;
            foreach (KeyValuePair<string, ParentClass> item in SelectedDC)
            {
                // Example: two matches with OBJECTID 7 and 9 and names X and Y give condition
                // "7,9" and names "X,Y", with no trailing comma because the last item skips it; a
                // key with no match gets two empty strings.
                List<khh> khhfiltered = khh.Where(p => p.JCWZF_OBJECTID == item.Key).ToList();
                for (int i = 0; i < khhfiltered.Count; i++)
                {
                    if (i < khhfiltered.Count - 1)
                    {
                        condition = (string)(condition + khhfiltered[i].OBJECTID + ",");
                        names = (string)(names + khhfiltered[i].KHMC + ",");
                    }
                    else
                    {
                        condition = (string)(condition + khhfiltered[i].OBJECTID);
                        names = (string)(names + khhfiltered[i].KHMC);
                    }
                }
                // MenuTag decides which entity type item.Value is cast to; a value of another type
                // makes the cast throw InvalidCastException.
                if ("项目管理".Equals(MenuTag))
                {
                    hdgs hdgs = (hdgs)item.Value;
                    hdgs.KHID = condition;
                    hdgs.KHMC = names;
                }
                if ("销售部".Equals(MenuTag) || "理赔部".Equals(MenuTag))
                {
                    ghs ghs = (ghs)item.Value;
                    ghs.KHID = condition;
                    ghs.KHMC = names;
                }
                if ("客户材料类型".Equals(MenuTag) || "成员单位".Equals(MenuTag))
                {
                    gou_ghs gou_ghs = (gou_ghs)item.Value;
                    gou_ghs.KHID = condition;
                    gou_ghs.KHMC = names;
                }
                // Reset per key so the next entity does not inherit the previous key's ids and
                // names.
                condition = string.Empty;
                names = string.Empty;
            }
        }
        protected override void DoubleClickOpenChildForm(object parentWindow)
        {
            // A null tag and any unlisted tag pass true; only the five customer-view tags pass
            // false.
            string MenuTagtemp = MenuTag;
            if (MenuTagtemp == null)
            {
                DoubleClickOpenChildForm(parentWindow, true);
                return;
            }
            if (MenuTagtemp == "全部客户" || MenuTagtemp == "目标客户" || MenuTagtemp == "客户管理" || MenuTagtemp == "客户详情" || MenuTagtemp == "客户画像")
            {
                DoubleClickOpenChildForm(parentWindow, false);
                return;
            }
            DoubleClickOpenChildForm(parentWindow, true);
        }
        private bool UserDefineExecuteSQL()
        {
            // Table name follows MenuTag; for any other tag the list stays empty and is still
            // handed to UserDefineExecute, whose result is returned unchanged.
            List<string> lst = new List<string>();
            if (MenuTag == "销售部" || MenuTag == "政策处理部")
            {
                foreach (KeyValuePair<string, ParentClass> kvp in SelectedDC)
                {
                    lst.Add((string)_bizLogic.GetValueByCondition("ghs", kvp.Value));
                }
            }
            else if (MenuTag == "客户材料类型")
            {
                foreach (KeyValuePair<string, ParentClass> kvp in SelectedDC)
                {
                    lst.Add((string)_bizLogic.GetValueByCondition("gou_ghs", kvp.Value));
                }
            }
            else if (MenuTag == "项目管理")
            {
                foreach (KeyValuePair<string, ParentClass> kvp in SelectedDC)
                {
                    lst.Add((string)_bizLogic.GetValueByCondition("hdgs", kvp.Value));
                }
            }
            return _bizLogic.UserDefineExecute(lst);
        }
        public void GetDataFromWtdbAndRdxxToZfdb()
        {
            string sql = "DeclareWZFSql";
            Dictionary<string, string> tempDict;
            List<string> lstSql = new List<string>();//存sql;
            DataSet dataSet = (DataSet)_bizLogic.ExecuteDataSet(sql);
            // Insert statements are built only when the first table of the result has at least one
            // row; otherwise lstSql stays empty and only the empty dispatcher action runs.
            if (dataSet != null && dataSet.Tables[0].Rows != null && dataSet.Tables[0].Rows.Count > 0)
            {
                string maxTime = "";
                using (DataTable dataTable = ((DataSet)_bizLogic.ExecuteDataSet("DeclareWZFMaxTimeSql")).Tables[0])
                {
                    // Max over the Time column: an empty table yields null and a DBNull value
                    // prints as an empty string, so both fall back to the fixed default date.
                    object lastTime = dataTable.AsEnumerable().Max(r => r["Time"]);
                    if (lastTime != null && !string.IsNullOrEmpty(lastTime.ToString()))
                    {
                        maxTime = lastTime.ToString();
                    }
                    else
                    {
                        maxTime = "2021-01-01";
                    }

                    // If any of the three columns fails the IsColumnExist check, the method
                    // returns here, so nothing is inserted and nothing is queued on the
                    // dispatcher.
                    if (!IsColumnExist("OBJECTID", dataSet.Tables[0], dataTable) || !IsColumnExist("BM", dataSet.Tables[0], dataTable) || !IsColumnExist("BGLXRDH", dataSet.Tables[0], dataTable))
                    {
                        return;
                    }

                    foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                    {
                        maxTime = maxTime.Trim();
                        tempDict = new Dictionary<string, string>();
                        // A non-empty LYDM takes precedence over WLJGDM as the WLJGDM value
                        // written to the new row.
                        if (dataRow["LYDM"] != null && !string.IsNullOrEmpty(dataRow["LYDM"].ToString()))
                        {
                            tempDict.Add("WLJGDM", dataRow["LYDM"].ToString());
                        }
                        else
                        {
                            tempDict.Add("WLJGDM", dataRow["WLJGDM"].ToString());
                        }
                        tempDict.Add("OBJECTID", dataRow["OBJECTID"].ToString());
                        tempDict.Add("BM", dataRow["BM"].ToString());
                        tempDict.Add("WLJGMC", dataRow["WLJGMC"].ToString());
                        tempDict.Add("BGLXRDH", dataRow["BGLXRDH"].ToString());
                        tempDict.Add("ORGNAME", dataRow["ORGNAME"].ToString());
                        tempDict.Add("STATUS", dataRow["STATUS"].ToString());
                        // TODB_TIME is today's date, while CZRQ carries the same maxTime value for
                        // every row in this batch.
                        tempDict.Add("TODB_TIME", DateTime.Now.ToString("yyyy-MM-dd"));
                        tempDict.Add("VERSION", "1");
                        tempDict.Add("CZRQ", maxTime);
                        // Rows only become INSERT strings here; nothing is written until the whole
                        // batch is executed below.
                        lstSql.Add(_bizLogic.InsertSql("khh_zf", tempDict));
                    }
                }
            }

            if (lstSql.Count > 0)
            {
                // Only a positive result from ExcuteSql queues Refresh on the application
                // dispatcher; the method then returns without queuing the empty action.
                int threadNum = _bizWZFLogic.ExcuteSql(lstSql);
                if (threadNum > 0)
                {
                    System.Action action = () =>
                    {
                        this.Refresh();
                    };
                    App.Current.Dispatcher.BeginInvoke(action);
                    return;
                }
            }

            // Reached when there were no statements or the batch did not report a positive result;
            // a no-op action is queued instead of Refresh.
            System.Action finishAction = () => { };
            App.Current.Dispatcher.BeginInvoke(finishAction);
        }
    }
}
