/*
 * Renumbers declaration records and keeps the bound declaration list in step with edits.
 * RefreshCollection either appends a copy of a new entity or swaps the edited entity into
 * DeclarationsCollection and checkedRows, then redraws its columns. QueryData removes one filter
 * chip and re-runs the query. WMNOSort and SCNOSort read the rows matching
 * ImportanceCommanCollectionItem, generate consecutive serials with GetSerialno, and collect
 * UPDATE statements in the shared noSortStatements list before executing them as one batch. Both
 * catch every exception, log it, and return false instead of throwing.
 */
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Entities;
using ETRIMP_Common;
using TorvoNix;
using DetailEntities;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class TaxableServicesViewModel : ObservableObject
    {
        /// <summary>
        /// RefreshCollection
        /// </summary>
        /// <param name="dataEntity"></param>
        /// <param name="keyValue"></param>
        public void RefreshCollection(DetailEntities.Selected dataEntity, string keyValue)
        {
            DetailEntities.Selected previousDataEntityTemp = null;
            bool isReselect = false;
            // Refresh is called before either branch, so both the appended copy and the swapped-in
            // entity reflect the refreshed state.
            dataEntity.Refresh();
            // An empty keyValue marks a new record. A copy is appended and selected instead of the
            // passed instance, NMax grows by one, and the select-all state is cleared.
            if (string.IsNullOrEmpty(keyValue))
            {
                previousDataEntityTemp = ETRIMP_Common.CommonFunctions.GetCopyObject(dataEntity);
                DeclarationsCollection.Add(previousDataEntityTemp);
                SelectItem = previousDataEntityTemp;
                NMax += 1;
                IsAllSelected = false;
                DetailCollectingViewModel.instance.SetColumnsDecalre(dataEntity, ColumnsDecalre);
                return;
            }
            // With a multi-selection, the first checked row is the one being replaced, and it is
            // reselected only if it was also the current item. With no multi-selection, the
            // current item is replaced and always reselected.
            if (DetailCollectingViewModel.instance.SelectedDC.Any())
            {
                previousDataEntityTemp = checkedRows.Values.First();
                if (SelectItem == previousDataEntityTemp)
                {
                    isReselect = true;
                }
            }
            else
            {
                isReselect = true;
                previousDataEntityTemp = SelectItem;
            }
            if (previousDataEntityTemp != null)
            {
                string previousKey = previousDataEntityTemp.SBNO;
                // Every entry sharing the previous SBNO is replaced, not just the first match.
                for (int i = 0; i < DeclarationsCollection.Count; i++)
                {
                    if (DeclarationsCollection[i].SBNO == previousKey)
                    {
                        DeclarationsCollection[i] = dataEntity;
                    }
                }
                // checkedRows is only updated for a key it already holds, and the new entity is
                // then marked selected. A key it does not hold adds no entry.
                if (checkedRows.ContainsKey(keyValue))
                {
                    checkedRows[keyValue] = dataEntity;
                    dataEntity.IsSelected = true;
                }
                if (isReselect)
                {
                    SelectItem = dataEntity;
                }
            }
            // Column declarations are refreshed on this path too, even when no previous entity was
            // found.
            DetailCollectingViewModel.instance.SetColumnsDecalre(dataEntity, ColumnsDecalre);
        }
        /// <summary>
        /// 依查询条件查询数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="item"></param>
        private void QueryData(object sender, System.EventArgs e, ElraDor.WPFControl.ListBoxItemClickWPF item)
        {
            try
            {
                var OKButton = (System.Windows.Controls.Button)sender;
                ListBoxItems.Remove(item);
                // When a Kssb condition is active, the flag and its WHERE text are cleared only if
                // the removed chip is the Kssb one. A flag without WHERE text is cleared no matter
                // which chip is removed.
                if (IsKssbFlag && !string.IsNullOrEmpty(KssbWhere))
                {
                    if (item.ListBoxCode == "Kssb")
                    {
                        IsKssbFlag = false;
                        KssbWhere = string.Empty;
                    }
                }
                else if (IsKssbFlag)
                {
                    IsKssbFlag = false;
                }
                OKButton.Focus();
                //清除左侧CheckBox选中状态
                EmptyFilterVisibility = ListBoxItems.Any() ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
                ClearCheckBox();
                QueryData();
            }
            catch (Exception ex)
            {
                ManageCrashLog(ex);
            }
        }
        /// <summary>
        /// 重新编排申报数据序号
        /// </summary>
        /// <returns></returns>
        public bool WMNOSort()
        {
            try
            {
                // noSortStatements is a shared field, so it is cleared first to keep statements
                // from an earlier sort out of this batch.
                noSortStatements.Clear();
                var sqlTableString = string.Empty;
                var sbbh = string.Empty;
                var ldlpno = string.Empty;
                // sbbh and ldlpno depend on EntityName and IsDeclare. Any other entity name leaves
                // both empty.
                if (EntityName == "Tb_WmjySjsbd")
                {
                    if (IsDeclare)
                    {
                        sbbh = "SJSBD_WMJY";
                    }
                    else
                    {
                        sbbh = "Tb_SBJCSjsbd_wmjy";
                    }
                    ldlpno = "SERIAL_LDLPNO_WMJY";
                }
                else if (EntityName == "Tb_ZyjrfwSjsbd")
                {
                    if (IsDeclare)
                    {
                        sbbh = "Tb_SBJCSjsbd_zyjrfw";
                    }
                    else
                    {
                        sbbh = "Tb_CqLog_zyjrfw";
                    }
                    ldlpno = "Tb_CqLog_zyjrfw";
                }
                System.Data.DataSet ds = null;
                if (IsDeclare)
                {
                    // Only the column value goes through EscapeSqlValue. The column name from
                    // ImportanceCommanCollectionItem is inserted into the query as-is.
                    sqlTableString = string.Format("select * from Tb_SBJCSjsbd where {0}='{1}'", ImportanceCommanCollectionItem.ColumnName, EscapeSqlValue(ImportanceCommanCollectionItem.ColumnValue));
                    ds = _dataBizLogic.Select_Record(sbbh, sqlTableString);
                }
                else
                {
                    sqlTableString = string.Format("select * from Tb_SBJCSjsbd where {0}='{1}'", ImportanceCommanCollectionItem.ColumnName, EscapeSqlValue(ImportanceCommanCollectionItem.ColumnValue));
                    // Outside declaration mode, the rows are fetched ordered by FQTRFDM, so the
                    // serials below follow that order.
                    ds = _dataBizLogic.Select_Record_Order(sbbh, sqlTableString, "FQTRFDM");
                }
                // When the configured serial type matches WMXX_Tb_WmjySjsbd, Order_sbno_ldlpno
                // builds all statements from the fetched set, and the per-row loop below is
                // skipped.
                if (CommonXML.GetXmlEntity(new ElraDor.Model.OptionXmlCommon()).GetSerialType().ToString() == CommonEnum.SerialTypeEnum.WMXX_Tb_WmjySjsbd.ToString())
                {
                    noSortStatements.AddRange(_dataBizLogic.Order_sbno_ldlpno(sbbh, ldlpno, ds));
                    if (noSortStatements.Count > 0)
                    {
                        _dataBizLogic.ExcuteSql(noSortStatements);
                    }
                    return true;
                }
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // Starting from "-1", each row passes the previous serial to GetSerialno to
                    // get the next one. Each UPDATE targets the row whose first column equals that
                    // row's first value.
                    string serial = "-1";
                    if (sbbh == "SJSBD_WMJY")
                    {
                        foreach (System.Data.DataRow rows in ds.Tables[0].Rows)
                        {
                            serial = _dataBizLogic.GetSerialno(serial);
                            noSortStatements.Add(_dataBizLogic.Sql_Update_Record(sbbh, serial
                              , ds.Tables[0].Columns[0].ColumnName, rows[0].ToString()));
                            // For this table, every serial change is also written to Tb_CqLog_wmjy
                            // so both tables carry the same numbering.
                            noSortStatements.Add(_dataBizLogic.Sql_Update_Record("Tb_CqLog_wmjy", serial
                              , ds.Tables[0].Columns[0].ColumnName, rows[0].ToString()));
                        }
                    }
                    else if (sbbh == "Tb_SBJCSjsbd_zyjrfw")
                    {
                        foreach (System.Data.DataRow rows in ds.Tables[0].Rows)
                        {
                            serial = _dataBizLogic.GetSerialno(serial);
                            noSortStatements.Add(_dataBizLogic.Sql_Update_Record(sbbh, serial
                              , ds.Tables[0].Columns[0].ColumnName, rows[0].ToString()));
                            // Likewise, the zyjrfw declaration table mirrors each serial into
                            // Tb_SBJCLog_zyjrfw.
                            noSortStatements.Add(_dataBizLogic.Sql_Update_Record("Tb_SBJCLog_zyjrfw", serial
                              , ds.Tables[0].Columns[0].ColumnName, rows[0].ToString()));
                        }
                    }
                    else
                    {
                        foreach (System.Data.DataRow rows in ds.Tables[0].Rows)
                        {
                            serial = _dataBizLogic.GetSerialno(serial);
                            noSortStatements.Add(_dataBizLogic.Sql_Update_Record(sbbh, serial
                              , ds.Tables[0].Columns[0].ColumnName, rows[0].ToString()));
                        }
                    }
                }
                // An empty result set adds no statements, and the method still returns true
                // without touching the database.
                if (noSortStatements.Count > 0)
                {
                    _dataBizLogic.ExcuteSql(noSortStatements);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, including one from ExcuteSql, is logged under the
                // UI-TaxableServicesViewModel tag and reported only as false.
                ManageCrashLog(ex, "UI-TaxableServicesViewModel");
                return false;
            }
        }

        /// <summary>
        /// 按排序重新编排申报数据序号
        /// </summary>
        public bool SCNOSort()
        {
            try
            {
                noSortStatements.Clear();

                var sqlTableString = string.Empty;
                // The record set name is EntityName with an "SC_" prefix. By default, rows are
                // ordered by SBNO.
                var sbbh = "SC_" + EntityName;
                var sortString = "SBNO";
                sqlTableString = string.Format("select * from Tb_SBJCSjsbd where {0}='{1}'", ImportanceCommanCollectionItem.ColumnName, EscapeSqlValue(ImportanceCommanCollectionItem.ColumnValue));
                // An empty order argument is passed, so the row order comes from the DefaultView
                // sort built below.
                System.Data.DataSet ds = _dataBizLogic.Select_Record_Order(sbbh, sqlTableString, "");
                using (ds)
                {
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        //1.申报代码表，登记信息申报单
                        if (sbbh == "Tb_DjxxSbd")
                        {
                            sortString = "register_fzzc = '1'";
                        }
                        //2.申报单位类型表，登记信息申报单
                        else if (sbbh == "Tb_DwlxSbd")
                        {
                            sortString = "register_xsdw_cjnf=3,register_xsdw_ssdjnf=3,register_xsdw_frzczb=3,register_xsdw_zczb=3,register_xsdw_gzrs=3,register_xsdw_gdzcyz=3,register_xsdw_zczb_sync=0,register_xsdw_zykp=2"
                                + (sortString.Length > 0 ? "," + sortString : "");
                        }
                        else if (!ds.Tables[0].Columns.Contains(sortString))
                        {
                            sortString = "";
                        }
                        if (ds.Tables[0].Columns.Contains("FGMJLXR"))
                        {
                            // FGMJLXR is put in front of any remaining sort key. With both columns
                            // present, the sort becomes "FGMJLXR,SBNO".
                            sortString = "FGMJLXR" + (sortString.Length > 0 ? "," + sortString : "");
                        }
                        if (sortString.Trim().Length > 0)
                        {
                            ds.Tables[0].DefaultView.Sort = sortString;
                        }
                        //29.专业技术服务业项目申报单
                        if (sbbh == "Tb_ProfessionalSbd")
                        {
                            // SBR and SBRQ are temporary helper columns. They are filled from
                            // Get_kyqshjlb_mb, used for sorting, and then removed again.
                            var t1 = new System.Data.DataColumn("SBR");
                            var t2 = new System.Data.DataColumn("SBRQ");
                            ds.Tables[0].Columns.Add(t1);
                            ds.Tables[0].Columns.Add(t2);
                            using (var table = Get_kyqshjlb_mb().Tables[0])
                            {
                                foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                                {
                                    if (row["register_departmentuserexamine_select"].ToString().Length == 0) { continue; }
                                    // Rows with no department id, or with no matching department,
                                    // are skipped and keep empty helper values.
                                    var datarow = table.Select(string.Format("department_id = '{0}'", row["register_departmentuserexamine_select"]));
                                    if (table.Rows.Count == 0) { continue; }
                                    if (datarow.Length == 0) { continue; }
                                    row["SBRQ"] = datarow[0]["department_number"];
                                    // SBR becomes "v" only when the department number reads
                                    // exactly "false", and "H" otherwise.
                                    if (row["SBRQ"].ToString() == "false")
                                    {
                                        row["SBR"] = "v";
                                    }
                                    else
                                    {
                                        row["SBR"] = "H";
                                    }
                                }
                            }
                            ds.Tables[0].DefaultView.Sort = "SBR";
                            // ToTable materializes the SBR ordering. The helper columns are
                            // dropped, and the copy replaces the original table, so later code
                            // sees this order.
                            var dt = ds.Tables[0].DefaultView.ToTable();
                            dt.Columns.Remove("SBR");
                            dt.Columns.Remove("SBRQ");
                            ds.Tables.Clear();
                            ds.Tables.Add(dt);
                        }
                        // The sorted copy fixes the row order, so serials are handed out in the
                        // order of the sort key rather than the fetch order.
                        using (var sortedTable = ds.Tables[0].DefaultView.ToTable())
                        {
                            string serial = "-1";
                            foreach (System.Data.DataRow row in sortedTable.Rows)
                            {
                                serial = _dataBizLogic.GetSerialno(serial);
                                noSortStatements.Add(_dataBizLogic.Sql_Update_Record(sbbh, serial
                                  , sortedTable.Columns[0].ColumnName, row[0].ToString()));
                            }
                        }
                    }
                }

                if (noSortStatements.Count > 0)
                {
                    _dataBizLogic.ExcuteSql(noSortStatements);
                }
                return true;
            }
            catch (Exception ex)
            {
                ManageCrashLog(ex, "UI-TaxableServicesViewModel");
                return false;
            }
        }


    }
}
