/*
 * Builds grid row models from invoice line records. Each method groups the records, wraps each
 * line in a model, copies the header fields from the group's first record, and publishes the
 * result through DkfpWTableData, DkfpWUnTableData or CollectionsDkfp. DkfpwGridData and both
 * UpdataFpzz overloads group _guidanceInvoiceCkbgd by bgd_no and nx_no; they differ in where the
 * exporter and bank text come from and in which groups they keep. DkfpzzGridData queries its own
 * records by _zBegin_date and _zEnd_date, groups them by bgd_no and fp_no, and also reloads
 * _guidanceInvoiceCkbgd, which the other three methods read. The methods share _dkfpCollection,
 * _dkfpCollectionUnSelected and the tempCollection field, so clearing in one method can empty rows
 * that another method published.
 */
using ElraDor.Helper;
using LannoRel.Model;
using Entities.InvoiceEntities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using ETRIMP_Common;
using System.Windows;
using ETRIMP_ControlLibrary;
using System.Linq;
using System.Windows.Input;
using ETRIMP_ControlLibrary.UserControls;
using ETRIMP_BusinessLogic;

namespace LannoRel.ViewModel
{
    public partial class DkfpDisplayDataViewModel : ObservableObject
    {
        /// <summary>
        /// Splits the groups between DkfpWTableData and DkfpWUnTableData by whether the first
        /// record's fplxdm is listed in _zzfpFplxdm.
        /// </summary>
        private void DkfpwGridData()
        {
            // Only row 0 of this table is read below, so an empty table makes Rows[0] throw on the
            // first group.
            DataTable dtSysinf = _guidanceInvoiceDataAccess.QueryZdkpsysinf();

            // Old rows are dropped only once a table has been published; on the first call the
            // collections are filled as they stand.
            if (DkfpWTableData != null)
            {
                _dkfpCollection.Clear();
                _dkfpCollectionUnSelected.Clear();
            }

            // Each distinct bgd_no and nx_no pair becomes one grid row; for example, bgd_no "A1"
            // and nx_no "3" give the key "A1_3", which is shown as BgdNoShow.
            foreach (var g in _guidanceInvoiceCkbgd.GroupBy((c => c.bgd_no + "_" + c.nx_no)))
            {
                LannoRel.Model.GuidanceInvoiceCkbgdFpModel tempModel =
                    new LannoRel.Model.GuidanceInvoiceCkbgdFpModel();
                tempModel.Selected = false;
                List<CkbgdFpModel> tempCkbgdFpcollection = new List<CkbgdFpModel>();
                foreach (ckbgd_fp item in g)
                {
                    tempCkbgdFpcollection.Add(new CkbgdFpModel(item));
                }

                // Takes the first customer whose cpname and nsrdj_no both match the group's first
                // record; with no match, khInfo keeps its default.
                foreach (var item in _khInfoColleciton.Where(b => b.cpname == g.First().khname && b.nsrdj_no == g.First().nsrdj_no))
                {
                    tempModel.khInfo = item;
                    break;
                }

                tempModel.GuidanceInvoiceList = tempCkbgdFpcollection;
                tempModel.BgdNoShow = g.Key;
                // Joins three lines from the system info row: shname, shaddress and bank_bz.
                tempModel.ExporterNameAddress = dtSysinf.Rows[0]["shname"].ToString()
                    + System.Environment.NewLine
                    + dtSysinf.Rows[0]["shaddress"].ToString()
                    + System.Environment.NewLine
                    + dtSysinf.Rows[0]["bank_bz"].ToString();

                tempModel.ToNameAddress = g.First().khname
                    + System.Environment.NewLine
                    + g.First().address;
                tempModel.BankBranch = dtSysinf.Rows[0]["bank_code"].ToString()
                    + System.Environment.NewLine
                + g.First().remark;

                tempModel.TrafName = g.First().traf_name;
                tempModel.Xyz_no = g.First().xyz_no;
                tempModel.Ycd = g.First().ycd;
                tempModel.Dycs = g.First().dycs;
                // A year of 1900 or earlier counts as no date. A null converts to
                // DateTime.MinValue (year 1) and shows blank, while 1901-03-05 shows as a short
                // date in the current culture.
                System.DateTime kprq = Convert.ToDateTime(g.First().kprq);
                if (kprq.Year <= 1900)
                {
                    tempModel.KprqText = string.Empty;
                }
                else
                {
                    tempModel.KprqText = Convert.ToDateTime(g.First().kprq).ToShortDateString();
                }
                tempModel.Mdd = g.First().mdd;
                tempModel.Jnhydname = g.First().jnhydname;
                tempModel.Invoice = g.First().fp_no;
                // Groups whose type code is not in _zzfpFplxdm go to the second list with Selected
                // kept false; all other groups go to the main list.
                if (!_zzfpFplxdm.Contains(g.First().fplxdm))
                {
                    tempModel.Selected = false;
                    _dkfpCollectionUnSelected.Add(tempModel);
                }
                else
                {
                    _dkfpCollection.Add(tempModel);
                }
            }

            DkfpWTableData = _dkfpCollection;
            DkfpWUnTableData = _dkfpCollectionUnSelected;
        }

