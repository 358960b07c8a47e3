/*
 * Copies one export customs declaration record into the bindable cargo model for display. The view
 * model holds the source record in Custom and the target in CargoModel, and ConvertCargoModel
 * writes the first into the second field by field. Numeric fields become invariant-culture
 * strings, with zero shown as an empty string. A minimum date becomes empty, and three unit fields
 * prefer a name over a code. CargoModel must be assigned before ConvertCargoModel runs.
 */
using ElraDor.Helper;
using ElraDor.Model;
using System;
using ETRIMP_BusinessLogic;
using Entities.CustomsDeclaration;
using System.Globalization;

namespace ElraDor.ViewModel
{
    /// <summary>
    /// 出口报关单-货物
    /// </summary>
    public class CustomsDeclarationOnCargoViewModel:ObservableObject
    {

        /// <summary>
        /// Has no initializer, so it stays null until the setter is used.
        /// </summary>
        private CustomsDeclarationOnCargoModel _CargoModel;

        public CustomsDeclarationOnCargoModel CargoModel
        {
            get { return _CargoModel; }
            // Notification fires only when the whole model object is replaced; the per-property
            // writes in ConvertCargoModel do not go through this setter.
            set { _CargoModel = value; RaisePropertyChanged("CargoModel"); }
        }

        private CustomsDeclarationForExport _Custom;
        public CustomsDeclarationForExport Custom
        {
            get { return _Custom; }
            // Raises no change notification, so bindings on Custom are not refreshed when it is
            // replaced.
            set { _Custom = value; }
        }

        public void ConvertCargoModel(CustomsDeclarationForExport cus)
        {
            // Stored before any field is copied, so Custom already holds cus even if the next line
            // throws because CargoModel is null.
            Custom = cus;
            CargoModel.Bgdh = cus.bgd_no;
            CargoModel.Tybm = cus.ty_no;
            CargoModel.Ckka = cus.kaname;
            CargoModel.Hth = cus.ht_no;
            // DateTime.MinValue, the default DateTime, counts as no date; any other date is
            // formatted as four-digit year, month and day joined by hyphens.
            CargoModel.Ckrq = cus.lj_date == DateTime.MinValue ? "" : cus.lj_date.ToString("yyyy-MM-dd");
            CargoModel.Jhfs = cus.jh_name;
            CargoModel.Zmxz = cus.zmxz;
            CargoModel.Mdd = cus.mdd;
            // Zero counts as unset and shows empty, so a real zero price cannot be told apart from
            // a missing one. The invariant culture keeps '.' as the decimal separator, so 12.5
            // becomes "12.5" under any user locale.
            CargoModel.Dj = cus.yb_price == 0 ? "" : cus.yb_price.ToString(CultureInfo.InvariantCulture);
            CargoModel.Spmc = cus.cmname;
            // A null or empty name falls back to the code, so an empty name with code X gives X.
            CargoModel.Fddw = (string.IsNullOrEmpty(cus.fd_unitname) ? cus.fd_unit : cus.fd_unitname);
            CargoModel.Dedy = (string.IsNullOrEmpty(cus.fd2_unitname) ? cus.fd2_unit : cus.fd2_unitname);
            CargoModel.Cjdw = (string.IsNullOrEmpty(cus.cj_unitname) ? cus.cj_unit : cus.cj_unitname);
            CargoModel.Cjfs = cus.cj_type;
            CargoModel.Ydh = cus.yd_no;
            CargoModel.Yb_amt = cus.yb_amt == 0 ? "" : cus.yb_amt.ToString(CultureInfo.InvariantCulture);
            CargoModel.Yf_hl = cus.yf_hl == 0 ? "" : cus.yf_hl.ToString(CultureInfo.InvariantCulture);
            CargoModel.Yf_type = cus.yf_type;
            CargoModel.Bf_bz = cus.bf_bz;
            CargoModel.Bf = cus.bf == 0 ? "" : cus.bf.ToString(CultureInfo.InvariantCulture);
            CargoModel.Zf_bz = cus.zf_bz;
            CargoModel.Zf = cus.zf == 0 ? "" : cus.zf.ToString(CultureInfo.InvariantCulture);
            CargoModel.Tdcode = cus.tdcode;
            CargoModel.Dbfcode = cus.dbfcode;
            CargoModel.Note = cus.note;
            CargoModel.Flag = cus.flag;
            CargoModel.Xh = cus.spxh;
            CargoModel.Kadm = cus.kacode;
            CargoModel.Hgdjc = cus.hgdjc_no;
            CargoModel.Hxdh = cus.hxd_no;
            CargoModel.Jnhyd = cus.jnhyd;
            CargoModel.Xkzh = cus.xkz_no;
            CargoModel.Ydg = cus.ydgname;
            CargoModel.Zmfs = cus.zm_type;
            CargoModel.Spdm = cus.cmcode;
            CargoModel.Xzspdm = cus.hgcmcode;
            CargoModel.Xzspmc = cus.hgcmname;
            // Quantities follow the same zero-to-empty rule, so a true zero quantity displays
            // blank.
            CargoModel.Fddwsl = cus.fd_qnt == 0 ? "" : cus.fd_qnt.ToString(CultureInfo.InvariantCulture);
            CargoModel.Dedwsl = cus.fd2_qnt == 0 ? "" : cus.fd2_qnt.ToString(CultureInfo.InvariantCulture);
            CargoModel.Cjsl = cus.cj_qnt == 0 ? "" : cus.cj_qnt.ToString(CultureInfo.InvariantCulture);
            CargoModel.Cjbz = cus.yb_bz;
            CargoModel.Usd_amt = cus.usd_amt == 0 ? "" : cus.usd_amt.ToString(CultureInfo.InvariantCulture);
            CargoModel.Usd_hl = cus.usd_hl == 0 ? "" : cus.usd_hl.ToString(CultureInfo.InvariantCulture);
            CargoModel.Yf_bz = cus.yf_bz;
            CargoModel.Yf = cus.yf == 0 ? "" : cus.yf.ToString(CultureInfo.InvariantCulture);
            CargoModel.Yf_qnt = cus.yf_qnt == 0 ? "" : cus.yf_qnt.ToString(CultureInfo.InvariantCulture);
            CargoModel.Bf_hl = cus.bf_hl == 0 ? "" : cus.bf_hl.ToString(CultureInfo.InvariantCulture);
            CargoModel.Bf_type = cus.bf_type;
            CargoModel.Zf_hl = cus.zf_hl == 0 ? "" : cus.zf_hl.ToString(CultureInfo.InvariantCulture);
            CargoModel.Zf_type = cus.zf_type;
            CargoModel.Tdname = cus.tdname;
            CargoModel.Dbfname = cus.dbfname;
            // Text fields like this one are copied as they are, so a null value passes through
            // unchanged.
            CargoModel.Traf_name = cus.traf_name;
        }
    }
}
