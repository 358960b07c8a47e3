/*
 * Builds the declaration definitions for a file-based declaration run and turns them into the
 * working tables that run needs. GetTableSbDeclare returns two Declare lists: a main list rooted
 * at the ETDataQuery node, and a list whose cumulative counts are queried. sbjc_sc_new takes that
 * pair, fills a declaration table from the main list, unions the per-definition count queries and
 * passes the combined list to SC_TssbInfoNew. SetDataDealWith is a separate pre-processing pass
 * that updates flags, the EWMCode value and the declaration state of records for the month held in
 * _sbym. Enterprise, parameter and code-type tables are loaded through _data on first use and
 * cached; failures are reported through CommonFuns.ShowErrorInfo and surface as a null or early
 * return.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using ETRIMP_Common;
using EvmeBex;
using WelveLio;
using ETRIMP_InterfaceClassLibraryLogic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DetailEntities;
using Entities;
using Entities.MatchingDocuments;
using Entities.PlatFormEntities;

namespace ETRIMP_BusinessLogic
{
    public partial class DeclarationDataBusinessLogic
    {
        /// <summary>
        /// 生成单一窗口报文时，导出的数量
        /// </summary>
        public const int InportCount = 10000;


        /// <summary>
        /// 数据层方法
        /// </summary>
        private readonly DeclarationDataQuery _bllQuery = new DeclarationDataQuery();
        private readonly PlatformProcessing _socket = new PlatformProcessing();
        /// <summary>
        /// Runs the named queries this class issues directly: the three cached tables, the EWMCode
        /// read and the unioned count query in sbjc_sc_new.
        /// </summary>
        private readonly DataOperate _data = new DataOperate();
        private readonly DataOperate declarationDataOperate = new DataOperate();
        private readonly DeclarationDataQuery dataQuery = new DeclarationDataQuery();
        // The declaration data queries of .DeclarationDataSetWM (Get_ds_sbWM) run on the declaration database, as 011's copy runs them on its DataOperate.
        private readonly DataOperate DbOledb = new DataOperate();
        // .CreateNewTableXmlWM (Create_NewtabXmlWM) counts and pages the statistics tables on the declaration database.
        private readonly DataOperate tools = new DataOperate();
        // Element and attribute names and the date form CreateNewXMLWM (.ConditionsAndXmlWM) writes: hidden texts (011's
        // copy, DeclarationDataLogic.ControlDataWM, reads them through CryptoHelpers.DecryptString); each is string.Empty.
        private static readonly string DX_element = string.Empty, DX_element_end = string.Empty, DX_element_reject = string.Empty,
            DX_element_Reject = string.Empty, DX_element_Tl = string.Empty, DX_element_Type = string.Empty,
            DX_element_schemaxml = string.Empty, DX_element_MessageClass = string.Empty, DX_element_MessageReference = string.Empty,
            DX_element_HighPersonId = string.Empty, DX_element_CompanyName = string.Empty, DX_element_SendingTime = string.Empty,
            DX_element_DeclarationBatchNumber = string.Empty, DX_element_DeclarationOrderID = string.Empty,
            DX_element_detail = string.Empty, DX_element_Details = string.Empty, elementname = string.Empty, elementbz = string.Empty,
            datetime = string.Empty, defaultNodeValue = string.Empty;
        private bool isXtaiAllData;
        private string maxBgdBh;
        private string BaseFileDbfPath;
        private string YcsbFileDbfPath;
        private string sb_SLSJ;
        private string sb_zdfwq;
        private string tj_ss_ym;

        /// <summary>
        /// SetDataDealWith and sbjc_sc_new read this field directly, so the month they work on is
        /// whatever SbYm last stored.
        /// </summary>
        private string _sbym;
        /// <summary>
        /// 申报月份
        /// </summary>
        public string SbYm
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _sbym = value; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _sbym; }
        }

        private string _sbpc;
        /// <summary>
        /// 申报批次
        /// </summary>
        public string SbPc
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _sbpc = value;
                // Normalises both null and "" to string.Empty, so after any assignment the getter
                // never returns null; before the first assignment it still returns null.
                if (_sbpc == null || _sbpc == "")
                { _sbpc = string.Empty; }
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _sbpc; }
        }
        /// <summary>
        /// Ca公钥口令 
        /// </summary>
        public string _ca_pwd;
        public string CaPwd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ca_pwd; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ca_pwd = value; }
        }

        /// <summary>
        /// 是否签名
        /// </summary>
        public bool _addCrypt;
        public bool AddCrypt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _addCrypt; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _addCrypt = value; }
        }

        /// <summary>
        /// Set in SetDataDealWith from the first cell of the sbjc/EWMCode/GetData result; when that
        /// query yields no rows it keeps its previous value.
        /// </summary>
        private string _ewmcodeValue;
        /// <summary>
        /// Selects the definition set in GetTableSbDeclare: true gives the full set, false gives
        /// only the root node plus BG_HEAD.
        /// </summary>
        private bool _isFullDeclare;

        /// <summary>
        /// Cache for DsSysinfInfo; assigning null through the setter makes the next get query the
        /// database again.
        /// </summary>
        private DataSet _dsSysinfInfo;
        private DataSet _dsSyscfgInfo;
        private DataSet _dsBicodeTypeInfo;

        public CommonEnum.SbType SbType;
        public string YSB_DZYSB;
        private string _sbTempValue;
        public string ThePrimaryKeyString;

        /// <summary>
        /// 获取企业备案表信息
        /// </summary>
        public DataSet DsSysinfInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Loaded on first read and reused afterwards; if the query gives back null,
                // nothing is cached and every later read queries again.
                if (_dsSysinfInfo == null)
                {
                    _dsSysinfInfo = (DataSet)_data.GetDataSet("sbjc/getSyscusinfData");
                }
                return _dsSysinfInfo;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _dsSysinfInfo = value; }
        }

        /// <summary>
        /// 获取企业参数表信息
        /// </summary>
        public DataSet DsSyscfgInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Same lazy pattern as DsSysinfInfo, backed by the sbjc/getSyscfgData query.
                if (_dsSyscfgInfo == null)
                {
                    _dsSyscfgInfo = (DataSet)_data.GetDataSet("sbjc/getSyscfgData");
                }
                return _dsSyscfgInfo;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _dsSyscfgInfo = value; }
        }

        /// <summary>
        /// 获取编码类型信息
        /// </summary>
        public DataSet DsBicodeTypeInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Same lazy pattern, backed by the sbjc/getBicodeTypeInfo query.
                if (_dsBicodeTypeInfo == null)
                {
                    _dsBicodeTypeInfo = (DataSet)_data.GetDataSet("sbjc/getBicodeTypeInfo");
                }
                return _dsBicodeTypeInfo;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _dsBicodeTypeInfo = value; }
        }
        /// <summary>
        /// 文件报文数据
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object[] GetTableSbDeclare()
        {
            try
            {
                List<Declare> declareList = new List<Declare>();
                List<Declare> declareList_y = new List<Declare>();
                // Root node of the main list; sbjc_sc_new recognises it by the PKKey "ETDataQuery"
                // and skips it when building rows and counts.
                Declare xml_2 = new Declare("ETDataQuery", "报文总类型", "", null, DeclareType.ALL, null, BagType.NON);
                xml_2.BagType = BagType.NON;
                /*备案表头*/
                Declare bg_head = new Declare("BG_HEAD", "企业备案表头表", @"", null, DeclareType.ALL, new string[] { "TBBGDTABLE", "TBBGUSCOMMSKU" }, BagType.MX);
                /*备案表体*/
                Declare bg_data = new Declare("BG_DATA", "企业备案表体表", @"", null, DeclareType.ALL, new string[] { "TBBGDTABLE" }, BagType.MX);
                /*备案表共用体*/
                Declare bg_gyt = new Declare("BG_CUS_LIST", "企业局部商品编码表", @"", null, DeclareType.ALL, new string[] { "TBBGUSCOMMSKU" }, BagType.MX);
                /*审批回执数据表*/
                Declare hzdatatable = new Declare("VANREADBGDATATABLE", "审批回执数据表", @"", null, DeclareType.ALL, new string[] { "V_TBVANQBGRETURN" }, BagType.MX);
                /*备案表van*/
                Declare vanbgdatatable = new Declare("VANBGDATA", "企业备案表体VAN", @"", null, DeclareType.DBF, new string[] { "VANBGDATATABLE" }, BagType.NON);
                /*用户其它信息表*/
                Declare qyztqx = new Declare("SysQyOtherInf", "用户其它信息表", @"", null, DeclareType.ALL, new string[] { "TBSYSQYOTHERINF" }, BagType.MX);
                /*报文查询*/
                Declare CACHE_ETDATA = new Declare("GetPageData", "报文查询报文外链KEY", @"", null, DeclareType.ALL, new string[] { "VAN/Common/CustomerQueryData/GetPageData" }, BagType.MX);
                /*备案表van*/
                Declare vanhzbgdatatable = new Declare("VANHZBGDATA", "企业备案表体VAN(HZ账册对应表头)", @"", null, DeclareType.DBF, new string[] { "VANHZBGDATATABLE" }, BagType.NON);
                /*备案表附件*/
                Declare vanbgdatacom = new Declare("VANBGDATACOM", "企业备案表体附件VAN", @"", null, DeclareType.DBF, new string[] { "VANBGDATACOM" }, BagType.NON);

                // The root is always the first entry of the main list, whichever branch runs
                // below.
                declareList.Add(xml_2);
                if (_isFullDeclare)
                {
                    // The second list holds the definitions whose cumulative declared counts are
                    // calculated in sbjc_sc_new.
                    declareList_y.Add(bg_head);
                    declareList_y.Add(qyztqx);
                    declareList_y.Add(CACHE_ETDATA);
                    declareList_y.Add(vanhzbgdatatable);
                    declareList_y.Add(vanbgdatacom);
                    // Loops over a ToArray copy so Remove can be called during the loop without
                    // invalidating the enumerator; any definition of DeclareType.XML is dropped.
                    foreach (Declare _dcl in declareList_y.ToArray())
                    {
                        if (_dcl.DeclareType == DeclareType.XML)
                            declareList_y.Remove(_dcl);
                    }

                    declareList.Add(bg_data);
                    declareList.Add(bg_gyt);
                    declareList.Add(hzdatatable);
                    foreach (Declare _dcl in declareList.ToArray())
                    {
                        if (_dcl.DeclareType == DeclareType.XML)
                            declareList.Remove(_dcl);
                    }

                    // VANBGDATA is added after the XML filter and only when Option.xml switches
                    // the option on.
                    if (ReadOptionXml())
                        declareList.Add(vanbgdatatable);
                }
                else
                {
                    // In the reduced mode the main list keeps only the root, so sbjc_sc_new adds
                    // no declaration rows for it.
                    declareList_y.Add(bg_head);
                }

                // Slot 0 holds the main list and slot 1 the count list; sbjc_sc_new casts them
                // back in that order.
                object[] result = new object[2];
                result[0] = declareList;
                result[1] = declareList_y;
                return result;
            }
            catch (Exception ex)
            {
                // Callers receive null rather than an exception and must check before indexing the
                // result.
                CommonFuns.ShowErrorInfo(ex, "获取报文数据出错");
                return null;
            }
        }

        /// <summary>
        /// 读取xml选项文件，判断是否启用优化版
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ReadOptionXml()
        {
            // Result stays false unless a matching OptionName element supplies a value.
            bool _isOptn = false;
            XmlReader _reader = null;
            try
            {
                XmlDocument _doc = new XmlDocument();
                XmlReaderSettings _settings = new XmlReaderSettings();
                // Skipping comments keeps comment nodes out of ChildNodes, where the XmlElement
                // cast below would fail on them.
                _settings.IgnoreComments = true;
                // Option.xml is read from the application base directory; a missing file throws
                // and the method returns false.
                _reader = XmlReader.Create(AppDomain.CurrentDomain.BaseDirectory + @"Option.xml", _settings);
                _doc.Load(_reader);
                if (_doc.DocumentElement != null)
                {
                    // Every child of the root is cast to XmlElement, so a text node there throws
                    // and the method ends up returning false.
                    foreach (XmlElement nod in _doc.DocumentElement.ChildNodes)
                    {
                        if (!nod.Name.Equals("OptionName"))
                            continue;
                        // Every OptionName element is read and the last one wins; for example,
                        // values "true" and then "false" give false. A non-boolean text such as
                        // "1" or a missing OptionValue child throws, which also yields false.
                        _isOptn = Convert.ToBoolean(nod.SelectSingleNode("OptionValue").InnerText);
                    }
                    return _isOptn;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                // Any read or parse failure is treated as "option off" rather than reported.
                return false;
            }
            finally
            {
                // The reader is closed on every path, including after the catch returns.
                if (_reader != null)
                { _reader.Close(); }
            }
        }

        /// <summary>
        /// 设置报文key保存方式
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDataDealWith()
        {
            try
            {
                #region hzsbflag
                // The three steps run in this order; an exception in any step skips the ones after
                // it, while updates already made stay in place.
                Upd_hz_sbflag(_sbym);
                #endregion
                #region EwmData
                string _ewmcode = string.Empty;
                DataSet _ds = (DataSet)_data.GetDataSet("sbjc/EWMCode/GetData");
                try
                {
                    // Only the first cell of the first row is used; with no rows _ewmcode stays
                    // empty and that empty value is passed to ReturnEwmcode.
                    if (_ds != null && _ds.Tables.Count > 0 && _ds.Tables[0].Rows.Count > 0)
                    {
                        _ewmcodeValue = _ewmcode = _ds.Tables[0].Rows[0][0].ToString();
                    }
                }
                finally
                {
                    // The DataSet is disposed even if reading the cell throws.
                    if (_ds != null)
                    { _ds.Dispose(); }
                }
                // The value derived by ReturnEwmcode is written both by the sbjc/EWMCode/UpdData
                // query and to the enterprise information; _ewmcodeValue keeps the value as it was
                // read, not this derived one.
                string ret = ReturnEwmcode(_ewmcode);
                UpdEwmcode("sbjc/EWMCode/UpdData", ret);
                UpdSysinfEwmcode(ret);
                #endregion
                #region upd_bgdsbzt
                // Passes four query keys and the month to UpdBgdSbzt, which decides how they are
                // applied.
                UpdBgdSbzt("sbjc/Bgdsbzt/UpdData", "sbjc/Bgdsbzt/UpdDataAll", "sbjc/Bgdsbzt/UpdDataAllAll", "sbjc/Bgdsbzt/UpdDataAllAllAll", _sbym);
                #endregion
            }
            catch (Exception ex)
            {
                // The failure is shown to the user and swallowed, so callers cannot tell from the
                // return that the pass stopped early.
                CommonFuns.ShowErrorInfo(ex, "报文预处理发生错误");
                return;
            }
        }

        /// <summary>
        /// 生成申报报文数据
        /// </summary>
        /// <param name="list">报文定义列表</param>
        /// <returns>申报数据表、报文定义列表、报文数据</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object[] sbjc_sc_new(object[] list)
        {
            try
            {
                // Expects the two-slot array GetTableSbDeclare returns: slot 0 is the main list,
                // slot 1 the count list; a null or reshaped array throws and ends in the null
                // return.
                List<Declare> _sbcsb = (List<Declare>)list[0];
                List<Declare> _sbcsb_y = (List<Declare>)list[1];
                //企业信息表和参数表
                DataTable _syscifig = Creat_sb_ds();
                #region Van报文数据赋值
                foreach (Declare _hz_dd in _sbcsb)
                {
                    if (_hz_dd.PKKey == "ETDataQuery")
                        continue;
                    // Each main definition becomes a row of table name, key and priority; PKKey +
                    // "" turns a null key into an empty string.
                    _syscifig.Rows.Add(new object[] { _hz_dd.Table, _hz_dd.PKKey + "", _hz_dd.priority });
                }
                #endregion Van报文数据赋值

                StringBuilder _sb = new StringBuilder();
                foreach (Declare _sbdata in _sbcsb_y)
                {
                    if (_sbdata.PKKey == "ETDataQuery")
                        continue;
                    #region 累计申报条数计算 外链方式
                    // Joins one count query per definition with "union all", giving a single
                    // result set with one part per definition in list order.
                    if (_sb.Length > 0)
                        _sb.Append(@" union all ");
                    _sb.Append(Get_Count_YsbMx(_sbdata.Table, _sbdata.PKKey, _sbdata.WerCountKey, _sbym));
                    #endregion 累计申报条数计算 外链方式
                }
                // This query is built from Get_Count_YsbMx output for the month in _sbym, not from
                // a named query key.
                DataSet _ds = (DataSet)_data.GetDataSet(_sb.ToString());
                try
                {
                    if (_ds != null && _ds.Tables.Count > 0)
                    {
                        if (_ds.Tables[0].Rows.Count > 0)
                        {
                            #region 累计申报条数赋值
                            // Only when the count query returns rows are the declaration rows
                            // merged into the count table; columns the count table lacks are
                            // ignored, and that table then replaces the declaration table.
                            _ds.Tables[0].Merge(_syscifig, true, MissingSchemaAction.Ignore);
                            #endregion 累计申报条数赋值
                            _syscifig = (DataTable)_ds.Tables[0];
                            // The caller's slot 1 list is extended in place with the main
                            // definitions (count definitions first), so passing the same array
                            // again appends the main definitions a second time.
                            _sbcsb_y.AddRange(_sbcsb);
                            _sbcsb = _sbcsb_y;
                        }
                    }
                }
                finally
                {
                    if (_ds != null)
                    { _ds.Dispose(); }
                }

                // With no count rows, only the main list reaches SC_TssbInfoNew; otherwise the
                // combined list does.
                DataSet _dss = SC_TssbInfoNew(_sbcsb, "", new string[] { });
                // The result holds the declaration table, the definition list actually used and
                // the data set produced from it.
                object[] _result = { _syscifig, _sbcsb, _dss };
                return _result;
            }
            catch (Exception ex)
            {
                CommonFuns.ShowErrorInfo(ex, "文件报文数据生成发生错误");
                return null;
            }
        }


        #region 旧版内容

        /// <summary>
        /// 清单种类
        /// </summary>
        public List<string> jhOldField;
        /// <summary>
        /// 非税清单 心字段转换为申报字段
        /// </summary>
        public Dictionary<string, string> jhSbFieldDic;
        /// <summary>
        /// 非税清单 申报字段转换为心字段
        /// </summary>
        public Dictionary<string, string> jhFkFieldDic;

        /// <summary>
        /// 核注清单种类
        /// </summary>
        public List<string> hzOldField;
        /// <summary>
        /// 核注清单 心字段转换为申报字段
        /// </summary>
        public Dictionary<string, string> hzSbFieldDic;
        /// <summary>
        /// 核注字段 申报字段转换为心字段
        /// </summary>
        public Dictionary<string, string> hzFkFieldDic;

        #endregion

    }
}