        /// <summary>
        /// Reads records for the _zBegin_date to _zEnd_date range and appends one model per bgd_no
        /// and fp_no pair to CollectionsDkfp. CollectionsDkfp is not cleared here, so each call
        /// adds its rows after any already there.
        /// </summary>
        private void DkfpzzGridData()
        {
            tempResultCkbgdFpzzCollection = _guidanceInvoiceDataAccess.QueryCkbgdFpzz(_zBegin_date, _zEnd_date);
            tempCollection.Clear();
            // Refreshes the shared _guidanceInvoiceCkbgd for the same range with type "2", so
            // DkfpwGridData and UpdataFpzz group records from this range.
            _guidanceInvoiceCkbgd = _guidanceInvoiceDataAccess.QueryGuidanceInvoiceCkbgd("", _zBegin_date, _zEnd_date, "2");
            DataTable dtSysinf = _guidanceInvoiceDataAccess.QueryZdkpsysinf();
            // Needs at least one system info row. drSys supplies shname, bank_bz and bank_code,
            // while ZdkpSysinf.First() supplies ywcpname, address and bank.
            DataRow drSys = dtSysinf.Rows[0];
            // The anonymous key compares bgd_no and fp_no by value, so records that share both
            // values form one row.
            var p = tempResultCkbgdFpzzCollection.GroupBy(x => new { x.bgd_no, x.fp_no });
            foreach (var t in p)
            {
                GuindanceInvoiceCkbgdFpZzModel _tempGidtempGuindanceInvoiceCkbgdFpZzModel = new GuindanceInvoiceCkbgdFpZzModel();
                _tempGidtempGuindanceInvoiceCkbgdFpZzModel.Selected = false;
                // This local list shadows the tempCollection field cleared above, so each group
                // gets its own list.
                List<CkbgdFpzzModel> tempCollection = new List<CkbgdFpzzModel>();
                foreach (ckbgd_fpzz i in t)
                {
                    tempCollection.Add(new CkbgdFpzzModel(i));
                }

                ckbgd_fpzz fp = t.First();
                _tempGidtempGuindanceInvoiceCkbgdFpZzModel.GuidanceZzInvoiceList = tempCollection;
                _tempGidtempGuindanceInvoiceCkbgdFpZzModel.CjfsText = string.Format("成交方式:{0}/目的地：{1}", t.First().cj_type, fp.mdd);
                // Label line built from the first record's yb_bz and the group's summed amt; with
                // amts 100.5 and 200 and yb_bz "USD", it reads "USD 合计金额: 300.5".
                _tempGidtempGuindanceInvoiceCkbgdFpZzModel.TotalAmt = string.Format("{0} 合计金额: {1}", t.First().yb_bz, t.Sum<ckbgd_fpzz>(i => i.amt));
                _tempGidtempGuindanceInvoiceCkbgdFpZzModel.BgdNoShow = t.Key.bgd_no;
                _tempGidtempGuindanceInvoiceCkbgdFpZzModel.ExporterNameAddress = ZdkpSysinf.First().ywcpname + System.Environment.NewLine + drSys["shname"].ToString()
                    + System.Environment.NewLine + ZdkpSysinf.First().address
                    + System.Environment.NewLine + drSys["bank_bz"].ToString();

                _tempGidtempGuindanceInvoiceCkbgdFpZzModel.ToNameAddress = fp.khname + System.Environment.NewLine + fp.address;
                _tempGidtempGuindanceInvoiceCkbgdFpZzModel.BankBranch = drSys["bank_code"].ToString() + System.Environment.NewLine + ZdkpSysinf.First().bank;
                _tempGidtempGuindanceInvoiceCkbgdFpZzModel.TrafName = fp.traf_name;
                _tempGidtempGuindanceInvoiceCkbgdFpZzModel.Xyz_no = fp.xyz_no;
                _tempGidtempGuindanceInvoiceCkbgdFpZzModel.Ycd = fp.ycd;
                _tempGidtempGuindanceInvoiceCkbgdFpZzModel.Dycs = t.First().dycs;

                // Same 1900 cutoff as in DkfpwGridData, applied to the group's first record.
                System.DateTime kprq = Convert.ToDateTime(fp.kprq);
                if (kprq.Year <= 1900)
                {
                    _tempGidtempGuindanceInvoiceCkbgdFpZzModel.KprqText = string.Empty;
                }
                else
                {
                    _tempGidtempGuindanceInvoiceCkbgdFpZzModel.KprqText = Convert.ToDateTime(fp.kprq).ToShortDateString();
                }

                _tempGidtempGuindanceInvoiceCkbgdFpZzModel.HtNo = fp.ht_no;
                _tempGidtempGuindanceInvoiceCkbgdFpZzModel.Mdd = fp.mdd;
                _tempGidtempGuindanceInvoiceCkbgdFpZzModel.Jnhydname = fp.jnhydname;
                _tempGidtempGuindanceInvoiceCkbgdFpZzModel.Invoice = fp.fp_no;
                // Runs the add synchronously on the application's UI thread, so CollectionsDkfp
                // changes on that thread even when this method runs on another one.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { CollectionsDkfp.Add(_tempGidtempGuindanceInvoiceCkbgdFpZzModel); }));

            }
        }

