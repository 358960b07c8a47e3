/*
 * Reads one feedback package from the SBPath folder. It loads the first listed file whose name
 * contains "yzqfk" as XML and loads a companion data-table file into fkDataSet. It then takes
 * header fields from row 0 of the payment header table and validates the zone type. The zone type
 * sets SysInformation.fkType. After the user confirms on the UI thread, a dictionary of Declare
 * entries is built, one per target table, each with a dataset fetched through fkLogic. That
 * dictionary goes to Read_SCNewXML in decrypt mode or to Read_NewXML otherwise. The resulting Num
 * counts on each Declare feed a summary whose emptiness decides between ShowFeedbackResult and a
 * no-data message, and the shared errflag is checked after the read and set back to true when the
 * method ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ETRIMP_Common;
using ElraDor.Helper;
using System.Data.SqlClient;
using System.Data;
using System.Windows;
using ETRIMP_BusinessLogic;
using System.Xml;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel : ObservableObject
    {
        #region 依综保区类型读取相关数据

        /// <summary>
        /// 读取反馈
        /// </summary>
        /// <param name="listWjm">反馈文件名列表</param>
        public void FK_NewRead(List<string> listWjm)
        {
            // The whole read runs inside this try. Any exception, such as a file error or a
            // duplicate Dictionary.Add key, is only written to the exception log under FK_NewRead
            // and no message reaches the user. The finally block runs after every early return as
            // well.
            try
            {
                // Header-derived fields are cleared first so a run that stops early does not keep
                // values from the previous file. zoneType is not cleared here because it is either
                // assigned from the header row below or the method returns before using it.
                declarationType = string.Empty;  //报关类型
                declarantNo = string.Empty;  //报关员编号
                customsCode = string.Empty;  //海关编码
                bookingNo = string.Empty;  //订舱号
                // 报关单修改标志
                modifyFlag = string.Empty;
                // Zero and empty strings mean no related or modified declaration. The decrypt
                // summary near the end tests modifyFlag and relatedDeclNo against exactly these
                // reset values.
                relatedDeclNo = 0;
                xgGldYunnan = "";
                xgGldFace = "";
                ytskCount = 0;
                // A new DataSet per call matters because DataSet.ReadXml merges into tables that
                // already exist, so reusing the old instance would mix rows from an earlier
                // feedback file with this one.
                fkDataSet = new DataSet();
                ApplySystemMessage(fkLogic.ReadSystemMessageData());//刷新系统消息授权
                fkLogic.Upd_fk_path(SBPath);

                XmlDocument xmlDoc;
                xmlDoc = new XmlDocument();
                // Clearing XmlResolver stops XmlDocument from fetching external DTDs or entities
                // referenced inside the feedback file while it loads.
                xmlDoc.XmlResolver = null;

                // Only the first file name containing "yzqfk" is loaded; the match is
                // case-sensitive and the break ignores any later matches. If no name matches,
                // xmlDoc stays an empty document.
                foreach (string strWjm in listWjm)
                {
                    if (strWjm.IndexOf("yzqfk") != -1)
                    {
                        // The full path is SBPath, a forward slash and the listed file name.
                        xmlDoc.Load(SBPath + @"/" + strWjm);
                        break;
                    }
                }
                // xmlDoc was constructed above and is never null, so in practice this guard fires
                // when no matching file was loaded (InnerXml is empty) or when the data-table file
                // is absent under SBPath.
                if (xmlDoc == null || string.IsNullOrEmpty(xmlDoc.InnerXml) || !File.Exists(SBPath + C_S.File.yzqfkdatatable))
                {
                    // Dispatcher.Invoke runs the message method on the application's UI thread and
                    // blocks until it returns, so this method exits only after the message call
                    // has finished.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(ShowFeedbackFileMissing));
                    return;
                }
                //读数据集
                using (FileStream fs = new FileStream(SBPath + C_S.File.yzqfkdatatable, FileMode.Open))
                {
                    // ReadXml fills the fresh fkDataSet from the data-table file; the using block
                    // closes the stream before any of the checks below run.
                    fkDataSet.ReadXml(fs);
                }

                // The DataTableCollection indexer returns null for a missing table name, so this
                // chain stops on no tables, no payment header table, or a header table with zero
                // rows, before Rows[0] is touched.
                if (fkDataSet == null || fkDataSet.Tables.Count == 0 || fkDataSet.Tables[C_S.Table.付款单头表] == null || fkDataSet.Tables[C_S.Table.付款单头表].Rows.Count == 0)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(ShowFeedbackDataEmpty));
                    return;
                }
                // Only row 0 of the header table is consulted. Each optional column is read when
                // present, and otherwise its field keeps the empty value set above; DBNull cells
                // become empty strings through ToString.
                if (fkDataSet.Tables[C_S.Table.付款单头表].Columns.Contains("BGSLX"))
                    declarationType = fkDataSet.Tables[C_S.Table.付款单头表].Rows[0]["BGSLX"].ToString();	//报关类型
                if (fkDataSet.Tables[C_S.Table.付款单头表].Columns.Contains("BGYBH"))
                    declarantNo = fkDataSet.Tables[C_S.Table.付款单头表].Rows[0]["BGYBH"].ToString();	//报关员编号
                // Unlike declarationType and declarantNo, the customs code is trimmed.
                if (fkDataSet.Tables[C_S.Table.付款单头表].Columns.Contains("BGWHGS"))
                    customsCode = fkDataSet.Tables[C_S.Table.付款单头表].Rows[0]["BGWHGS"].ToString().Trim();	//海关编码
                // ZBQY is the only mandatory header column: without it the read stops with a
                // message, because zoneType drives every later branch.
                if (fkDataSet.Tables[C_S.Table.付款单头表].Columns.Contains("ZBQY"))
                    zoneType = fkDataSet.Tables[C_S.Table.付款单头表].Rows[0]["ZBQY"].ToString();	//综保区类型
                else
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(ShowZoneTypeMissing));
                    return;
                }

                // When IsTS is set, the zone type must appear in a text built from a fixed base
                // plus optional suffixes. Example: with IsHaveJyhxFunction true and
                // TheYzqFkTypeEnum not 松花江码头, the text is "碎壳检疫报关-检验货物"; a zoneType of "01" is not
                // contained, so the unsupported message is shown and the method returns.
                if (IsTS)
                {
                    StringBuilder Sb;
                    Sb = new StringBuilder("碎壳检疫");
                    if (GlobalSystemParam.IsHaveJyhxFunction) Sb.Append("报关-检验货物");
                    if (TheYzqFkTypeEnum == CommonEnum.YZQFKTypeEnum.松花江码头) Sb.Append("报关-检验货物");
                    // This is a substring test on the combined text. An empty zoneType is rejected
                    // explicitly because an empty string is contained in every string.
                    if (zoneType.Length == 0 || !Sb.ToString().Contains(zoneType))
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(ShowZoneTypeUnsupported));
                        return;
                    }
                }

                // The booking number prefers SHGB_BAH; DCH is used only when SHGB_BAH is absent,
                // and if neither column exists bookingNo stays empty.
                if (fkDataSet.Tables[C_S.Table.付款单头表].Columns.Contains("SHGB_BAH"))
                    bookingNo = fkDataSet.Tables[C_S.Table.付款单头表].Rows[0]["SHGB_BAH"].ToString(); //订舱号
                else if (fkDataSet.Tables[C_S.Table.付款单头表].Columns.Contains("DCH"))
                    bookingNo = fkDataSet.Tables[C_S.Table.付款单头表].Rows[0]["DCH"].ToString(); //订舱号
                // The modify flag and related declaration number are read only when both columns
                // exist. A file carrying just one of them leaves both at their reset values.
                if (fkDataSet.Tables[C_S.Table.付款单头表].Columns.Contains("XG_GLD_GGDLB") && fkDataSet.Tables[C_S.Table.付款单头表].Columns.Contains("XG_GLD_GGDH"))
                {
                    modifyFlag = fkDataSet.Tables[C_S.Table.付款单头表].Rows[0]["XG_GLD_GGDLB"].ToString().Trim();
                    relatedDeclNo = CommonFunctions.ToDecimal(fkDataSet.Tables[C_S.Table.付款单头表].Rows[0]["XG_GLD_GGDH"].ToString().Trim());
                }
                // Same pairing rule: both XG_GLD_YUNNAN and XG_GLD_FACE must be present before
                // either is read, and both values are trimmed.
                if (fkDataSet.Tables[C_S.Table.付款单头表].Columns.Contains("XG_GLD_YUNNAN") && fkDataSet.Tables[C_S.Table.付款单头表].Columns.Contains("XG_GLD_FACE"))
                {
                    xgGldYunnan = fkDataSet.Tables[C_S.Table.付款单头表].Rows[0]["XG_GLD_YUNNAN"].ToString().Trim();
                    xgGldFace = fkDataSet.Tables[C_S.Table.付款单头表].Rows[0]["XG_GLD_FACE"].ToString().Trim();
                }
                // Maps the zone code to the feedback side: "01" receiver, "02" sender, "03", "05"
                // and "06" both, "04" YLYRM. There is no default, so other codes such as "07" or
                // "09" leave SysInformation.fkType at whatever value it held before this call.
                switch (zoneType)
                {
                    case "01"://保税物流货物监管系统,收货人反馈
                        SysInformation.fkType = FkType.Receiver;
                        break;
                    case "02"://调拨类货物监管系统,发货人反馈
                        SysInformation.fkType = FkType.Sender;
                        break;
                    case "03"://审比单系统,两者都有
                    case "05":
                    case "06":
                        SysInformation.fkType = FkType.Both;
                        break;
                    case "04"://辽河码头
                        SysInformation.fkType = FkType.YLYRM;
                        break;
                }

                // The confirmation runs on the UI thread and its boxed result is unboxed to bool.
                // A negative answer marks the run as canceled and returns before any dataset is
                // fetched.
                if (!(bool)System.Windows.Application.Current.Dispatcher.Invoke(new Func<bool>(ConfirmFeedbackType)))
                {
                    isCanceled = true;
                    return;
                }

                // Keyed by table name and recreated each run. Dictionary.Add throws on a duplicate
                // key, so each branch below must register every table name once; a duplicate would
                // end the read in the catch block.
                declareDict = new Dictionary<string, Declare>();
                StringBuilder readSb = new StringBuilder();
                // scReadArgs gets seven slots even on the non-decrypt path, where it stays
                // unfilled and readArgs is used instead.
                scReadArgs = new object[7];
                // Decrypt mode registers the widest table set, including sender tables, and keys
                // child entries by paths such as "//统一编号". The normal path below keys them by
                // "//数据包编号" instead.
                if (isDecryptMode)
                {
                    //元数据
                    DataSet SC_DataSet1 = fkLogic.Sel_DataSet(C_S.Table.付款单头表, "");
                    // Every Sel_DataSet call passes an empty second argument. The numbering pairs
                    // SC_DataSetN with the Nth Add below, and that dataset becomes the Declare's
                    // target.
                    DataSet SC_DataSet2 = fkLogic.Sel_DataSet(C_S.Table.付款单体表, "");
                    DataSet SC_DataSet3 = fkLogic.Sel_DataSet(C_S.Table.报关单头表, "");
                    DataSet SC_DataSet4 = fkLogic.Sel_DataSet(C_S.Table.报关单体表, "");
                    DataSet SC_DataSet5 = fkLogic.Sel_DataSet(C_S.Table.报关单_集装箱表, "");
                    DataSet SC_DataSet6 = fkLogic.Sel_DataSet(C_S.Table.报关单_随附单证, "");
                    DataSet SC_DataSet7 = fkLogic.Sel_DataSet(C_S.Table.报关单集装箱附属表, "");
                    DataSet SC_DataSet8 = fkLogic.Sel_DataSet(C_S.Table.报关单商品表, "");
                    DataSet SC_DataSet9 = fkLogic.Sel_DataSet(C_S.Table.发货单头表, "");
                    DataSet SC_DataSet10 = fkLogic.Sel_DataSet(C_S.Table.发货单体表, "");
                    DataSet SC_DataSet11 = fkLogic.Sel_DataSet(C_S.Table.发货单_集装箱表, "");
                    DataSet SC_DataSet12 = fkLogic.Sel_DataSet(C_S.Table.发货单_集装箱附属表, "");
                    DataSet SC_DataSet13 = fkLogic.Sel_DataSet(C_S.Table.收货单头表, "");
                    DataSet SC_DataSet14 = fkLogic.Sel_DataSet(C_S.Table.收货单体表, "");
                    DataSet SC_DataSet15 = fkLogic.Sel_DataSet(C_S.Table.收货单_集装箱表, "");
                    DataSet SC_DataSet16 = fkLogic.Sel_DataSet(C_S.Table.收货单_集装箱附属表, "");
                    DataSet SC_DataSet17 = fkLogic.Sel_DataSet(C_S.Table.预约进区申请单, "");
                    DataSet SC_DataSet18 = fkLogic.Sel_DataSet(C_S.Table.预约进区车牌明细表, "");
                    DataSet SC_DataSet19 = fkLogic.Sel_DataSet(C_S.Table.预约出区申请单, "");
                    DataSet SC_DataSet20 = fkLogic.Sel_DataSet(C_S.Table.预约出区车牌明细表, "");
                    DataSet SC_DataSet21 = fkLogic.Sel_DataSet(C_S.Table.危险品随附单证表, "");
                    DataSet SC_DataSet22 = fkLogic.Sel_DataSet(C_S.Table.危险品标签表, "");
                    DataSet SC_DataSet23 = fkLogic.Sel_DataSet(C_S.Table.报关单_危险品表, "");
                    DataSet SC_DataSet24 = fkLogic.Sel_DataSet(C_S.Table.报关单_危险品总表, "");
                    DataSet SC_DataSet25 = fkLogic.Sel_DataSet(C_S.Table.报关单_危险品明细表, "");
                    DataSet SC_DataSet26 = fkLogic.Sel_DataSet(C_S.Table.报关单_危险品随附单证表, "");
                    DataSet SC_DataSet27 = fkLogic.Sel_DataSet(C_S.Table.关联报关单, "");
                    DataSet SC_DataSet28 = fkLogic.Sel_DataSet(C_S.Table.进口提货申请表, "");
                    DataSet SC_DataSet29 = fkLogic.Sel_DataSet(C_S.Table.提货车次明细表, "");
                    DataSet SC_DataSet30 = fkLogic.Sel_DataSet(C_S.Table.提货车次监管证件, "");
                    DataSet SC_DataSet31 = fkLogic.Sel_DataSet(C_S.Table.数据交换状态通知SJ, "");
                    DataSet SC_DataSet32 = fkLogic.Sel_DataSet(C_S.Table.数据交换状态通知SB, "");
                    DataSet SC_DataSet33 = fkLogic.Sel_DataSet(C_S.Table.数据交换状态通知P4, "");
                    DataSet SC_DataSet34 = fkLogic.Sel_DataSet(C_S.Table.数据交换状态通知XA, "");
                    DataSet SC_DataSet35 = fkLogic.Sel_DataSet(C_S.Table.数据交换状态通知M6, "");
                    DataSet SC_DataSet36 = fkLogic.Sel_DataSet(C_S.Table.数据交换状态通知W6, "");
                    DataSet SC_DataSet37 = fkLogic.Sel_DataSet(C_S.Table.数据交换状态通知X6, "");
                    DataSet SC_DataSet38 = fkLogic.Sel_DataSet(C_S.Table.数据交换状态通知Y6, "");
                    DataSet SC_DataSet39 = fkLogic.Sel_DataSet(C_S.Table.数据交换状态通知P6, "");
                    DataSet SC_DataSet40 = fkLogic.Sel_DataSet(C_S.Table.数据交换状态通知R6, "");
                    DataSet SC_DataSet41 = fkLogic.Sel_DataSet(C_S.Table.数据交换状态通知Z6, "");

                    // Each Declare takes an ID constant, the table name also used as the
                    // dictionary key, a display label, the dataset, and, for child tables,
                    // DeclareType.树 plus XPath-style key paths. Header-style entries use the
                    // shorter constructor without paths.
                    declareDict.Add(C_S.Table.付款单头表, new Declare(C_S.ID.yzqfkhzs, C_S.Table.付款单头表, "付款单头表XML", SC_DataSet1));
                    declareDict.Add(C_S.Table.付款单体表, new Declare(C_S.ID.yzqfkpzs, C_S.Table.付款单体表, "付款单体表XML", SC_DataSet2, DeclareType.树, new string[] { "//序号" }));
                    declareDict.Add(C_S.Table.报关单头表, new Declare(C_S.ID.DP_bgdhzs, C_S.Table.报关单头表, "报关头", SC_DataSet3));
                    declareDict.Add(C_S.Table.报关单体表, new Declare(C_S.ID.DP_bgdpzs, C_S.Table.报关单体表, "报关单体表XML", SC_DataSet4, DeclareType.树, new string[] { "//统一编号" }));
                    // Container and commodity entries use two key paths, pairing the unified
                    // number with the container number or the commodity sequence.
                    declareDict.Add(C_S.Table.报关单_集装箱表, new Declare(C_S.ID.DP_bgdjzxs, C_S.Table.报关单_集装箱表, "报关体子项", SC_DataSet5, DeclareType.树, new string[] { "//统一编号", "//集装箱号" }));
                    declareDict.Add(C_S.Table.报关单_随附单证, new Declare(C_S.ID.DP_bgdsfzs, C_S.Table.报关单_随附单证, "报关单_随附单证XML", SC_DataSet6, DeclareType.树, new string[] { "//统一编号" }));
                    declareDict.Add(C_S.Table.报关单集装箱附属表, new Declare(C_S.ID.DP_bgdjzxfss, C_S.Table.报关单集装箱附属表, "报关单集装箱附属表XML", SC_DataSet7, DeclareType.树, new string[] { "//统一编号", "//集装箱号" }));
                    declareDict.Add(C_S.Table.报关单商品表, new Declare(C_S.ID.DP_bgdspzs, C_S.Table.报关单商品表, "报关单商品表XML", SC_DataSet8, DeclareType.树, new string[] { "//统一编号", "//商品序号" }));
                    //发货人相关表数据集
                    declareDict.Add(C_S.Table.发货单头表, new Declare(C_S.ID.Deliver_DHZS_Declare, C_S.Table.发货单头表, "发货头", SC_DataSet9));
                    // Sender tables appear only in decrypt mode. The normal path registers
                    // receiver tables, under different ID constants, but no sender tables.
                    declareDict.Add(C_S.Table.发货单体表, new Declare(C_S.ID.Deliver_DPZS_Declare, C_S.Table.发货单体表, "发货单体表XML", SC_DataSet10, DeclareType.树, new string[] { "//箱号" }));
                    declareDict.Add(C_S.Table.发货单_集装箱表, new Declare(C_S.ID.Deliver_DJZXZS_Declare, C_S.Table.发货单_集装箱表, "发货箱", SC_DataSet11, DeclareType.树, new string[] { "//箱号" }));
                    declareDict.Add(C_S.Table.发货单_集装箱附属表, new Declare(C_S.ID.Deliver_FJSZS_Declare, C_S.Table.发货单_集装箱附属表, "发货附数", SC_DataSet12, DeclareType.树, new string[] { "//箱号" }));

                    declareDict.Add(C_S.Table.收货单头表, new Declare(C_S.ID.Receiver_SHDHZS_Declare, C_S.Table.收货单头表, "收货单头", SC_DataSet13));
                    declareDict.Add(C_S.Table.收货单体表, new Declare(C_S.ID.Receiver_SHDPZS_Declare, C_S.Table.收货单体表, "收货单体表XML", SC_DataSet14, DeclareType.树, new string[] { "//箱号" }));
                    declareDict.Add(C_S.Table.收货单_集装箱表, new Declare(C_S.ID.Receiver_SHDJZXZS_Declare, C_S.Table.收货单_集装箱表, "收货单箱表", SC_DataSet15, DeclareType.树, new string[] { "//箱号" }));
                    declareDict.Add(C_S.Table.收货单_集装箱附属表, new Declare(C_S.ID.Receiver_SHDJZXFSS_Declare, C_S.Table.收货单_集装箱附属表, "收货单附数", SC_DataSet16, DeclareType.树, new string[] { "//箱号" }));


                    // Several entries share the label "订单状态反馈XML" while keeping distinct table
                    // names, so only the table name tells them apart as dictionary keys.
                    declareDict.Add(C_S.Table.预约进区申请单, new Declare(C_S.ID.Yzjqsqdhzs_Declare, C_S.Table.预约进区申请单, "订单状态反馈XML", SC_DataSet17));
                    declareDict.Add(C_S.Table.预约进区车牌明细表, new Declare(C_S.ID.Yzjqsqcpmxs_Declare, C_S.Table.预约进区车牌明细表, "订单状态反馈XML", SC_DataSet18, DeclareType.树, new string[] { "//申报受理编号" }));
                    declareDict.Add(C_S.Table.预约出区申请单, new Declare(C_S.ID.Yzcqsqdhzs_Declare, C_S.Table.预约出区申请单, "订单状态反馈XML", SC_DataSet19));
                    declareDict.Add(C_S.Table.预约出区车牌明细表, new Declare(C_S.ID.Yzcqsqcpmxs_Declare, C_S.Table.预约出区车牌明细表, "订单状态反馈XML", SC_DataSet20, DeclareType.树, new string[] { "//申报受理编号" }));
                    declareDict.Add(C_S.Table.危险品随附单证表, new Declare(C_S.ID.YZJKWXPSF_Declare, C_S.Table.危险品随附单证表, "危险品随附单证表", SC_DataSet21));
                    declareDict.Add(C_S.Table.危险品标签表, new Declare(C_S.ID.YZJKWXPBQ_Declare, C_S.Table.危险品标签表, "危险品标签表", SC_DataSet22));
                    declareDict.Add(C_S.Table.报关单_危险品表, new Declare(C_S.ID.BGDWXP_Declare, C_S.Table.报关单_危险品表, "报关单危险品表", SC_DataSet23));
                    declareDict.Add(C_S.Table.报关单_危险品总表, new Declare(C_S.ID.BGDWXPZB_Declare, C_S.Table.报关单_危险品总表, "报关单危险品总表", SC_DataSet24));
                    declareDict.Add(C_S.Table.报关单_危险品明细表, new Declare(C_S.ID.BGDWXPMX_Declare, C_S.Table.报关单_危险品明细表, "报关单危险品明细表", SC_DataSet25));
                    declareDict.Add(C_S.Table.报关单_危险品随附单证表, new Declare(C_S.ID.BGDWXPSFDZ_Declare, C_S.Table.报关单_危险品随附单证表, "报关单危险品随附单证表", SC_DataSet26));
                    declareDict.Add(C_S.Table.关联报关单, new Declare(C_S.ID.BGDGLBGD_Declare, C_S.Table.关联报关单, "关联报关单", SC_DataSet27));

                    declareDict.Add(C_S.Table.进口提货申请表, new Declare(C_S.ID.JKTHSQ_DP_Submit, C_S.Table.进口提货申请表, "进口提货申请XML", SC_DataSet28));
                    declareDict.Add(C_S.Table.提货车次明细表, new Declare(C_S.ID.JKTHCCMX_DP_Submit, C_S.Table.提货车次明细表, "进口提货申请XML", SC_DataSet29));
                    declareDict.Add(C_S.Table.提货车次监管证件, new Declare(C_S.ID.TH_JGZJ_DP_Submit, C_S.Table.提货车次监管证件, "进口提货申请XML", SC_DataSet30));
                    // Every status-notice table from SJ to Z6 is registered unconditionally here,
                    // unlike the normal path where P6 depends on IsHaveJyhxFunction.
                    declareDict.Add(C_S.Table.数据交换状态通知SJ, new Declare(C_S.ID.SJZT_Declare, C_S.Table.数据交换状态通知SJ, "数据交换状态通知SJ", SC_DataSet31));
                    declareDict.Add(C_S.Table.数据交换状态通知SB, new Declare(C_S.ID.SBZT_Declare, C_S.Table.数据交换状态通知SB, "数据交换状态通知SB", SC_DataSet32));
                    declareDict.Add(C_S.Table.数据交换状态通知P4, new Declare(C_S.ID.P4ZT_Declare, C_S.Table.数据交换状态通知P4, "数据交换状态通知P4", SC_DataSet33));
                    declareDict.Add(C_S.Table.数据交换状态通知XA, new Declare(C_S.ID.XAZT_Declare, C_S.Table.数据交换状态通知XA, "数据交换状态通知XA", SC_DataSet34));
                    declareDict.Add(C_S.Table.数据交换状态通知M6, new Declare(C_S.ID.M6ZT_Declare, C_S.Table.数据交换状态通知M6, "数据交换状态通知M6", SC_DataSet35));
                    declareDict.Add(C_S.Table.数据交换状态通知W6, new Declare(C_S.ID.W6ZT_Declare, C_S.Table.数据交换状态通知W6, "数据交换状态通知W6", SC_DataSet36));
                    declareDict.Add(C_S.Table.数据交换状态通知X6, new Declare(C_S.ID.X6ZT_Declare, C_S.Table.数据交换状态通知X6, "数据交换状态通知X6", SC_DataSet37));
                    declareDict.Add(C_S.Table.数据交换状态通知Y6, new Declare(C_S.ID.Y6ZT_Declare, C_S.Table.数据交换状态通知Y6, "数据交换状态通知Y6", SC_DataSet38));
                    declareDict.Add(C_S.Table.数据交换状态通知P6, new Declare(C_S.ID.P6ZT_Declare, C_S.Table.数据交换状态通知P6, "数据交换状态通知P6", SC_DataSet39));
                    declareDict.Add(C_S.Table.数据交换状态通知R6, new Declare(C_S.ID.R6ZT_Declare, C_S.Table.数据交换状态通知R6, "数据交换状态通知R6", SC_DataSet40));
                    declareDict.Add(C_S.Table.数据交换状态通知Z6, new Declare(C_S.ID.Z6ZT_Declare, C_S.Table.数据交换状态通知Z6, "数据交换状态通知Z6", SC_DataSet41));

                    // The slot order is positional and must match what Read_SCNewXML reads: path,
                    // loaded document, declare dictionary, a false flag, the shared readSb
                    // builder, zoneType and bookingNo.
                    scReadArgs[0] = SBPath;
                    scReadArgs[1] = xmlDoc;
                    scReadArgs[2] = declareDict;
                    scReadArgs[3] = false;
                    scReadArgs[4] = readSb;
                    scReadArgs[5] = zoneType;
                    scReadArgs[6] = bookingNo;

                    // Read_SCNewXML works on the entries in declareDict. Their Num values are read
                    // back below to build the summary.
                    Read_SCNewXML(scReadArgs);
                }
                else
                {
                    // Zone codes "07" and "09" register only six entries, all keyed by "//数据包编号".
                    // Every other zone code takes the full list in the else branch.
                    if (zoneType == "07" || zoneType == "09")
                    {
                        var SC_DataSet1 = fkLogic.Sel_DataSet(C_S.Table.付款单头表, "");
                        var SC_DataSet2 = fkLogic.Sel_DataSet(C_S.Table.付款单体表, "");
                        var SC_DataSet3 = fkLogic.Sel_DataSet(C_S.Table.关联报关单, "");
                        var SC_DataSet4 = fkLogic.Sel_DataSet(C_S.Table.进口提货申请表, "");
                        var SC_DataSet5 = fkLogic.Sel_DataSet(C_S.Table.提货车次明细表, "");
                        var SC_DataSet6 = fkLogic.Sel_DataSet(C_S.Table.提货车次监管证件, "");
                        declareDict.Add(C_S.Table.付款单头表, new Declare(C_S.ID.yzqfkhzs, C_S.Table.付款单头表, "付款单头表XML", SC_DataSet1));
                        declareDict.Add(C_S.Table.付款单体表, new Declare(C_S.ID.yzqfkpzs, C_S.Table.付款单体表, "付款单体表XML", SC_DataSet2, DeclareType.树, new string[] { "//数据包编号" }));
                        declareDict.Add(C_S.Table.报关单头表, new Declare(C_S.ID.DP_bgdhzs, C_S.Table.报关单头表, "报关头", SC_DataSet3));
                        declareDict.Add(C_S.Table.报关单体表, new Declare(C_S.ID.DP_bgdpzs, C_S.Table.报关单体表, "报关单体表XML", SC_DataSet4, DeclareType.树, new string[] { "//数据包编号" }));
                        declareDict.Add(C_S.Table.报关单_集装箱表, new Declare(C_S.ID.DP_bgdjzxs, C_S.Table.报关单_集装箱表, "报关体子项", SC_DataSet5, DeclareType.树, new string[] { "//数据包编号", "//集装箱号" }));
                        declareDict.Add(C_S.Table.报关单_随附单证, new Declare(C_S.ID.DP_bgdsfzs, C_S.Table.报关单_随附单证, "报关单_随附单证XML", SC_DataSet6, DeclareType.树, new string[] { "//数据包编号" }));
                    }
                    else
                    {
                        // The full normal-mode list holds 38 entries, or 39 when P6 is added. It
                        // covers declaration, receiver, booking, hazardous goods, real-time
                        // message, status-notice and pickup tables.
                        var SC_DataSet1 = fkLogic.Sel_DataSet(C_S.Table.付款单头表, "");
                        var SC_DataSet2 = fkLogic.Sel_DataSet(C_S.Table.付款单体表, "");
                        var SC_DataSet3 = fkLogic.Sel_DataSet(C_S.Table.报关单头表, "");
                        var SC_DataSet4 = fkLogic.Sel_DataSet(C_S.Table.报关单体表, "");
                        var SC_DataSet5 = fkLogic.Sel_DataSet(C_S.Table.报关单_集装箱表, "");
                        var SC_DataSet6 = fkLogic.Sel_DataSet(C_S.Table.报关单_随附单证, "");
                        var SC_DataSet7 = fkLogic.Sel_DataSet(C_S.Table.报关单集装箱附属表, "");
                        var SC_DataSet8 = fkLogic.Sel_DataSet(C_S.Table.报关单商品表, "");
                        var SC_DataSet9 = fkLogic.Sel_DataSet(C_S.Table.收货单头表, "");
                        var SC_DataSet10 = fkLogic.Sel_DataSet(C_S.Table.收货单体表, "");
                        var SC_DataSet11 = fkLogic.Sel_DataSet(C_S.Table.收货单_集装箱表, "");
                        var SC_DataSet12 = fkLogic.Sel_DataSet(C_S.Table.收货单_集装箱附属表, "");
                        var SC_DataSet13 = fkLogic.Sel_DataSet(C_S.Table.预约进区申请单, "");
                        var SC_DataSet14 = fkLogic.Sel_DataSet(C_S.Table.预约进区车牌明细表, "");
                        var SC_DataSet15 = fkLogic.Sel_DataSet(C_S.Table.预约出区申请单, "");
                        var SC_DataSet16 = fkLogic.Sel_DataSet(C_S.Table.预约出区车牌明细表, "");
                        var SC_DataSet17 = fkLogic.Sel_DataSet(C_S.Table.危险品随附单证表, "");
                        var SC_DataSet18 = fkLogic.Sel_DataSet(C_S.Table.危险品标签表, "");
                        var SC_DataSet19 = fkLogic.Sel_DataSet(C_S.Table.报关单_危险品表, "");
                        var SC_DataSet20 = fkLogic.Sel_DataSet(C_S.Table.报关单_危险品总表, "");
                        var SC_DataSet21 = fkLogic.Sel_DataSet(C_S.Table.报关单_危险品明细表, "");
                        var SC_DataSet22 = fkLogic.Sel_DataSet(C_S.Table.报关单_危险品随附单证表, "");
                        var SC_DataSet23 = fkLogic.Sel_DataSet(C_S.Table.关联报关单, "");
                        var SC_DataSet24 = fkLogic.Sel_DataSet(C_S.Table.实时动态消息表, "");
                        var SC_DataSet25 = fkLogic.Sel_DataSet(C_S.Table.动态消息明细表, "");
                        var SC_DataSet26 = fkLogic.Sel_DataSet(C_S.Table.数据交换状态通知SJ, "");
                        var SC_DataSet27 = fkLogic.Sel_DataSet(C_S.Table.数据交换状态通知SB, "");
                        var SC_DataSet28 = fkLogic.Sel_DataSet(C_S.Table.数据交换状态通知P4, "");
                        var SC_DataSet29 = fkLogic.Sel_DataSet(C_S.Table.数据交换状态通知XA, "");
                        var SC_DataSet30 = fkLogic.Sel_DataSet(C_S.Table.数据交换状态通知M6, "");
                        var SC_DataSet31 = fkLogic.Sel_DataSet(C_S.Table.数据交换状态通知W6, "");
                        var SC_DataSet32 = fkLogic.Sel_DataSet(C_S.Table.数据交换状态通知X6, "");
                        var SC_DataSet33 = fkLogic.Sel_DataSet(C_S.Table.数据交换状态通知Y6, "");
                        var SC_DataSet34 = fkLogic.Sel_DataSet(C_S.Table.数据交换状态通知P6, "");
                        var SC_DataSet35 = fkLogic.Sel_DataSet(C_S.Table.数据交换状态通知R6, "");
                        var SC_DataSet36 = fkLogic.Sel_DataSet(C_S.Table.数据交换状态通知Z6, "");
                        var SC_DataSet37 = fkLogic.Sel_DataSet(C_S.Table.进口提货申请表, "");
                        var SC_DataSet38 = fkLogic.Sel_DataSet(C_S.Table.提货车次明细表, "");
                        var SC_DataSet39 = fkLogic.Sel_DataSet(C_S.Table.提货车次监管证件, "");
                        declareDict.Add(C_S.Table.付款单头表, new Declare(C_S.ID.yzqfkhzs, C_S.Table.付款单头表, "付款单头表XML", SC_DataSet1));
                        declareDict.Add(C_S.Table.付款单体表, new Declare(C_S.ID.yzqfkpzs, C_S.Table.付款单体表, "付款单体表XML", SC_DataSet2, DeclareType.树, new string[] { "//数据包编号" }));
                        declareDict.Add(C_S.Table.报关单头表, new Declare(C_S.ID.DP_bgdhzs, C_S.Table.报关单头表, "报关头", SC_DataSet3));
                        declareDict.Add(C_S.Table.报关单体表, new Declare(C_S.ID.DP_bgdpzs, C_S.Table.报关单体表, "报关单体表XML", SC_DataSet4, DeclareType.树, new string[] { "//数据包编号" }));
                        declareDict.Add(C_S.Table.报关单_集装箱表, new Declare(C_S.ID.DP_bgdjzxs, C_S.Table.报关单_集装箱表, "报关体子项", SC_DataSet5, DeclareType.树, new string[] { "//数据包编号", "//集装箱号" }));
                        declareDict.Add(C_S.Table.报关单_随附单证, new Declare(C_S.ID.DP_bgdsfzs, C_S.Table.报关单_随附单证, "报关单_随附单证XML", SC_DataSet6, DeclareType.树, new string[] { "//数据包编号" }));
                        declareDict.Add(C_S.Table.报关单集装箱附属表, new Declare(C_S.ID.DP_bgdjzxfss, C_S.Table.报关单集装箱附属表, "报关单集装箱附属表XML", SC_DataSet7, DeclareType.树, new string[] { "//数据包编号" }));
                        declareDict.Add(C_S.Table.报关单商品表, new Declare(C_S.ID.DP_bgdspzs, C_S.Table.报关单商品表, "报关单商品表XML", SC_DataSet8, DeclareType.树, new string[] { "//数据包编号", "//商品序号" }));

                        declareDict.Add(C_S.Table.收货单头表, new Declare(C_S.ID.DP_SHDHZS_Rece, C_S.Table.收货单头表, "收货单头表", SC_DataSet9));
                        declareDict.Add(C_S.Table.收货单体表, new Declare(C_S.ID.DP_SHDPZS_Rece, C_S.Table.收货单体表, "收货单体表XML", SC_DataSet10, DeclareType.树, new string[] { "//数据包编号" }));
                        declareDict.Add(C_S.Table.收货单_集装箱表, new Declare(C_S.ID.DP_SHDJZXZS_Rece, C_S.Table.收货单_集装箱表, "收货单_集装箱表XML", SC_DataSet11, DeclareType.树, new string[] { "//数据包编号" }));
                        declareDict.Add(C_S.Table.收货单_集装箱附属表, new Declare(C_S.ID.DP_SHDJZXFSS_Rece, C_S.Table.收货单_集装箱附属表, "收货单_集装箱附属表XML", SC_DataSet12, DeclareType.树, new string[] { "//数据包编号" }));
                        declareDict.Add(C_S.Table.预约进区申请单, new Declare(C_S.ID.Yzjqsqdhzs_Declare, C_S.Table.预约进区申请单, "订单状态反馈XML", SC_DataSet13));
                        declareDict.Add(C_S.Table.预约进区车牌明细表, new Declare(C_S.ID.Yzjqsqcpmxs_Declare, C_S.Table.预约进区车牌明细表, "订单状态反馈XML", SC_DataSet14, DeclareType.树, new string[] { "//数据包编号" }));
                        declareDict.Add(C_S.Table.预约出区申请单, new Declare(C_S.ID.Yzcqsqdhzs_Declare, C_S.Table.预约出区申请单, "订单状态反馈XML", SC_DataSet15));
                        declareDict.Add(C_S.Table.预约出区车牌明细表, new Declare(C_S.ID.Yzcqsqcpmxs_Declare, C_S.Table.预约出区车牌明细表, "订单状态反馈XML", SC_DataSet16, DeclareType.树, new string[] { "//数据包编号" }));
                        declareDict.Add(C_S.Table.危险品随附单证表, new Declare(C_S.ID.YZJKWXPSF_Declare, C_S.Table.危险品随附单证表, "危险品随附单证表", SC_DataSet17));
                        declareDict.Add(C_S.Table.危险品标签表, new Declare(C_S.ID.YZJKWXPBQ_Declare, C_S.Table.危险品标签表, "危险品标签表", SC_DataSet18));
                        declareDict.Add(C_S.Table.报关单_危险品表, new Declare(C_S.ID.BGDWXP_Declare, C_S.Table.报关单_危险品表, "报关单危险品表", SC_DataSet19));
                        declareDict.Add(C_S.Table.报关单_危险品总表, new Declare(C_S.ID.BGDWXPZB_Declare, C_S.Table.报关单_危险品总表, "报关单危险品总表", SC_DataSet20));
                        declareDict.Add(C_S.Table.报关单_危险品明细表, new Declare(C_S.ID.BGDWXPMX_Declare, C_S.Table.报关单_危险品明细表, "报关单危险品明细表", SC_DataSet21));
                        declareDict.Add(C_S.Table.报关单_危险品随附单证表, new Declare(C_S.ID.BGDWXPSFDZ_Declare, C_S.Table.报关单_危险品随附单证表, "报关单危险品随附单证表", SC_DataSet22));
                        declareDict.Add(C_S.Table.关联报关单, new Declare(C_S.ID.BGDGLBGD_Declare, C_S.Table.关联报关单, "关联报关单", SC_DataSet23));
                        declareDict.Add(C_S.Table.实时动态消息表, new Declare(C_S.ID.SSDTXX_Declare, C_S.Table.实时动态消息表, "实时动态消息", SC_DataSet24));
                        declareDict.Add(C_S.Table.动态消息明细表, new Declare(C_S.ID.DTXXMX_Declare, C_S.Table.动态消息明细表, "动态消息明细", SC_DataSet25));
                        declareDict.Add(C_S.Table.数据交换状态通知SJ, new Declare(C_S.ID.SJZT_Declare, C_S.Table.数据交换状态通知SJ, "数据交换状态通知SJ", SC_DataSet26));
                        declareDict.Add(C_S.Table.数据交换状态通知SB, new Declare(C_S.ID.SBZT_Declare, C_S.Table.数据交换状态通知SB, "数据交换状态通知SB", SC_DataSet27));
                        declareDict.Add(C_S.Table.数据交换状态通知P4, new Declare(C_S.ID.P4ZT_Declare, C_S.Table.数据交换状态通知P4, "数据交换状态通知P4", SC_DataSet28));
                        declareDict.Add(C_S.Table.数据交换状态通知XA, new Declare(C_S.ID.XAZT_Declare, C_S.Table.数据交换状态通知XA, "数据交换状态通知XA", SC_DataSet29));
                        declareDict.Add(C_S.Table.数据交换状态通知M6, new Declare(C_S.ID.M6ZT_Declare, C_S.Table.数据交换状态通知M6, "数据交换状态通知M6", SC_DataSet30));
                        declareDict.Add(C_S.Table.数据交换状态通知W6, new Declare(C_S.ID.W6ZT_Declare, C_S.Table.数据交换状态通知W6, "数据交换状态通知W6", SC_DataSet31));
                        declareDict.Add(C_S.Table.数据交换状态通知X6, new Declare(C_S.ID.X6ZT_Declare, C_S.Table.数据交换状态通知X6, "数据交换状态通知X6", SC_DataSet32));
                        declareDict.Add(C_S.Table.数据交换状态通知Y6, new Declare(C_S.ID.Y6ZT_Declare, C_S.Table.数据交换状态通知Y6, "数据交换状态通知Y6", SC_DataSet33));
                        // P6 is registered only when IsHaveJyhxFunction is true, although its
                        // dataset is fetched above either way.
                        if (GlobalSystemParam.IsHaveJyhxFunction)
                            declareDict.Add(C_S.Table.数据交换状态通知P6, new Declare(C_S.ID.P6ZT_Declare, C_S.Table.数据交换状态通知P6, "数据交换状态通知P6", SC_DataSet34));
                        declareDict.Add(C_S.Table.数据交换状态通知R6, new Declare(C_S.ID.R6ZT_Declare, C_S.Table.数据交换状态通知R6, "数据交换状态通知R6", SC_DataSet35));
                        declareDict.Add(C_S.Table.数据交换状态通知Z6, new Declare(C_S.ID.Z6ZT_Declare, C_S.Table.数据交换状态通知Z6, "数据交换状态通知Z6", SC_DataSet36));
                        declareDict.Add(C_S.Table.进口提货申请表, new Declare(C_S.ID.JKTHSQ_DP_Submit, C_S.Table.进口提货申请表, "进口提货申请XML", SC_DataSet37));
                        declareDict.Add(C_S.Table.提货车次明细表, new Declare(C_S.ID.JKTHCCMX_DP_Submit, C_S.Table.提货车次明细表, "进口提货申请XML", SC_DataSet38));

                        declareDict.Add(C_S.Table.提货车次监管证件, new Declare(C_S.ID.TH_JGZJ_DP_Submit, C_S.Table.提货车次监管证件, "进口提货申请XML", SC_DataSet39));
                    }

                    //读取付款单反馈的数据和其他数据
                    readArgs = new object[3];
                    // readArgs carries only path, document and dictionary. Unlike the decrypt
                    // call, readSb, zoneType and bookingNo are not passed.
                    readArgs[0] = SBPath;
                    readArgs[1] = xmlDoc;
                    readArgs[2] = declareDict;
                    Read_NewXML(readArgs);
                }

                // A false errflag after the reader returns is treated as a failed read: the
                // failure message is shown and no summary is built.
                if (!errflag)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(ShowReadFailed));
                    return;
                }

                // isFeedbackShowing is raised before the summary is built and lowered again only
                // when the summary turns out empty.
                isFeedbackShowing = true;
                if (isDecryptMode)
                {
                    #region 解密数据时只更新相关的表
                    StringBuilder strbldTitle = new StringBuilder();
                    // In decrypt mode these five tables are left out of the summary even when rows
                    // were read for them.
                    List<string> tablist = new List<string>() { C_S.Table.付款单头表, C_S.Table.付款单体表, C_S.Table.提货车次明细表, C_S.Table.提货车次监管证件, C_S.Table.进口提货申请表 };

                    foreach (Declare item in declareDict.Values)
                    {
                        // Tables with a zero Num are skipped, so only tables that received data
                        // produce a line.
                        if (!tablist.Contains(item.TabName) && item.Num != 0)
                        {
                            // The label is padded to 13 characters with full-width spaces and the
                            // count to 6 with ASCII spaces. Example: a 5-character label with Num
                            // 3 gives two full-width spaces, the label and 8 more full-width
                            // spaces, two full-width spaces, then "3" and five spaces.
                            strbldTitle.Append("　　" + item.TabMean.PadRight(13, '　') + "　　" + item.Num.ToString().PadRight(6, ' ') + "\n");
                        }
                    }
                    // Only one of these three extra lines is added, tested in order. For YLYRM the
                    // M6 key is read here without a ContainsKey check, so M6 must be registered in
                    // the decrypt branch.
                    if (SysInformation.fkType == FkType.YLYRM)
                        strbldTitle.Append("　　" + declareDict[C_S.Table.数据交换状态通知M6].TabMean.PadRight(13, '　') + "　　" + "-1".PadRight(6, ' ') + "\n");
                    else if (File.Exists(SBPath + C_S.File.jyhxzbqfk) && declareDict.ContainsKey(C_S.Table.数据交换状态通知XA) && declareDict[C_S.Table.数据交换状态通知XA].Num == 0)
                        strbldTitle.Append("　　" + declareDict[C_S.Table.数据交换状态通知XA].TabMean.PadRight(13, '　') + "　　" + "-1".PadRight(6, ' ') + "\n");
                    else if (SysInformation.fkType == FkType.YZJMT && declareDict.ContainsKey(C_S.Table.实时动态消息表) && declareDict[C_S.Table.实时动态消息表].Num == 0)
                        strbldTitle.Append("　　" + declareDict[C_S.Table.实时动态消息表].TabMean.PadRight(13, '　') + "　　" + "-1".PadRight(6, ' ') + "\n");
                    // Added when a modify flag or a non-zero related declaration number came from
                    // the header, with "-1" in the count column. This check exists only in decrypt
                    // mode.
                    if (modifyFlag != "" || relatedDeclNo != 0)
                        strbldTitle.Append("　　" + C_S.Table.XG_GLD_GGDH.PadRight(13, '　') + "　　" + "-1".PadRight(6, ' ') + "\n");

                    isFeedbackShowing = true;
                    // Only whether any line was appended decides the outcome here; the text itself
                    // is not passed to ShowFeedbackResult.
                    if (strbldTitle.ToString() != "")
                    {
                        // Called directly on the current thread, not through the Dispatcher like
                        // the other messages.
                        ShowFeedbackResult();
                    }
                    else
                    {
                        // With nothing to list, the decrypt-specific message is shown and
                        // isFeedbackShowing is reset.
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(ShowDecryptNoData));
                        isFeedbackShowing = false;
                    }

                    #endregion
                }
                else
                {
                    StringBuilder strbldTitle = new StringBuilder();
                    foreach (Declare item in declareDict.Values)
                    {
                        // The normal path excludes only the two payment tables, so pickup tables
                        // that received data are listed, unlike in decrypt mode.
                        if (!C_S.Table.付款单头表.Equals(item.TabName) && !C_S.Table.付款单体表.Equals(item.TabName) && item.Num != 0)
                        {
                            strbldTitle.Append("　　" + item.TabMean.PadRight(13, '　') + "　　" + item.Num.ToString().PadRight(6, ' ') + "\n");
                        }
                    }

                    // Unlike decrypt mode, the YLYRM case here first checks that M6 is registered,
                    // and the file-based case tests the X6 notice where decrypt mode tests XA.
                    // YLYRM adds its "-1" line regardless of counts; the other two add it only
                    // when their table's Num is zero.
                    if (SysInformation.fkType == FkType.YLYRM && declareDict.ContainsKey(C_S.Table.数据交换状态通知M6))
                        strbldTitle.Append("　　" + declareDict[C_S.Table.数据交换状态通知M6].TabMean.PadRight(13, '　') + "　　" + "-1".PadRight(6, ' ') + "\n");
                    else if (File.Exists(SBPath + C_S.File.jyhxzbqfk) && declareDict.ContainsKey(C_S.Table.数据交换状态通知X6) && declareDict[C_S.Table.数据交换状态通知X6].Num == 0)
                        strbldTitle.Append("　　" + declareDict[C_S.Table.数据交换状态通知X6].TabMean.PadRight(13, '　') + "　　" + "-1".PadRight(6, ' ') + "\n");
                    else if (SysInformation.fkType == FkType.YZJMT && declareDict.ContainsKey(C_S.Table.实时动态消息表) && declareDict[C_S.Table.实时动态消息表].Num == 0)
                        strbldTitle.Append("　　" + declareDict[C_S.Table.实时动态消息表].TabMean.PadRight(13, '　') + "　　" + "-1".PadRight(6, ' ') + "\n");

                    isFeedbackShowing = true;
                    // Same emptiness test as in decrypt mode.
                    if (strbldTitle.ToString() != "")
                    {
                        ShowFeedbackResult();
                    }
                    else
                    {
                        // Empty-summary handling matches decrypt mode but shows the normal no-data
                        // message.
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(ShowNoFeedbackData));
                        isFeedbackShowing = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged only. The user gets no message, and isFeedbackShowing
                // keeps whatever value it had when the exception was thrown.
                CommonFunctions.WriteExceptionLog(ex, C_S.MethodName.FK_NewRead);
            }
            finally
            {
                // errflag is set back to true on every exit, including early returns and
                // exceptions, so the check above sees false only if it was cleared after this
                // method last ended.
                errflag = true;
            }
        }

        #endregion
    }
}
