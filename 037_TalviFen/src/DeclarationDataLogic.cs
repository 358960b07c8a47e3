/*
 * Checks and then builds declaration data for one declaration period (SbYm) and one declaration
 * type (SbType). VerificationDeclareCheck rebuilds _declareList on each call, always with the
 * SFJJB entry plus the entries the chosen SbType selects. It also sets Ywlc and the shared
 * GlobalSystemParam table name and type, then runs chkjl_sb, which fills a dictionary of flags. It
 * then walks an ordered chain of checks, appending one bracketed message to refResult on the first
 * failure. VerificationDeclare runs SetDataDealWith, Get_SB_DS and ToDeclarationData in that
 * order. Both public methods log any exception and report failure instead of throwing.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using EvmeBex;
using static Entities.PlatFormEntities.SystemInfoEntities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace TalviFen
{
    /// <summary>
    /// 业务办理 生成对象等公共操作类
    /// </summary>
    public partial class DeclarationDataLogic
    {
        #region Fileds
        private readonly DataOperate _dataOperate = new DataOperate();
        private readonly Query _query = new Query();
        /// <summary>
        /// Cache filled on first read of SystemInfoEntitiesInfo and kept for the life of this
        /// instance.
        /// </summary>
        private SystemInfoEntity _systemInfo;
        /// <summary>
        /// 已经生成的表对象
        /// </summary>
        private List<Declare> _declareList;
        /// <summary>
        /// 是否需要进行营改增
        /// </summary>
        private string _isYgz = "No";
        /// <summary>
        /// 是否已经上传申报
        /// </summary>
        private bool _isHaveUpLoad = true;
        /// <summary>
        /// 上传申报提示信息
        /// </summary>
        private string _isHaveUpLoadMsg = string.Empty;
        /// <summary>
        /// 证书密码
        /// </summary>
        private string _caPwd;
        /// <summary>
        /// 是否加密
        /// </summary>
        private bool _addCrypt;
        /// <summary>
        /// 电子申报
        /// </summary>
        private string _ysbDzysb;

        /// <summary>
        /// Decides which Declare objects VerificationDeclareCheck adds to _declareList and which
        /// table name and type it writes to GlobalSystemParam.
        /// </summary>
        private SbType _sbType;
        /// <summary>
        /// 申报期
        /// </summary>
        private string _sbYm;
        /// <summary>
        /// 批次
        /// </summary>
        private string _sbPc;
        /// <summary>
        /// 证书路径
        /// </summary>
        private string _declarationPath;
        /// <summary>
        /// 业务类型
        /// </summary>
        private string _ywlc;
        private string qysGAWstp = string.Empty;
        #endregion

        #region Propertys

        /// <summary>
        /// 证书密码
        /// </summary>
        public string Ca_pwd
        {
            get { return _caPwd; }
            set { _caPwd = value; }
        }

        /// <summary>
        /// 是否加密
        /// </summary>
        public bool AddCrypt
        {
            get { return _addCrypt; }
            set { _addCrypt = value; }
        }

        /// <summary>
        /// 电子申报
        /// </summary>
        public string YSB_DZYSB
        {
            get { return _ysbDzysb; }
            set { _ysbDzysb = value; }
        }

        /// <summary>
        /// 申报类型
        /// </summary>
        public SbType SbType
        {
            get { return _sbType; }
            set { _sbType = value; }
        }

        /// <summary>
        /// 申报期
        /// </summary>
        public string SbYm
        {
            get { return _sbYm; }
            set { _sbYm = value; }
        }

        /// <summary>
        /// 批次
        /// </summary>
        public string SbPc
        {
            get { return _sbPc; }
            set { _sbPc = value; }
        }

        /// <summary>
        /// 证书路径
        /// </summary>
        public string DeclarationPath
        {
            get
            {
                return _declarationPath;
            }
            set
            {
                _declarationPath = value;
            }
        }

        public SystemInfoEntity SystemInfoEntitiesInfo
        {
            get
            {
                // The query runs only while the cache is null, so later changes to
                // t_etrimp_systeminfo are not seen by this instance; First() throws
                // InvalidOperationException if the table has no rows.
                if (_systemInfo == null)
                    _systemInfo = _dataOperate.QueryData<SystemInfoEntity>("SELECT * FROM t_etrimp_systeminfo").First();

                return _systemInfo;
            }
        }

        /// <summary>
        /// 业务类型，
        /// </summary>
        public string Ywlc
        {
            get { return _ywlc; }
            set
            {
                _ywlc = value;
            }
        }

        /// <summary>
        /// 是否已经上传申报
        /// </summary>
        public bool IsHaveUpLoad
        {
            get { return _isHaveUpLoad; }
            set { _isHaveUpLoad = value; }
        }

        /// <summary>
        /// 上传申报提示信息
        /// </summary>
        public string IsHaveUpLoadMsg
        {
            get { return _isHaveUpLoadMsg; }
            set { _isHaveUpLoadMsg = value; }
        }
        #endregion

        #region Ctors
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_sbym">申报期</param>
        /// <param name="_ySB_DZYSB">是否走电子申报附件</param>
        /// <param name="_sbType">申报类型</param>
        /// <param name="_addCrypt">是否加密</param>
        /// <param name="_ca_pwd">证书密码</param>
        /// <param name="_path">证书路径</param>
        /// <param name="isHaveUp">是否已经上传申报</param>
        /// <param name="isHaveMsg">上传申报提示信息</param>
        public DeclarationDataLogic(string _sbym, string _ySB_DZYSB, SbType _sbType, bool _addCrypt, string _ca_pwd, string _path, bool isHaveUp, string isHaveMsg)
        {
            // Assigns through the properties, which store the values unchanged in the matching
            // fields.
            SbYm = _sbym;
            YSB_DZYSB = _ySB_DZYSB;
            SbType = _sbType;
            AddCrypt = _addCrypt;
            Ca_pwd = _ca_pwd;
            DeclarationPath = _path;
            IsHaveUpLoad = isHaveUp;
            IsHaveUpLoadMsg = isHaveMsg;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public DeclarationDataLogic()
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// 检查报表申报逻辑关系
        /// </summary>
        /// <param name="refResult"></param>
        /// <returns></returns>
        public bool VerificationDeclareCheck(ref StringBuilder refResult)
        {
            bool result;
            try
            {
                // A fresh list on each call, so repeated checks do not pile up entries from
                // earlier calls.
                _declareList = new List<Declare>();
                // Only the SFJJB entry loads its data here, and it is added whatever SbType is.
                // The other four are always built, and three of them are read through DataCount in
                // later checks even when the switch leaves them out of the list.
                Declare declare_sfjj = new Declare(ETRIMP_DataDefineConst.SFJJBZ_TABLENAME, ETRIMP_DataDefineConst.SFJJBZ_TABLETYPE, "", null, ETRIMP_BusinessLogic.DeclareType.Main, null, BagType.SFJJB);
                declare_sfjj.LoadData(BagType.SFJJB);

                Declare declare_jlba = new Declare(ETRIMP_DataDefineConst.JLBA_TABLENAME, ETRIMP_DataDefineConst.JLBA_TABLETYPE, "", null, ETRIMP_BusinessLogic.DeclareType.Main, new string[] { "SBQSSJ" }, BagType.JLBA);
                Declare declare_jlbg = new Declare(ETRIMP_DataDefineConst.JLBG_TABLENAME, ETRIMP_DataDefineConst.JLBG_TABLETYPE, "", null, ETRIMP_BusinessLogic.DeclareType.Sub, new string[] { "SBQSSJ" }, BagType.SFJJB);
                Declare declare_jlsb = new Declare(ETRIMP_DataDefineConst.JLSB_TABLENAME, ETRIMP_DataDefineConst.JLSB_TABLETYPE, "", null, ETRIMP_BusinessLogic.DeclareType.Main, new string[] { "" }, BagType.JLHX);
                Declare declare_jlsb1 = new Declare(ETRIMP_DataDefineConst.JLSB1_TABLENAME, ETRIMP_DataDefineConst.JLSB1_TABLETYPE, "", null, ETRIMP_BusinessLogic.DeclareType.Main, new string[] { "" }, BagType.JLHX);

                _declareList.Add(declare_sfjj);

                // For JLBA, one table is added and Ywlc is set. For JLBG, one table is added but
                // Ywlc keeps its earlier value. For JLHX, two tables are added. Any other SbType
                // adds nothing and leaves GlobalSystemParam as it was, and GlobalSystemParam keeps
                // the values set here after this call returns.
                switch (this.SbType)
                {
                    case SbType.JLBA:
                        _declareList.Add(declare_jlba);
                        Ywlc = PrintJLflag.JL_JLBA.ToString();
                        GlobalSystemParam.YcsbTabName = ETRIMP_DataDefineConst.JL_SBZB_TABLENAME;
                        GlobalSystemParam.YcsbTabType = ETRIMP_DataDefineConst.JL_SBZB_TABLETYPE;
                        break;
                    case SbType.JLBG:
                        _declareList.Add(declare_jlbg);
                        GlobalSystemParam.YcsbTabName = ETRIMP_DataDefineConst.SBZB_TABLENAME;
                        GlobalSystemParam.YcsbTabType = ETRIMP_DataDefineConst.SBZB_TABLETYPE;
                        break;
                    case SbType.JLHX:
                        _declareList.Add(declare_jlsb);
                        _declareList.Add(declare_jlsb1);
                        Ywlc = PrintJLflag.JL_JLSB.ToString();
                        GlobalSystemParam.YcsbTabName = ETRIMP_DataDefineConst.JL_SBHX_TABLENAME;
                        GlobalSystemParam.YcsbTabType = ETRIMP_DataDefineConst.JL_SBHX_TABLETYPE;
                        break;
                }

                // For JLHX, one formatted DECLARE_DJC_SQL statement is built per entry except
                // SFJJBZ, each from the entry's JsonName and SbYm. That gives two statements, one
                // for jlsb and one for jlsb1.
                if (this.SbType == SbType.JLHX)
                {
                    StringBuilder strHeightSql = new StringBuilder();
                    foreach (Declare item in _declareList)
                    {
                        if (item.TableName == ETRIMP_DataDefineConst.SFJJBZ_TABLENAME)
                            continue;
                        strHeightSql.Append(string.Format(ETRIMP_DataDefineConst.DECLARE_DJC_SQL, item.JsonName, SbYm));
                    }

                    // Skipped when nothing was appended, for example when no entry besides SFJJBZ
                    // is in the list. The returned value is not used here.
                    if (strHeightSql.Length > 0)
                        _dataOperate.Chk_hgdjc_no_sb(strHeightSql.ToString()); //申报检查登记册
                }
                // chkjl_sb gets the list, the period, this dictionary and null packed in one
                // object array, and reports back only through the dictionary. If a key is missing
                // or holds another type, the casts below throw and the outer catch returns false.
                Dictionary<string, object> retDictionary = new Dictionary<string, object>();
                chkjl_sb(new object[] { _declareList, SbYm, retDictionary, null });//办理检查
                bool chkjl_sb_bol = (bool)retDictionary[ETRIMP_DataDefineConst.CHKJL_SB];
                bool chkJl_jmj_bol = (bool)retDictionary[ETRIMP_DataDefineConst.CHKJL_JMJ];
                bool isbtg_bol = (bool)retDictionary[ETRIMP_DataDefineConst.ISBTG];
                bool isnosb_bol = (bool)retDictionary[ETRIMP_DataDefineConst.ISNOSB];
                decimal declareyct_count = (decimal)retDictionary[ETRIMP_DataDefineConst.DECLAREYCT_COUNT];
                retDictionary[ETRIMP_DataDefineConst.VALIDATE_MESSAGE].ToString();
                bool marginintertype_bol = (bool)retDictionary[ETRIMP_DataDefineConst.MARGININTERTYPE_BOL];
                // The branches run in order and only the first failing one adds a message. JLHX
                // skips this first check and goes straight to the data-count test.
                if (!chkjl_sb_bol && SbType != SbType.JLHX)
                {
                    refResult.Append("[办理检查未通过]");
                    result = false;
                }
                else if (declare_jlba.DataCount + declare_jlbg.DataCount + declare_jlsb.DataCount == 0)
                {
                    refResult.Append("[无验证数据]");
                    result = false;
                }
                else if (!chkJl_jmj_bol && declare_jlba.DataCount > 0)//增加稽查办理检查
                {
                    refResult.Append("[当前所选办理时间无稽查结果,请去申报管理-申报处理-增值税稽查处理-增值税稽查办理-办理登记中进行稽查.]");
                    result = false;
                }
                else if (declare_jlba.DataCount > 0 && _dataOperate.GetCount("select * from t_sbsj_kk") > 0)//增加减免退税处理
                {
                    refResult.Append("[该纳税人存在未处理的减免，请先去申报管理-申报数据开卡下载中进行处理，否则将影响正常申报.]");
                    result = false;
                }
                else if (!isnosb_bol && declare_jlba.DataCount > 0)//增加高危行业检查
                {
                    // The count from chkjl_sb is passed through Comm_String_SubCho and placed at
                    // the front of the message.
                    refResult.Append("[" + commFunctionBiz.Comm_String_SubCho(declareyct_count.ToString()) + "非法办理高危行业，禁止办理]");
                    result = false;
                }
                else if (!marginintertype_bol)
                {
                    refResult.Append("[办理无法确认纳税人是否需要营增改办理(即是否存在需要办理的中间表数据)，请重新办理.]");
                    result = false;
                }
                else if (!isbtg_bol)
                {
                    refResult.Append("[办理已被他岗受理，不可办理]");
                    result = false;
                }
                else if (declare_jlbg.DataCount > 1)
                {
                    refResult.Append("[办理后缺数不可办理]");
                    result = false;
                }
                else
                {
                    // This extra check runs only when jlsb has rows. It uses this class's
                    // Chk_hgdjc_no_sb(SbYm) and reads only the first row of the first table.
                    if (declare_jlsb.DataCount > 0)
                    {
                        DataSet ds_HgdDjc = Chk_hgdjc_no_sb(SbYm);
                        try
                        {
                            if (ds_HgdDjc != null && ds_HgdDjc.Tables.Count > 0)
                            {
                                DataRowCollection rows = ds_HgdDjc.Tables[0].Rows;
                                // Fails when SFBX > 0 and either WSBS or WJSS is > 0. For example,
                                // SFBX=1, WSBS=0, WJSS=2 fails, while SFBX=0 with any other values
                                // passes. A value that is not numeric makes Convert.ToInt32 throw,
                                // and the outer catch returns false.
                                if (rows.Count > 0
                                    && Convert.ToInt32(rows[0]["SFBX"].ToString()) > 0
                                    && (Convert.ToInt32(rows[0]["WSBS"].ToString()) > 0 || Convert.ToInt32(rows[0]["WJSS"].ToString()) > 0))
                                {
                                    refResult.Append("[存在未申报登记册]");
                                    // The early return still runs the finally block, so the data
                                    // set is disposed before false is returned.
                                    return false;
                                }
                            }
                        }
                        finally
                        {
                            if (ds_HgdDjc != null)
                                ds_HgdDjc.Dispose();
                        }
                    }
                    // Reached only when every branch above passed and the jlsb check, when it ran,
                    // found nothing.
                    result = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed cast of the dictionary values, is logged and
                // turned into a false result; refResult may then have no message.
                LogClient.WriteErrorLog(ex, "申报数据校验异常");
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 生成申报数据
        /// </summary>
        /// <returns></returns>
        public object[] VerificationDeclare()
        {
            object[] result;
            try
            {
                // SetDataDealWith runs before the data set is read, so Get_SB_DS sees whatever it
                // prepares.
                SetDataDealWith();
                DataSet ds = Get_SB_DS();
                if (ds == null)
                {
                    // A null data set gives a null result, the same value the catch returns, so
                    // callers cannot tell the two apart from the return value alone.
                    result = null;
                }
                else
                {
                    // Only a non-null data set reaches the conversion into the returned object
                    // array.
                    result = ToDeclarationData(ds);
                }
            }
            catch (Exception ex)
            {
                // Uses the same log text as VerificationDeclareCheck, and returns null rather than
                // throwing.
                LogClient.WriteErrorLog(ex, "申报数据校验异常");
                result = null;
            }
            return result;
        }
        #endregion
    }
}