        /// <summary>
        /// Rebuilds the main grid with the caller's exporter and customer text on every row instead
        /// of system info, and with BankBranch holding only the group's remark. Groups whose first
        /// record has fplxdm "41601" are left out.
        /// </summary>
        private void UpdataFpzz(string supplier, string customerName)
        {
            ObservableCollection<GuidanceInvoiceCkbgdFpModel> tempCollection = new ObservableCollection<GuidanceInvoiceCkbgdFpModel>();
            // With no records or no customers, no group is built and DkfpWTableData ends up as an
            // empty collection.
            if (_guidanceInvoiceCkbgd.Count > 0 && _khInfoColleciton.Count > 0)
            {
                foreach (var g in _guidanceInvoiceCkbgd.GroupBy((c => c.bgd_no + "_" + c.nx_no)))
                {
                    GuidanceInvoiceCkbgdFpModel tempModel =
                        new GuidanceInvoiceCkbgdFpModel();
                    List<CkbgdFpModel> tempCkbgdFpcollection = new List<CkbgdFpModel>();
                    foreach (ckbgd_fp item in g)
                    {
                        tempCkbgdFpcollection.Add(new CkbgdFpModel(item));
                    }

                    // Same first-match customer lookup as in DkfpwGridData.
                    foreach (var item in _khInfoColleciton.Where(b => b.cpname ==
                        g.First().khname && b.nsrdj_no == g.First().nsrdj_no))
                    {
                        tempModel.khInfo = item;
                        break;
                    }

                    tempModel.GuidanceInvoiceList = tempCkbgdFpcollection;
                    tempModel.BgdNoShow = g.Key;
                    tempModel.ExporterNameAddress = supplier;
                    tempModel.ToNameAddress = customerName;
                    tempModel.BankBranch = g.First().remark;
                    tempModel.TrafName = g.First().traf_name;
                    tempModel.Xyz_no = g.First().xyz_no;
                    tempModel.Ycd = g.First().ycd;
                    tempModel.Dycs = g.First().dycs;
                    if (Convert.ToDateTime(g.First().kprq).Year <= 1900)
                    {
                        tempModel.KprqText = string.Empty;
                    }
                    else
                    {
                        tempModel.KprqText = Convert.ToDateTime(g.First().kprq).ToShortDateString();
                    }

                    tempModel.Mdd = g.First().mdd;
                    tempModel.Jnhydname = g.First().jnhydname;
                    if (g.First().fplxdm != "41601")
                    {
                        tempCollection.Add(tempModel);
                    }

                    tempModel.Invoice = g.First().fp_no;
                }
            }

            // The shared lists are emptied, but DkfpWTableData is then pointed at the new local
            // collection, and DkfpWUnTableData is left unchanged.
            if (DkfpWTableData != null)
            {
                _dkfpCollection.Clear();
                _dkfpCollectionUnSelected.Clear();
            }

            DkfpWTableData = tempCollection;
        }

