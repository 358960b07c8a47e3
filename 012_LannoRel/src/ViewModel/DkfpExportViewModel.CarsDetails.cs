/*
 * Builds one display item for a group of ckbgd_fpzz rows and adds it to CollectionsDkfp. Each row
 * is wrapped in a CkbgdFpzzModel for the detail list. Header fields come from the first row, the
 * drSys row and the first ZdkpSysinf entry, while the total sums all rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.Helper;
using System.Data;
using Entities.InvoiceEntities;
using LannoRel.Model;
using Entities;
using System.Windows;

namespace LannoRel.ViewModel
{
    public partial class DkfpExportViewModel : ObservableObject
    {
        /// <summary>
        /// 按报关单分组生成显示项
        /// </summary>
        /// <param name="drSys"></param>
        /// <param name="_guidanceInvoiceCkbgd"></param>
        private void ShowCarsDetails(DataRow drSys, IGrouping<string, ckbgd_fpzz> _guidanceInvoiceCkbgd)
        {
            GuindanceInvoiceCkbgdFpZzModel _InvoicekbgdMode = new GuindanceInvoiceCkbgdFpZzModel();
            _InvoicekbgdMode.Selected = false;
            List<CkbgdFpzzModel> _ckbgdModel = new List<CkbgdFpzzModel>();

            foreach (ckbgd_fpzz _dr in _guidanceInvoiceCkbgd)
            {
                CkbgdFpzzModel tempModel = new CkbgdFpzzModel(_dr);
                _ckbgdModel.Add(tempModel);
            }
            // Only the first row supplies header values, so differing values in later rows are not
            // shown. An empty group would make First throw InvalidOperationException.
            ckbgd_fpzz _ckbgdFpModel = _guidanceInvoiceCkbgd.First();
            _InvoicekbgdMode.GuidanceZzInvoiceList = _ckbgdModel;
            _InvoicekbgdMode.CjfsText = string.Format("成交方式:({0}) 目的地:({1})", _guidanceInvoiceCkbgd.First().cj_type, _guidanceInvoiceCkbgd.First().mdd);
            // 总额
            _InvoicekbgdMode.TotalAmt = string.Format("原币种:{0} 金额: {1}", _guidanceInvoiceCkbgd.First().yb_bz, _guidanceInvoiceCkbgd.Sum(i => i.amt));
            //报关单号
            _InvoicekbgdMode.BgdNoShow = _guidanceInvoiceCkbgd.First().bgd_no;
            //出口单位
            _InvoicekbgdMode.ExporterNameAddress = ZdkpSysinf.First().ywcpname + "\t" + drSys["nsrdj_no"].ToString() + "  " + ZdkpSysinf.First().address + "\t" + drSys["sfax"].ToString();
            //买受单位
            _InvoicekbgdMode.ToNameAddress = _ckbgdFpModel.khname + "  " + _ckbgdFpModel.address;
            //开户银行账号
            _InvoicekbgdMode.BankBranch = drSys["zh"].ToString() + "  " + ZdkpSysinf.First().bank;
            _InvoicekbgdMode.TrafName = _ckbgdFpModel.traf_name;
            _InvoicekbgdMode.Xyz_no = _ckbgdFpModel.xyz_no;
            _InvoicekbgdMode.Ycd = _ckbgdFpModel.ycd;

            // A date whose year is 1900 or earlier gives empty text. Later dates are shown in the
            // current culture's short date format.
            if (Convert.ToDateTime(_ckbgdFpModel.kprq).Year>1900)
            {
                _InvoicekbgdMode.KprqText = Convert.ToDateTime(_ckbgdFpModel.kprq).ToShortDateString();
            }
            else
            {
                _InvoicekbgdMode.KprqText = string.Empty;
            }
            _InvoicekbgdMode.HtNo = _ckbgdFpModel.ht_no;
            _InvoicekbgdMode.Mdd = _ckbgdFpModel.mdd;
            _InvoicekbgdMode.Jnhydname = _ckbgdFpModel.jnhydname;
            //Invoice list
            _InvoicekbgdMode.Invoice = _ckbgdFpModel.fp_no;
            // Invoke blocks until the add has run on the UI thread, so worker threads may call
            // this method and items keep call order.
            Application.Current.Dispatcher.Invoke(new Action(delegate
            {
                CollectionsDkfp.Add(_InvoicekbgdMode);
            }));
        }
    }
}
