/*
 * Keeps a set of independent true/false flags, each in a private field exposed through a public
 * property. Each setter stores the new value and then calls RaisePropertyChanged, inherited from
 * ObservableObject, passing that property's own name as a string. No member reads, derives from or
 * updates another, so callers can set the flags in any order and each assignment makes one
 * RaisePropertyChanged call for that name only. Two members, dw_ins_time and cktmsbarq, are
 * Nullable<bool> and so have a third, unset state; every other member is a plain bool. Nothing is
 * computed, validated or reset in bulk.
 */
using ElraDor.Helper;
using System;
using System.Runtime;
using System.Runtime.CompilerServices;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// The class has no constructor or field initializers, so a new instance starts with every
    /// plain flag false and both nullable flags null. A caller that needs a different starting
    /// state must set each property one at a time, which raises a notification for each one.
    /// </summary>
    public class ghs_cpxxIsErrorEntity : ObservableObject
    {


        /// <summary>
        /// Each backing field is read only by its own getter and written only by its own setter.
        /// Writing one of these fields from elsewhere in the class would change the value without
        /// calling RaisePropertyChanged, so listeners would keep showing the old value.
        /// </summary>
        private bool _ghs_cpxx_id;

        private bool _ghs_id;

        private bool _zzjg_id;

        private bool _qy_id;

        private bool _cmcode;

        private bool _cmname;

        private bool _fx_flag;

        private bool _gzjb;

        private bool _st_date;

        private bool _end_date;

        private bool _djyy;

        private bool _ggxh;

        private bool _sqr;


        private bool _sq_date;

        private bool _cjr;

        private bool _cj_date;

        private bool _spr;

        private bool _sp_date;

        private bool _spyj;

        private bool _sp_flag;

        private bool _note;

        private bool _flag;

        private bool _cgname;

        private bool _view_ID;

        private bool _tmsba_flag;

        private bool _wtdb_flag;

        private bool _zfdb_flag;

        private bool _cpcode;

        private bool _bljd;

        private bool _zfht_no;

        private bool _areacode;

        private bool _AddUserID;

        private bool _AddTime;

        private bool _UpdateUserID;

        private bool _UpdateTime;

        private bool _sendStates;

        private bool _bljdStates;

        private bool _sendTime;

        private bool _record_ID;

        private bool _ba_flag;

        private bool _wtdbUpload_flag;

        private bool _email_flag;

        private bool _ywlx;

        /// <summary>
        /// Unlike its plain neighbours, this field defaults to null rather than false. Code that
        /// reads it must handle the unset case. For example, a comparison with true treats null the
        /// same as false, while HasValue tells the two apart. The language does not let a
        /// Nullable&lt;bool&gt; be used directly as an if condition.
        /// </summary>
        private Nullable<bool> _dw_ins_time;

        private bool _sf_cktmsbaqy;

        private bool _sf_ckghqy;

        /// <summary>
        /// This is the second of the two Nullable&lt;bool&gt; fields. Like dw_ins_time, it starts
        /// as null and stays null until its setter is called with true or false.
        /// </summary>
        private Nullable<bool> _cktmsbarq;

        private bool _djzclxmc;

        private bool _nsrlbmc;

        private bool _qylx_dm;

        private bool _qylx_mc;

        private bool _qyxz;

        private bool _flgl_dm;

        private bool _nsrzt_dm;

        private bool _nsrzt_mc;

        private bool _jyfw;

        private bool _gbhy_dl_dm;

        private bool _gbhy_dl_mc;

        private bool _gbhy_zl_dm;

        private bool _gbhy_zl_mc;

        private bool _gbhy_dm;

        private bool _gbhy_mc;

        private bool _sj_dm;

        private bool _sj_mc;

        private bool _ds_dm;

        private bool _ds_mc;

        private bool _qx_dm;

        private bool _qx_mc;

        private bool _zdsswf_sl;

        private bool _qsgg_sl;

        private bool _xzcfgs_sl;

        private bool _sxqymd_sl;

        private bool _jyycml_sl;

        private bool _fz_zf;

        private bool _fxdj;

        private bool _ysfxdj;

        /// <summary>
        /// Every property from here to the end of the class follows the same shape. The getter
        /// returns the field with no side effects, so reading a property never raises a
        /// notification.
        /// </summary>
        public bool ghs_cpxx_id
        {

            get
            {
                return this._ghs_cpxx_id;
            }
            // The setter does not compare the incoming value with the stored one. Assigning false
            // to a flag that is already false still stores it and still calls
            // RaisePropertyChanged, so listeners can receive notifications that carry no actual
            // change.
            set
            {
                // The field is assigned before the notification call. A listener that reads
                // ghs_cpxx_id in response therefore sees the new value. If the two lines were
                // swapped, it would read the previous value.
                this._ghs_cpxx_id = value;
                // The string passed here is the only link between the notification and the
                // property. It must match the property name exactly: if the property is renamed
                // and this literal is not, RaisePropertyChanged is called with a name that no
                // longer matches the property.
                this.RaisePropertyChanged("ghs_cpxx_id");
            }
        }

        public bool ghs_id
        {

            get
            {
                return this._ghs_id;
            }
            set
            {
                this._ghs_id = value;
                this.RaisePropertyChanged("ghs_id");
            }
        }

        public bool zzjg_id
        {

            get
            {
                return this._zzjg_id;
            }
            set
            {
                this._zzjg_id = value;
                this.RaisePropertyChanged("zzjg_id");
            }
        }

        public bool qy_id
        {

            get
            {
                return this._qy_id;
            }
            set
            {
                this._qy_id = value;
                this.RaisePropertyChanged("qy_id");
            }
        }

        public bool cmcode
        {

            get
            {
                return this._cmcode;
            }
            set
            {
                this._cmcode = value;
                this.RaisePropertyChanged("cmcode");
            }
        }

        public bool cmname
        {

            get
            {
                return this._cmname;
            }
            set
            {
                this._cmname = value;
                this.RaisePropertyChanged("cmname");
            }
        }

        public bool fx_flag
        {

            get
            {
                return this._fx_flag;
            }
            set
            {
                this._fx_flag = value;
                this.RaisePropertyChanged("fx_flag");
            }
        }

        public bool gzjb
        {

            get
            {
                return this._gzjb;
            }
            set
            {
                this._gzjb = value;
                this.RaisePropertyChanged("gzjb");
            }
        }

        public bool st_date
        {

            get
            {
                return this._st_date;
            }
            set
            {
                this._st_date = value;
                this.RaisePropertyChanged("st_date");
            }
        }

        public bool end_date
        {

            get
            {
                return this._end_date;
            }
            set
            {
                this._end_date = value;
                this.RaisePropertyChanged("end_date");
            }
        }

        public bool djyy
        {

            get
            {
                return this._djyy;
            }
            set
            {
                this._djyy = value;
                this.RaisePropertyChanged("djyy");
            }
        }

        public bool ggxh
        {

            get
            {
                return this._ggxh;
            }
            set
            {
                this._ggxh = value;
                this.RaisePropertyChanged("ggxh");
            }
        }

        public bool sqr
        {

            get
            {
                return this._sqr;
            }
            set
            {
                this._sqr = value;
                this.RaisePropertyChanged("sqr");
            }
        }

        /// <summary>
        /// sq_date is a plain bool like its neighbours. It holds only true or false, with no date
        /// or time value.
        /// </summary>
        public bool sq_date
        {

            get
            {
                return this._sq_date;
            }
            set
            {
                this._sq_date = value;
                this.RaisePropertyChanged("sq_date");
            }
        }

        public bool cjr
        {

            get
            {
                return this._cjr;
            }
            set
            {
                this._cjr = value;
                this.RaisePropertyChanged("cjr");
            }
        }

        public bool cj_date
        {

            get
            {
                return this._cj_date;
            }
            set
            {
                this._cj_date = value;
                this.RaisePropertyChanged("cj_date");
            }
        }

        public bool spr
        {

            get
            {
                return this._spr;
            }
            set
            {
                this._spr = value;
                this.RaisePropertyChanged("spr");
            }
        }

        public bool sp_date
        {

            get
            {
                return this._sp_date;
            }
            set
            {
                this._sp_date = value;
                this.RaisePropertyChanged("sp_date");
            }
        }

        public bool spyj
        {

            get
            {
                return this._spyj;
            }
            set
            {
                this._spyj = value;
                this.RaisePropertyChanged("spyj");
            }
        }

        public bool sp_flag
        {

            get
            {
                return this._sp_flag;
            }
            set
            {
                this._sp_flag = value;
                this.RaisePropertyChanged("sp_flag");
            }
        }

        public bool note
        {

            get
            {
                return this._note;
            }
            set
            {
                this._note = value;
                this.RaisePropertyChanged("note");
            }
        }

        /// <summary>
        /// flag is an ordinary member of the set. Its setter touches only _flag and raises only
        /// "flag", so setting it has no effect on fx_flag, sp_flag or the other flag-suffixed
        /// members.
        /// </summary>
        public bool flag
        {

            get
            {
                return this._flag;
            }
            set
            {
                this._flag = value;
                this.RaisePropertyChanged("flag");
            }
        }

        public bool cgname
        {

            get
            {
                return this._cgname;
            }
            set
            {
                this._cgname = value;
                this.RaisePropertyChanged("cgname");
            }
        }

        public bool view_ID
        {

            get
            {
                return this._view_ID;
            }
            set
            {
                this._view_ID = value;
                this.RaisePropertyChanged("view_ID");
            }
        }

        public bool tmsba_flag
        {

            get
            {
                return this._tmsba_flag;
            }
            set
            {
                this._tmsba_flag = value;
                this.RaisePropertyChanged("tmsba_flag");
            }
        }

        public bool wtdb_flag
        {

            get
            {
                return this._wtdb_flag;
            }
            set
            {
                this._wtdb_flag = value;
                this.RaisePropertyChanged("wtdb_flag");
            }
        }

        public bool zfdb_flag
        {

            get
            {
                return this._zfdb_flag;
            }
            set
            {
                this._zfdb_flag = value;
                this.RaisePropertyChanged("zfdb_flag");
            }
        }

        public bool cpcode
        {

            get
            {
                return this._cpcode;
            }
            set
            {
                this._cpcode = value;
                this.RaisePropertyChanged("cpcode");
            }
        }

        public bool bljd
        {

            get
            {
                return this._bljd;
            }
            set
            {
                this._bljd = value;
                this.RaisePropertyChanged("bljd");
            }
        }

        public bool zfht_no
        {

            get
            {
                return this._zfht_no;
            }
            set
            {
                this._zfht_no = value;
                this.RaisePropertyChanged("zfht_no");
            }
        }

        public bool areacode
        {

            get
            {
                return this._areacode;
            }
            set
            {
                this._areacode = value;
                this.RaisePropertyChanged("areacode");
            }
        }

        /// <summary>
        /// AddUserID, AddTime, UpdateUserID and UpdateTime are all plain bool members like the
        /// rest. Nothing in the class sets them automatically when another property changes; each
        /// changes only when its own setter is called.
        /// </summary>
        public bool AddUserID
        {

            get
            {
                return this._AddUserID;
            }
            set
            {
                this._AddUserID = value;
                this.RaisePropertyChanged("AddUserID");
            }
        }

        public bool AddTime
        {

            get
            {
                return this._AddTime;
            }
            set
            {
                this._AddTime = value;
                this.RaisePropertyChanged("AddTime");
            }
        }

        public bool UpdateUserID
        {

            get
            {
                return this._UpdateUserID;
            }
            set
            {
                this._UpdateUserID = value;
                this.RaisePropertyChanged("UpdateUserID");
            }
        }

        public bool UpdateTime
        {

            get
            {
                return this._UpdateTime;
            }
            set
            {
                this._UpdateTime = value;
                this.RaisePropertyChanged("UpdateTime");
            }
        }

        public bool sendStates
        {

            get
            {
                return this._sendStates;
            }
            set
            {
                this._sendStates = value;
                this.RaisePropertyChanged("sendStates");
            }
        }

        public bool bljdStates
        {

            get
            {
                return this._bljdStates;
            }
            set
            {
                this._bljdStates = value;
                this.RaisePropertyChanged("bljdStates");
            }
        }

        public bool sendTime
        {

            get
            {
                return this._sendTime;
            }
            set
            {
                this._sendTime = value;
                this.RaisePropertyChanged("sendTime");
            }
        }

        public bool record_ID
        {

            get
            {
                return this._record_ID;
            }
            set
            {
                this._record_ID = value;
                this.RaisePropertyChanged("record_ID");
            }
        }

        public bool ba_flag
        {

            get
            {
                return this._ba_flag;
            }
            set
            {
                this._ba_flag = value;
                this.RaisePropertyChanged("ba_flag");
            }
        }

        public bool wtdbUpload_flag
        {

            get
            {
                return this._wtdbUpload_flag;
            }
            set
            {
                this._wtdbUpload_flag = value;
                this.RaisePropertyChanged("wtdbUpload_flag");
            }
        }

        public bool email_flag
        {

            get
            {
                return this._email_flag;
            }
            set
            {
                this._email_flag = value;
                this.RaisePropertyChanged("email_flag");
            }
        }

        /// <summary>
        /// ywlx follows the same store-then-notify order as the members above it.
        /// </summary>
        public bool ywlx
        {
            get
            {
                return this._ywlx;
            }
            set
            {
                this._ywlx = value;
                this.RaisePropertyChanged("ywlx");
            }
        }


        /// <summary>
        /// Assigning null here also goes through the setter and raises "dw_ins_time". Clearing the
        /// value is therefore reported to listeners the same way as setting it to true or false.
        /// </summary>
        public Nullable<bool> dw_ins_time
        {

            get
            {
                return this._dw_ins_time;
            }
            set
            {
                this._dw_ins_time = value;
                this.RaisePropertyChanged("dw_ins_time");
            }
        }

        public bool sf_cktmsbaqy
        {

            get
            {
                return this._sf_cktmsbaqy;
            }
            set
            {
                this._sf_cktmsbaqy = value;
                this.RaisePropertyChanged("sf_cktmsbaqy");
            }
        }

        public bool sf_ckghqy
        {

            get
            {
                return this._sf_ckghqy;
            }
            set
            {
                this._sf_ckghqy = value;
                this.RaisePropertyChanged("sf_ckghqy");
            }
        }

        /// <summary>
        /// cktmsbarq behaves like dw_ins_time: it has three states, starts as null, and notifies on
        /// every assignment, including null.
        /// </summary>
        public Nullable<bool> cktmsbarq
        {

            get
            {
                return this._cktmsbarq;
            }
            set
            {
                this._cktmsbarq = value;
                this.RaisePropertyChanged("cktmsbarq");
            }
        }

        public bool djzclxmc
        {

            get
            {
                return this._djzclxmc;
            }
            set
            {
                this._djzclxmc = value;
                this.RaisePropertyChanged("djzclxmc");
            }
        }

        public bool nsrlbmc
        {

            get
            {
                return this._nsrlbmc;
            }
            set
            {
                this._nsrlbmc = value;
                this.RaisePropertyChanged("nsrlbmc");
            }
        }

        /// <summary>
        /// qylx_dm and qylx_mc, like the other _dm/_mc pairs further down, are separate members
        /// with separate notifications. Setting one neither changes nor announces the other, so a
        /// listener that cares about both must respond to both names.
        /// </summary>
        public bool qylx_dm
        {

            get
            {
                return this._qylx_dm;
            }
            set
            {
                this._qylx_dm = value;
                this.RaisePropertyChanged("qylx_dm");
            }
        }

        public bool qylx_mc
        {

            get
            {
                return this._qylx_mc;
            }
            set
            {
                this._qylx_mc = value;
                this.RaisePropertyChanged("qylx_mc");
            }
        }

        public bool qyxz
        {

            get
            {
                return this._qyxz;
            }
            set
            {
                this._qyxz = value;
                this.RaisePropertyChanged("qyxz");
            }
        }

        public bool flgl_dm
        {

            get
            {
                return this._flgl_dm;
            }
            set
            {
                this._flgl_dm = value;
                this.RaisePropertyChanged("flgl_dm");
            }
        }

        public bool nsrzt_dm
        {

            get
            {
                return this._nsrzt_dm;
            }
            set
            {
                this._nsrzt_dm = value;
                this.RaisePropertyChanged("nsrzt_dm");
            }
        }

        public bool nsrzt_mc
        {

            get
            {
                return this._nsrzt_mc;
            }
            set
            {
                this._nsrzt_mc = value;
                this.RaisePropertyChanged("nsrzt_mc");
            }
        }

        public bool jyfw
        {

            get
            {
                return this._jyfw;
            }
            set
            {
                this._jyfw = value;
                this.RaisePropertyChanged("jyfw");
            }
        }

        /// <summary>
        /// The gbhy_ members share a prefix, but the class does not relate them. Setting
        /// gbhy_dl_dm, for example, leaves gbhy_zl_dm and gbhy_dm unchanged and raises only
        /// "gbhy_dl_dm".
        /// </summary>
        public bool gbhy_dl_dm
        {

            get
            {
                return this._gbhy_dl_dm;
            }
            set
            {
                this._gbhy_dl_dm = value;
                this.RaisePropertyChanged("gbhy_dl_dm");
            }
        }

        public bool gbhy_dl_mc
        {

            get
            {
                return this._gbhy_dl_mc;
            }
            set
            {
                this._gbhy_dl_mc = value;
                this.RaisePropertyChanged("gbhy_dl_mc");
            }
        }

        public bool gbhy_zl_dm
        {

            get
            {
                return this._gbhy_zl_dm;
            }
            set
            {
                this._gbhy_zl_dm = value;
                this.RaisePropertyChanged("gbhy_zl_dm");
            }
        }

        public bool gbhy_zl_mc
        {

            get
            {
                return this._gbhy_zl_mc;
            }
            set
            {
                this._gbhy_zl_mc = value;
                this.RaisePropertyChanged("gbhy_zl_mc");
            }
        }

        public bool gbhy_dm
        {

            get
            {
                return this._gbhy_dm;
            }
            set
            {
                this._gbhy_dm = value;
                this.RaisePropertyChanged("gbhy_dm");
            }
        }

        public bool gbhy_mc
        {

            get
            {
                return this._gbhy_mc;
            }
            set
            {
                this._gbhy_mc = value;
                this.RaisePropertyChanged("gbhy_mc");
            }
        }

        /// <summary>
        /// The sj_, ds_ and qx_ pairs have the same shape: six independent flags, each with its own
        /// field, its own getter and a setter that raises its own name.
        /// </summary>
        public bool sj_dm
        {

            get
            {
                return this._sj_dm;
            }
            set
            {
                this._sj_dm = value;
                this.RaisePropertyChanged("sj_dm");
            }
        }

        public bool sj_mc
        {

            get
            {
                return this._sj_mc;
            }
            set
            {
                this._sj_mc = value;
                this.RaisePropertyChanged("sj_mc");
            }
        }

        public bool ds_dm
        {

            get
            {
                return this._ds_dm;
            }
            set
            {
                this._ds_dm = value;
                this.RaisePropertyChanged("ds_dm");
            }
        }

        public bool ds_mc
        {

            get
            {
                return this._ds_mc;
            }
            set
            {
                this._ds_mc = value;
                this.RaisePropertyChanged("ds_mc");
            }
        }

        public bool qx_dm
        {

            get
            {
                return this._qx_dm;
            }
            set
            {
                this._qx_dm = value;
                this.RaisePropertyChanged("qx_dm");
            }
        }

        public bool qx_mc
        {

            get
            {
                return this._qx_mc;
            }
            set
            {
                this._qx_mc = value;
                this.RaisePropertyChanged("qx_mc");
            }
        }

        /// <summary>
        /// The _sl members are plain bool like everything else here, so each holds true or false
        /// and nothing more.
        /// </summary>
        public bool zdsswf_sl
        {

            get
            {
                return this._zdsswf_sl;
            }
            set
            {
                this._zdsswf_sl = value;
                this.RaisePropertyChanged("zdsswf_sl");
            }
        }

        public bool qsgg_sl
        {

            get
            {
                return this._qsgg_sl;
            }
            set
            {
                this._qsgg_sl = value;
                this.RaisePropertyChanged("qsgg_sl");
            }
        }

        public bool xzcfgs_sl
        {

            get
            {
                return this._xzcfgs_sl;
            }
            set
            {
                this._xzcfgs_sl = value;
                this.RaisePropertyChanged("xzcfgs_sl");
            }
        }

        public bool sxqymd_sl
        {

            get
            {
                return this._sxqymd_sl;
            }
            set
            {
                this._sxqymd_sl = value;
                this.RaisePropertyChanged("sxqymd_sl");
            }
        }

        public bool jyycml_sl
        {

            get
            {
                return this._jyycml_sl;
            }
            set
            {
                this._jyycml_sl = value;
                this.RaisePropertyChanged("jyycml_sl");
            }
        }

        /// <summary>
        /// fz_zf is stored and reported on its own; no other member in the class reads it.
        /// </summary>
        public bool fz_zf
        {

            get
            {
                return this._fz_zf;
            }
            set
            {
                this._fz_zf = value;
                this.RaisePropertyChanged("fz_zf");
            }
        }

        /// <summary>
        /// fxdj and ysfxdj are independent of each other. Setting fxdj does not copy its value to
        /// ysfxdj or raise "ysfxdj".
        /// </summary>
        public bool fxdj
        {

            get
            {
                return this._fxdj;
            }
            set
            {
                this._fxdj = value;
                this.RaisePropertyChanged("fxdj");
            }
        }

        /// <summary>
        /// This is the last flag. Adding another member means adding a private field, a property
        /// whose setter assigns that field before calling RaisePropertyChanged, and a name string
        /// that matches the new property exactly.
        /// </summary>
        public bool ysfxdj
        {

            get
            {
                return this._ysfxdj;
            }
            set
            {
                this._ysfxdj = value;
                this.RaisePropertyChanged("ysfxdj");
            }
        }

    }
}