        /// <summary>
        /// Rebuilds the main grid from _guidanceInvoiceCkbgd, taking exporter and bank text from
        /// _zdkpSysinf. Only groups whose first record has end_status "T" and end_type "O" are
        /// kept.
        /// </summary>
        private void UpdataFpzz()
        {
            // DkfpzzGridData also clears this field at its start, which empties this published
            // list for as long as DkfpWTableData still refers to it.
            tempCollection.Clear();
            foreach (var g in _guidanceInvoiceCkbgd.GroupBy((c => c.bgd_no + "_" + c.nx_no)))
            {
                GuidanceInvoiceCkbgdFpModel tempModel = new GuidanceInvoiceCkbgdFpModel();
                List<CkbgdFpModel> tempCkbgdFpcollection = new List<CkbgdFpModel>();
                foreach (ckbgd_fp item in g)
                {
                    tempCkbgdFpcollection.Add(new CkbgdFpModel(item));
                }

                foreach (var item in _khInfoColleciton.Where(b => b.cpname ==
                    g.First().khname && b.nsrdj_no == g.First().nsrdj_no))
                {
                    tempModel.khInfo = item;
                    break;
                }

                tempModel.GuidanceInvoiceList = tempCkbgdFpcollection;
                tempModel.BgdNoShow = g.Key;
                // Four lines from the first system info entry: ywcpname, shname, shaddress and
                // bank. First() throws if _zdkpSysinf is empty.
                tempModel.ExporterNameAddress = _zdkpSysinf.First().ywcpname + System.Environment.NewLine + _zdkpSysinf.First()
                    .shname + System.Environment.NewLine + _zdkpSysinf.First().shaddress + System.Environment.NewLine + _zdkpSysinf.First().bank;
                tempModel.ToNameAddress = g.First().khname + System.Environment.NewLine + g.First().address;
                // Uses acc_no where DkfpwGridData uses bank_code, followed by the group's remark.
                tempModel.BankBranch = _zdkpSysinf.First().acc_no + System.Environment.NewLine + g.First().remark;
                tempModel.TrafName = g.First().traf_name;
                tempModel.Xyz_no = g.First().xyz_no;
                tempModel.Ycd = g.First().ycd;
                tempModel.Dycs = g.First().dycs;
                if (Convert.ToDateTime(g.First().kprq).Year <= 1900)
                {
                    tempModel.KprqText = string.Empty;
                }
                else
                {
                    tempModel.KprqText = Convert.ToDateTime(g.First().kprq).ToShortDateString();
                }

                tempModel.Mdd = g.First().mdd;
                tempModel.Jnhydname = g.First().jnhydname;
                if ((g.First().end_status == "T") && (g.First().end_type == "O"))
                {
                    tempCollection.Add(tempModel);
                }

                tempModel.Invoice = g.First().fp_no;
            }

            // As in the other overload, the shared lists are emptied while DkfpWTableData is
            // pointed at the tempCollection field.
            if (DkfpWTableData != null)
            {
                _dkfpCollection.Clear();
                _dkfpCollectionUnSelected.Clear();
            }

            DkfpWTableData = tempCollection;
        }
    }
}
