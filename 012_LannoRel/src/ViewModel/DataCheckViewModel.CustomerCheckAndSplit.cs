/*
 * Runs two steps of the data check: matching customers on rows with no customer name, then
 * checking invoice rows against a per-ticket amount limit. CheckKhname builds one display row per
 * unmatched entry, with candidate customers found by comparing names and then codes against the
 * enabled customer archive, and queues each row onto newDispatcher. It records every id it lists
 * in bFiYsLv1o7, which DataCf reads afterwards, so CheckKhname must run first for DataCf's flags
 * to be set correctly. DataCf writes a yes/no flag per id to ckbgd_fp. It then sums amounts per
 * invoice group and opens the split flyout when Xe_Cf reports rows over the limit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;

using Newtonsoft.Json;



using LannoRel.Model;
using SeldaLix;


using Entities.InvoiceEntities;
using ETRIMP_ControlLibrary;
using Entities.PlatFormEntities;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 数据检测界面
    /// </summary>
    public partial class DataCheckViewModel : ElraDor.Helper.ObservableObject
    {
        #region 检查客户

        public void CheckKhname()
        {
            try
            {
                IsOpen_FlyKh = false;
                CheckBgdItem = CheckBgdItem.客户匹配;
                CheckBgdStatus = CheckBgdStatus.Proceed;
                ShowCheckText = "正在进行 客户匹配...";
                ProgressBarVisibility = Visibility.Collapsed;

                Foundation.ToolButtonEnable(KyPYa0hskT);

                newDispatcher.BeginInvoke(new Action(() =>
                {
                }));

                // With no rows to check there is nothing to match, so the step is marked as
                // succeeded at once.
                if (wP9Y5fqPmE.Count == 0)
                {
                    CheckBgdStatus = CheckBgdStatus.Succeed;
                    return;
                }

                // 获取 客户匹配指引中的客户名称,进行非空判断
                var khmc_strCollect = from r in wP9Y5fqPmE
                                      where string.IsNullOrWhiteSpace(r.cmname)
                                      select new
                                      {
                                          ckbgd_ID = r.ckbgd_ID,
                                          bgd_no = r.bgd_no,
                                          spxh = r.spxh,
                                          cmcode = r.cmcode,
                                          cmname = r.cmname
                                      };
                var khmc_strList = khmc_strCollect.ToList();
                bool rowQueued = false;
                if (khmc_strList != null)
                {
                    List<ckbgd_fp> ckbgd_fpById_Collument = null;

                    // 获取 客户档案
                    var fkdws = Fl3YFqmwFr.QueryData<fkdw_fp>("", "select id,cmcode,cmname from [fkdw_fp] where sfjy='启用'").ToList();
                    try
                    {
                        if (fkdws != null && fkdws.Count() > 0)
                        {
                            IsEnabledShowKhname = true;
                        }
                        else
                        {
                            IsEnabledShowKhname = false;
                        }

                        StringBuilder ckbgdIds = new StringBuilder();
                        // Ids are taken from every row, not just the unmatched ones, and grouping
                        // makes each id appear once in the query.
                        var ckbgd_HasValue = from r in wP9Y5fqPmE
                                             where !string.IsNullOrWhiteSpace(r.ckbgd_ID)
                                             group r by r.ckbgd_ID into ckbgdGroup
                                             select ckbgdGroup;
                        foreach (var item in ckbgd_HasValue)
                        {
                            ckbgdIds.AppendFormat("select  {0} as value union ", item.Key.Replace("'", "''"));
                        }
                        // Each id was appended as "select  {0} as value union ", so the builder
                        // starts with "select" and ends with a trailing "union ". The trailing
                        // "union " is removed. For ids 5 and 7 the text is "select  5 as
                        // value union select  7 as value", and that text is spliced into
                        // the IN clause below.
                        if (ckbgdIds.Length > 0)
                        {
                            ckbgdIds.Remove(ckbgdIds.Length - 6, 6);
                        }
                        // The left join means cdcode or cdname can come back null when no qddw_fp
                        // record exists, which is why the matching below checks both for null.
                        ckbgd_fpById_Collument = Fl3YFqmwFr.QueryData<ckbgd_fp>("", string.Format("select cf.id, qd.cdcode,qd.cdname,cf.bgd_no,cf.spxh from ckbgd_fp cf left join qddw_fp qd on cf.ksdwid=qd.id where cf.id in ({0})", ckbgdIds.ToString())).ToList();
                    }
                    catch (Exception e)
                    {
                        // If this query fails, ckbgd_fpById_Collument stays null, and each row
                        // then falls back to offering the full customer list.
                        slxtsl.ExceptionHandling(e, "出错语句：");
                    }

                    foreach (var model in khmc_strList)
                    {
                        // 如果列表已包含,跳过
                        if (InfoCollections.Count(a => a.ckbgd_ID == model.ckbgd_ID) > 0) continue;

                        DataCheckShowDataModel _thisModel = new DataCheckShowDataModel();
                        _thisModel.ckbgd_ID = model.ckbgd_ID;
                        _thisModel.bgd_no = model.bgd_no;
                        _thisModel.spxh = model.spxh;
                        _thisModel.ERRTYPE = InfoErrorStatus.客户尚未匹配.ToString();
                        _thisModel.cmcode = model.cmcode;
                        _thisModel.cmname = model.cmname;
                        // Targeted matching needs both the looked-up records and at least one
                        // customer; otherwise the candidate list stays empty and the fallback
                        // below applies.
                        if (ckbgd_fpById_Collument != null && ckbgd_fpById_Collument.Count > 0 && fkdws.Count > 0)
                        {
                            var ckbgd_EachAWait = ckbgd_fpById_Collument.Where(r => r.id == Convert.ToInt32(model.ckbgd_ID));
                            if (ckbgd_EachAWait.Any())
                            {
                                foreach (ckbgd_fp item in ckbgd_EachAWait)
                                {
                                    // Containment is checked both ways, so a customer named "ABC"
                                    // matches a cdname of "ABC Trading", and so does the reverse.
                                    // Candidates from each record with this id are appended in
                                    // turn.
                                    var hope_fkdws = from r in fkdws
                                                     where item.cdname != null && (r.cmname.Contains(item.cdname)
                                                     || item.cdname.Contains(r.cmname))
                                                     select r;
                                    if (hope_fkdws.Any())
                                    {
                                        foreach (var hope_fkdw in hope_fkdws)
                                        {
                                            _thisModel.FkdwListSource.Add(hope_fkdw);
                                        }
                                    }
                                    else
                                    {
                                        // The code comparison is tried only when no name matched,
                                        // using the same two-way containment on cmcode and cdcode.
                                        var hope_fkdws_v2 = from r in fkdws
                                                            where item.cdcode != null && (r.cmcode.Contains(item.cdcode)
                                                            || item.cdcode.Contains(r.cmcode))
                                                            select r;
                                        if (hope_fkdws_v2.Any())
                                        {
                                            foreach (var hope_fkdw_v2 in hope_fkdws_v2)
                                            {
                                                _thisModel.FkdwListSource.Add(hope_fkdw_v2);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // 如果列表内只有一个客户名称，则默认选中
                        if (_thisModel.FkdwListSource.Count > 0)
                        {
                            if (_thisModel.FkdwListSource.Count == 1)
                            {
                                _thisModel.SelectedFkdw = _thisModel.FkdwListSource.First<fkdw_fp>();
                            }
                        }
                        else
                        {// 防止查询客户匹配时未找到业务编号，而造成的选择框后面的选择框为空
                            // The full customer list is offered whenever no targeted candidate was
                            // found.
                            _thisModel.FkdwListSource = new ObservableCollection<fkdw_fp>(fkdws);
                        }
                        if (fkdws.Count > 0)
                        {
                            // FkdwListSourceALL always holds every enabled customer, whether or
                            // not FkdwListSource was narrowed to matches.
                            _thisModel.FkdwListSourceALL = new ObservableCollection<fkdw_fp>(fkdws);
                        }

                        // When the archive has exactly one customer, it is selected even if
                        // matching found nothing, because the fallback list then holds only that
                        // customer.
                        if (fkdws != null && fkdws.Count() == 1 && _thisModel.SelectedFkdw == null)
                        {
                            _thisModel.SelectedFkdw = _thisModel.FkdwListSource.First<fkdw_fp>();
                        }

                        // The add runs later on newDispatcher, so the collection count may not
                        // include this row yet; rowQueued records it so the check below still sees
                        // it.
                        newDispatcher.BeginInvoke(new Action(() =>
                        {
                            _infoCollections.Add(_thisModel);
                        }));
                        rowQueued = true;

                        // Ids recorded here are flagged '否' by DataCf; every other id is flagged
                        // '是'.
                        if (!bFiYsLv1o7.Contains(model.ckbgd_ID))
                        {
                            bFiYsLv1o7.Add(model.ckbgd_ID);
                        }
                    }
                }

                // Any row queued in this run or left in the collection, including rows from an
                // earlier run, opens the customer flyout and marks the step as an error.
                if (rowQueued || _infoCollections.Count() > 0)
                {
                    IsOpen_FlyKh = true;

                    CheckBgdStatus = CheckBgdStatus.Error;
                }
                else
                {
                    CheckBgdStatus = CheckBgdStatus.Succeed;
                }
            }
            catch (Exception e)
            {
                slxtsl.ExceptionHandling(e, "出错语句：");
            }
        }
        #endregion

        #region 拆分前准备

        public void DataCf()
        {
            try
            {
                IsOpen_FlyXf = false;
                CheckBgdItem = CheckBgdItem.数据拆分;
                CheckBgdStatus = CheckBgdStatus.Proceed;
                ShowCheckText = "正在拆分 数据行...";

                Foundation.ToolButtonEnable(KyPYa0hskT);

                List<string> ckmxbWillUpdateSQLs = new List<string>();

                #region 更新 检测指引表 是否已生成审核结果

                #region 已插入检测明细表
                StringBuilder sbrNot = new StringBuilder();
                // Each recorded id is appended with a leading comma. Ids 5 and 7 give ",5,7", and
                // removing the first character leaves "5,7" for the IN list.
                bFiYsLv1o7.ForEach(r =>
                {
                    sbrNot.Append("," + r);
                });

                if (sbrNot.Length > 0)
                {
                    string updateSQL = string.Format("update ckbgd_fp set sfscjycjg='否' where id in ({0})", sbrNot.Remove(0, 1).ToString());
                    ckmxbWillUpdateSQLs.Add(updateSQL);
                }
                #endregion

                #region 未插入检测明细表
                StringBuilder sbrYes = new StringBuilder();
                // Except yields each id from the checked rows that CheckKhname did not record,
                // with duplicates dropped.
                var ckbgdNotHasInserted = wP9Y5fqPmE.Select(r => r.ckbgd_ID).Except(bFiYsLv1o7);
                if (ckbgdNotHasInserted != null)
                {
                    ckbgdNotHasInserted.ToList().ForEach(r =>
                    {
                        sbrYes.Append("," + r);
                    });
                }
                if (sbrYes.Length > 0)
                {
                    string updateSQL = string.Format("update ckbgd_fp set sfscjycjg='是' where id in ({0})", sbrYes.Remove(0, 1).ToString());
                    ckmxbWillUpdateSQLs.Add(updateSQL);
                }
                #endregion

                if (ckmxbWillUpdateSQLs.Count > 0)
                {
                    // Both updates are passed to ExcuteSql together, in the order they were added.
                    Fl3YFqmwFr.ExcuteSql(ckmxbWillUpdateSQLs);
                }
                #endregion

                #region 根据条件获取是或者否

                slxtsl.SetSuiser(Fl3YFqmwFr, DkfpExportViewModel.instance.ZdkpSysinf.First().Gsdm);
                // The configured maximum is divided by 10000 before it is compared with the summed
                // lxje values, so a setting of 1000000 gives a limit of 100.
                decimal maxAmount = DkfpExportViewModel.instance.ZdkpSysinf.First().Per_ticket_amount_max / 10000;
                bool ifQK = DkfpExportViewModel.instance.ZdkpSysinf.First().Alc_dk_dsfs;
                // The amount check runs only when Alc_dk_dsfs is set and the limit is positive;
                // otherwise the step succeeds without reading any rows.
                if (ifQK && maxAmount > 0)
                {
                    // The WHERE conditions on info columns drop detail rows with no matching
                    // bb_jsxx record, so only rows with zt='1' and mxzt='2' that have such a
                    // record are read, ordered by fpdm, fphm and xh.
                    using (DataSet ds = Fl3YFqmwFr.QueryData(Foundation.GlobalVariable.DATABASEBASENAME, @"select a.bgd_no,a.ckbgd_mx_id as bgd_mx_id,a.mxzt,a.lxje,a.xh,
                                    a.cmcode,a.spmc,a.spbm,a.spsm,a.jldw,a.gg,a.cdcode,a.cdname,a.fphm,a.fpdm,a.cash,a.djlx from dbo.tsfpdk_mxjlb a 
                                    left join bb_v2..bb_jsxx info on a.cash=info.cash 
                                    where info.start_date<=a.cash and a.zt='1' and a.mxzt='2' and info.chc_flag!='N' order by a.fpdm,a.fphm,a.xh"))
                    {
                        bool hasXf = false;
                        // Rows whose fpdm text is exactly two characters long are left out of the
                        // totals.
                        var rows = ds.Tables[0].AsEnumerable().Where(r => r["fpdm"].ToString().Length != 2);
                        // Rows are totalled per fpdm and bgd_no pair. With a limit of 100, a group
                        // holding 60 and 50 sums to 110 and triggers the split.
                        var group = rows.GroupBy(r => new { fpdm = r["fpdm"].ToString(), bgd_no = r["bgd_no"].ToString() }).Select(g => new
                        {
                            sum_rmb_amt = g.Sum(r => Convert.ToDecimal(r["lxje"])),
                        });
                        // One group over the limit is enough, so the scan stops at the first one.
                        foreach (var item in group)
                        {
                            if (item.sum_rmb_amt > maxAmount)
                            {
                                hasXf = true;
                                break;
                            }
                        }

                        if (hasXf)
                        {
                            StringBuilder builder = new StringBuilder("the limit amount is ");
                            Xe_Cf(ds, maxAmount, builder);
                            // Xe_Cf gets the dataset, the limit and the builder, and the flyout
                            // opens only if the builder's text differs from its starting prefix
                            // afterwards.
                            if (builder.ToString() != "the limit amount is ")
                            {
                                newDispatcher.BeginInvoke(new Action(() =>
                                {
                                    // The status and flyout are also set through newDispatcher,
                                    // which runs after this method has set IsOpen_FlyXf directly.
                                    CheckBgdStatus = CheckBgdStatus.Succeed;
                                    IsOpen_FlyXf = true;
                                }));
                                IsOpen_FlyXf = true;
                            }
                        }
                        else
                        {
                            CheckBgdStatus = CheckBgdStatus.Succeed;
                        }
                    }
                }
                else
                {
                    CheckBgdStatus = CheckBgdStatus.Succeed;
                }
                #endregion

            }
            catch (Exception e)
            {
                // Any exception marks the split step as an error before it is handed to the shared
                // handler.
                CheckBgdStatus = CheckBgdStatus.Error;
                slxtsl.ExceptionHandling(e, "出错语句：");
            }
        }

        #endregion
    }
}
