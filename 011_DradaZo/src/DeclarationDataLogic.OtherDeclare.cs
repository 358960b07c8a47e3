/*
 * Prepares and sends a declaration for one declare type (`_sbType`), month (`sb_ym`) and batch
 * (`sb_pc`). `OtherDeclare` copies its arguments into shared instance state and picks one of two
 * descriptor families, `DeclareWM` or `Declare`, by `GlobalSystemParam.CurrentSBVersionType`. Its
 * switch adds one or two detail descriptors after the summary descriptor, and also sets
 * `GlobalSystemParam.YcsbTabName`, `YcsbTabType` and often `DeclarationMode`. It then calls the
 * matching `XxsbDeclareSetDataDealWith*` method to renumber every detail row, and only after that
 * sends the data. When element 0 of the send result is false, each detail table gets its declared
 * flag set. The two numbering methods share the same steps and differ only in the descriptor type
 * they walk.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using HtmlAgilityPack;
using Microsoft.Win32;
using System.Data;

namespace DradaZo
{
    public partial class DeclarationDataLogic
    {
        /// <summary>
        /// Builds the descriptor list for `_sbType`, renumbers its rows, sends it and flags the
        /// tables, returning the send result or null on any exception. `NoInlining` keeps the JIT
        /// from inlining this method into its callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object[] OtherDeclare(CommonEnum.SbType _sbType, string sb_ym, string sb_pc
            , string path, bool isAddCrypt, string caPwd, bool isHaveUp, string isHaveMsg)
        {
            // Assigned on both branches below, so it always holds the send result when control
            // reaches the return.
            object[] declarationObject;
            try
            {
                // These instance properties stay set after the call returns, including when a
                // later step throws.
                AddCrypt = isAddCrypt;
                CaPassword = caPwd;
                SbType = _sbType;
                IsHaveUpLoad = isHaveUp;
                IsHaveUpLoadMsg = isHaveMsg;

                // Created lazily here because the numbering methods and the flag update below call
                // `dataOperate` without checking it for null.
                if (dataOperate == null)
                {
                    dataOperate = new DataOperate();
                }

                // Default mode. In the `Ccc` branch only `FPHTSJSB` and `DBTS_SB` replace it; the
                // other branch sets it in every case of its switch.
                DeclarationMode = DataConstants.XXCXSB_YCSB;

                // The `Ccc` version uses `DeclareWM` descriptors, numbering and sending. Every
                // other version uses `Declare` descriptors, `SC_TssbInfoNew` and
                // `ToDeclarationData`.
                if (GlobalSystemParam.CurrentSBVersionType ==
                    CommonEnum.DeclareSystemType.Ccc)
                {
                    // Every descriptor is built up front, but only the summary one and those
                    // picked by the switch are used. The summary descriptor has an empty title and
                    // no order fields.
                    DeclareWM declareWmSumData = new DeclareWM(DataConstants.TableNameSumData,
                        DataConstants.TableSumData, "", null, DeclareType.Normal, true, null,
                        BagTypeWM.SumInfo);
                    DeclareWM declareWmBasicInfoData = new DeclareWM(DataConstants.TableNameBasicInfoData,
                        DataConstants.TableBasicInfoData, DataConstants.BasicInfoDataTitle, null, DeclareType.Normal, true,
                        new[] {DataConstants.BasicInfoOrderField, DataConstants.BasicInfoWmField},
                        BagTypeWM.ReturnApplyList);

                    // This descriptor's table is `TablFPHTSJ`. That is the table the numbering
                    // methods check against approved batch records before renumbering it.
                    DeclareWM declareWmPackingListInfoData = new DeclareWM(DataConstants.TablePackingListInfoData,
                        DataConstants.TablFPHTSJ, DataConstants.PackingListInfoDataYQSB, null, DeclareType.Normal, true,
                        new[] {DataConstants.PackingListOrderField, DataConstants.PackingListWmField},
                        BagTypeWM.ReturnApplyList);
                    DeclareWM declareWmfsInfo = new DeclareWM(DataConstants.TableNameFsInfo,
                        DataConstants.TableFsInfo, DataConstants.FsInfoDataTitle, null, DeclareType.Normal, true,
                        new[] {DataConstants.FsInfoOrderField},
                        BagTypeWM.FsInfoList);
                    DeclareWM declareWmRyInfo = new DeclareWM(DataConstants.TableNameSH_WQR,
                        DataConstants.TableName_SH_WQR_Data, DataConstants.SH_WQR_Data, null, DeclareType.Normal, true, null,
                        BagTypeWM.ApplyList);
                    DeclareWM declareWmSingleData = new DeclareWM(DataConstants.TableNameDBTS,
                        DataConstants.TableNameDBTSData, DataConstants.DBTS_SBData, null, DeclareType.Normal, true, null,
                        BagTypeWM.ApplyList);
                    DeclareWM declareWmDbtsData = new DeclareWM(DataConstants.TableNameDBTS_SB,
                        DataConstants.TableDBTS_SB, DataConstants.DBTS_SBTitle, null, DeclareType.Normal, true, null,
                        BagTypeWM.DbtsList);
                    DeclareWM declareWmFPHTDTable = new DeclareWM(DataConstants.TableNameFPHTSJ,
                        DataConstants.TablFPHTSJData, DataConstants.FPHTSJ, null, DeclareType.Normal, true,
                        new[] {DataConstants.FPHTSJOrderField},
                        BagTypeWM.DeleteFPHT);

                    // The summary entry is always first. Both the numbering loop and the flag loop
                    // skip it by comparing `TabName` with `TableSumData`.
                    var listDec = new List<DeclareWM>();
                    listDec.Add(declareWmSumData);

                    string _ywlx = string.Empty;
                    // Each case adds its descriptors, picks the type code `_ywlx` passed to the
                    // code-flag update, and sets the process-wide `YcsbTabName` and `YcsbTabType`.
                    // An unlisted `_sbType` leaves only the summary entry and an empty `_ywlx`, so
                    // nothing is renumbered and the flag loop builds no statements.
                    switch (_sbType)
                    {
                        case CommonEnum.SbType.SH_WQRSB:
                            listDec.Add(declareWmfsInfo);
                            _ywlx = PrintOtherTable.YQSB_SB.ToString();
                            GlobalSystemParam.YcsbTabName = DataConstants.BasicInfoDataYQSB;
                            GlobalSystemParam.YcsbTabType = DataConstants.YQSB_SB;
                            break;
                        case CommonEnum.SbType.XXCXSB:
                            listDec.Add(declareWmBasicInfoData);
                            _ywlx = PrintOtherTable.XXCX.ToString();
                            GlobalSystemParam.YcsbTabName = DataConstants.FsInfoDataNAME;
                            GlobalSystemParam.YcsbTabType = DataConstants.XXCXSB_YCSB;
                            break;
                        case CommonEnum.SbType.WUXXSB:
                            listDec.Add(declareWmPackingListInfoData);
                            _ywlx = PrintOtherTable.WUXX.ToString();
                            GlobalSystemParam.YcsbTabName = DataConstants.WuxxDataNAME;
                            GlobalSystemParam.YcsbTabType = DataConstants.WUXXSB_YCSB;
                            break;
                        case CommonEnum.SbType.FPHTSJSB:
                            listDec.Add(declareWmFPHTDTable);
                            _ywlx = PrintOtherTable.FPHTSJ.ToString();
                            GlobalSystemParam.YcsbTabName = DataConstants.TablFPHTSJSave;
                            GlobalSystemParam.YcsbTabType = DataConstants.FPHTSJSB_YCSB;
                            DeclarationMode = DataConstants.FPHTSJSB_YCSB;
                            break;
                        case CommonEnum.SbType.DBTS_SB:
                            listDec.Add(declareWmDbtsData);
                            // For `DBTS_SB` and `SH_WQRYSB` the type code comes from
                            // `printEwmcodeFlag`, not from `PrintOtherTable`.
                            _ywlx = printEwmcodeFlag.DBTS_SB.ToString();
                            GlobalSystemParam.YcsbTabName = DataConstants.TableDBTS_SBData;
                            GlobalSystemParam.YcsbTabType = DataConstants.DBTS_SB;
                            DeclarationMode = DataConstants.DBTS_SB;
                            break;
                        // `SH_WQRYSB` is the only case in this branch that adds two detail
                        // descriptors. Both are then renumbered and flagged in list order.
                        case CommonEnum.SbType.SH_WQRYSB:
                            listDec.Add(declareWmRyInfo);
                            listDec.Add(declareWmSingleData);
                            _ywlx = printEwmcodeFlag.SH_WQR.ToString();
                            GlobalSystemParam.YcsbTabName = DataConstants.TableSH_WQR_Data;
                            GlobalSystemParam.YcsbTabType = DataConstants.SH_WQRYSB_YCSB;
                            break;
                    }

                    // Renumbering and the code-flag update finish before the send call below. If
                    // this call throws, the outer catch returns null and nothing is sent.
                    XxsbDeclareSetDataDealWithWM(sb_ym, sb_pc, listDec,_ywlx);
                   
                    // The type name is passed twice, lowercased and as is. For example,
                    // `SbType.XXCXSB` gives "xxcxsb" and "XXCXSB".
                    declarationObject = SC_TssbInfoNewWM(sb_ym, sb_pc, path, listDec, false,_sbType.ToString().ToLower(), _sbType.ToString());

                    #region 电子原始单据数据申报更新申报标志

                    // A null result or a true element 0 skips flagging. Otherwise one flag
                    // statement is built per detail table for this month and batch, and all of
                    // them run in a single `ExecuteNonQuery` call.
                    if (declarationObject != null && !(bool)declarationObject[0])
                    {
                        var sqlstr = new List<string>();
                        foreach (DeclareWM decsql in listDec)
                        {
                            if (decsql.TabName == DataConstants.TableSumData)
                            {
                                continue;
                            }
                            sqlstr.Add(XxsbDeclareUpd_Sbflag(decsql.TabName, sb_ym, "申报", sb_pc));
                        }
                        // When the list held only the summary entry, no statements exist and the
                        // database is not touched.
                        if (sqlstr.Count != 0)
                        {
                            dataOperate.ExecuteNonQuery(sqlstr.ToArray());
                        }

                    }

                    #endregion
                }
                else
                {
                    // These mirror the `WM` descriptors without the extra boolean, using
                    // `BagType`. The basic-info and packing-list descriptors take the `...ScField`
                    // order fields instead of the `...WmField` ones.
                    Declare declarationData = new Declare(DataConstants.TableNameSumData,
                        DataConstants.TableSumData, "", null, DeclareType.Normal, null,
                        BagType.SumInfo);
                    Declare declarationDataBasicInfoData = new Declare(DataConstants.TableNameBasicInfoData,
                        DataConstants.TableBasicInfoData, DataConstants.BasicInfoDataTitle, null, DeclareType.Normal,
                        new[] {DataConstants.BasicInfoOrderField, DataConstants.BasicInfoScField},
                        BagType.ReturnApplyList);
                    Declare declarationPackingListInfoData = new Declare(DataConstants.TablePackingListInfoData,
                        DataConstants.TablFPHTSJ, DataConstants.PackingListInfoDataYQSB, null, DeclareType.Normal,
                        new[] {DataConstants.PackingListOrderField, DataConstants.PackingListScField},
                        BagType.ReturnApplyList);
                    Declare declarationfsInfo = new Declare(DataConstants.TableNameFsInfo,
                        DataConstants.TableFsInfo, DataConstants.FsInfoDataTitle, null, DeclareType.Normal,
                        new[] {DataConstants.FsInfoOrderField},
                        BagType.FsInfoList);
                    Declare declarationRyInfo = new Declare(DataConstants.TableNameSH_WQR,
                        DataConstants.TableName_SH_WQR_Data, DataConstants.SH_WQR_Data, null, DeclareType.Normal, null,
                        BagType.ApplyList);
                    Declare declarationSingleData = new Declare(DataConstants.TableNameDBTS,
                        DataConstants.TableNameDBTSData, DataConstants.DBTS_SBData, null, DeclareType.Normal, null,
                        BagType.ApplyList);
                    // This list descriptor exists only in this branch. Here `DBTS_SB` sends it
                    // together with the `DBTS_SB` data descriptor.
                    Declare declarationDbtsListData = new Declare(DataConstants.TableNameDBTS_SBList,
                        DataConstants.TableDBTS_SBList, DataConstants.DBTS_SBListTitle, null, DeclareType.Normal, null,
                        BagType.DbtsList);
                    Declare declarationDbtsData = new Declare(DataConstants.TableNameDBTS_SB,
                        DataConstants.TableDBTS_SB, DataConstants.DBTS_SBTitle, null, DeclareType.Normal, null,
                        BagType.DbtsList);
                    Declare declarationFPHTDataData = new Declare(DataConstants.TableNameFPHTSJ,
                        DataConstants.TablFPHTSJData, DataConstants.FPHTSJ, null, DeclareType.Normal,
                        new[] {DataConstants.FPHTSJOrderField},
                        BagType.DeleteFPHT);

                    var listDec = new List<Declare>();
                    listDec.Add(declarationData);

                    string _ywlx = string.Empty;
                    // Unlike the `Ccc` switch, every case here sets `DeclarationMode`. `SH_WQRSB`
                    // and `SH_WQRYSB` use the `_SC` variants of the tab-name constants.
                    switch (_sbType)
                    {
                        case CommonEnum.SbType.SH_WQRSB:
                            listDec.Add(declarationfsInfo);
                            _ywlx = PrintOtherTable.YQSB_SB.ToString();
                            GlobalSystemParam.YcsbTabName = DataConstants.BasicInfoDataYQSB_SC;
                            GlobalSystemParam.YcsbTabType = DataConstants.YQSB_SB;
                            DeclarationMode = DataConstants.YQSB_SB;
                            break;
                        case CommonEnum.SbType.XXCXSB:
                            listDec.Add(declarationDataBasicInfoData);
                            _ywlx = PrintOtherTable.XXCX.ToString();
                            GlobalSystemParam.YcsbTabName = DataConstants.FsInfoDataNAME;
                            GlobalSystemParam.YcsbTabType = DataConstants.XXCXSB_YCSB;
                            DeclarationMode = DataConstants.XXCXSB_YSB;
                            break;
                        case CommonEnum.SbType.WUXXSB:
                            listDec.Add(declarationPackingListInfoData);
                            _ywlx = PrintOtherTable.WUXX.ToString();
                            GlobalSystemParam.YcsbTabName = DataConstants.WuxxDataNAME;
                            GlobalSystemParam.YcsbTabType = DataConstants.WUXXSB_YCSB;
                            // `WUXXSB` shares the `XXCXSB_YSB` mode with `XXCXSB`, though it keeps
                            // its own tab name and type.
                            DeclarationMode = DataConstants.XXCXSB_YSB;
                            break;
                        case CommonEnum.SbType.FPHTSJSB:
                            listDec.Add(declarationFPHTDataData);
                            _ywlx = PrintOtherTable.FPHTSJ.ToString();
                            GlobalSystemParam.YcsbTabName = DataConstants.TablFPHTSJSave;
                            GlobalSystemParam.YcsbTabType = DataConstants.FPHTSJSB_YCSB;
                            DeclarationMode = DataConstants.FPHTSJSB_YCSB;
                            break;
                        case CommonEnum.SbType.DBTS_SB:
                            listDec.Add(declarationDbtsListData);
                            listDec.Add(declarationDbtsData);
                            _ywlx = printEwmcodeFlag.DBTS_SB.ToString();
                            GlobalSystemParam.YcsbTabName = DataConstants.TableDBTS_SBData;
                            GlobalSystemParam.YcsbTabType = DataConstants.DBTS_SB;  //电子原始单据晒包
                            DeclarationMode = DataConstants.DBTS_SB;
                            break;
                        case CommonEnum.SbType.SH_WQRYSB:
                            listDec.Add(declarationRyInfo);
                            listDec.Add(declarationSingleData);
                            _ywlx = printEwmcodeFlag.SH_WQR.ToString();
                            GlobalSystemParam.YcsbTabName = DataConstants.TableSH_WQR_DataSC;
                            GlobalSystemParam.YcsbTabType = DataConstants.SH_WQRYSB_YCSB;
                            DeclarationMode = DataConstants.SH_WQRYSB_YCSB;
                            break;
                    }

                    XxsbDeclareSetDataDealWithSC(sb_ym, sb_pc, listDec, _ywlx);  //生成数据

                    // Stays empty when the config query returns no rows. A result with no tables
                    // makes `Tables[0]` throw, and the outer catch then returns null.
                    string emear = string.Empty;
                    var dt = dataOperate.QueryData(DataConstants.configPath_only);
                    try
                    {
                        if (dt != null && dt.Tables[0].Rows.Count > 0)
                        {
                            emear = dt.Tables[0].Rows[0][0].ToString();
                        }
                    }
                    finally
                    {
                        // Disposed in `finally` so the `DataSet` is released even when reading the
                        // cell throws.
                        if (dt != null)
                            dt.Dispose();
                    }

                    #region  后台执行

                    // The mode chosen by the switch goes both to `SC_TssbInfoNew` and to
                    // `ToDeclarationData`, which also receives this `DataSet`.
                    DataSet objDec;
                    objDec =
                        SC_TssbInfoNew(
                            sb_ym,
                            sb_pc,
                            listDec, DeclarationMode);

                    // The two texts are a progress message and a failure message shown during
                    // sending. `emear` is the value read from the config query above.
                    declarationObject = ToDeclarationData(sb_ym, emear, path, listDec,
                        "账页发送中...", "账页发送失败的表,请单表重发!", objDec, DeclarationMode, sb_pc);

                    #region 本地后台执行

                    // Same flagging rule as in the `Ccc` branch: it runs only when a result exists
                    // and its element 0 is false, and the summary table is never flagged.
                    if (declarationObject != null && !(bool) declarationObject[0])
                    {
                        var sqlstr = new List<string>();
                        foreach (Declare decsql in listDec)
                        {
                            if (decsql.TabName == DataConstants.TableSumData)
                            {
                                continue;
                            }
                            sqlstr.Add(XxsbDeclareUpd_Sbflag(decsql.TabName, sb_ym, "申报", sb_pc));
                        }
                        if (sqlstr.Count != 0)
                        {
                            dataOperate.ExecuteNonQuery(sqlstr.ToArray());
                        }

                    }

                    #endregion

                    #endregion
                }
                // Reached only without an exception. The numbering methods log and rethrow, so
                // their failures also end in the catch below.
                return declarationObject;
            }
            catch (Exception exception)
            {
                // Callers get null for any failure and must check for it before reading element 0.
                CommonFunctions.WriteExceptionLog(exception, "OtherDeclare");
                return null;
            }
        }

        /// <summary>
        /// Gives each row of every detail table a new sequence number for the given month and
        /// batch. Rows are written in batches of 50, and then the document-code flag is updated.
        /// Exceptions are logged and rethrown.
        /// </summary>
        public void XxsbDeclareSetDataDealWithWM(string sb_ym, string sb_pc, List<DeclareWM> listDec, string _ywlx)
        {
            // Any exception is logged under "XxsbDeclareSetData" and rethrown to `OtherDeclare`,
            // which logs it again and returns null.
            try
            {
                // Supplies `Calculation_sbno`, which derives each next sequence number from the
                // previous one.
                var icdcl = new IntelligentReportDataCheckLogic();
                //在线申报工具2015-12-08,开始申报，把申报系统的申报行数置空
                UpdateSysInfoYsb(sb_ym, "");
                var listSql = new List<string>();
                int n;
                StringBuilder strB;
                string seqNo, strwhere;
                DataSet ds;

                // Tables are handled in list order. The summary table is never renumbered.
                foreach (DeclareWM dec in listDec)
                {
                    if (dec.TabName == DataConstants.TableSumData)
                        continue;

                    // This table is renumbered only when the batch-record table (`DataBase` +
                    // "SpPc") holds at least one row. That row must be marked `NORMAL`, have
                    // `SPWFLAG` '1', and match this month and batch; a count of 0 skips the table.
                    if (dec.TabName == DataConstants.TablFPHTSJ)
                    {
                        var sqlcondition = DataBase +
                                           "SpPc where WDEL='NORMAL' and " +
                                           DataConstants.applyNo +
                                           "='" + EscapeSqlValue(sb_ym) + "' and SPWFLAG='1' and " + DataConstants.FlagPcMc + " = '" +
                                           EscapeSqlValue(sb_pc) + "'";
                        // The scalar is turned into a string and then an int, and a value below 1
                        // means no qualifying batch record.
                        if (CommonFunctions.ToInt(dataOperate.GetDataScalar(sqlcondition).ToString()) < 1)
                        {
                            continue;
                        }
                    }
                    // The counter, buffer and sequence number reset per table, so every table's
                    // numbering starts again from `DataConstants.seqNo`.
                    n = 0;
                    strB = new StringBuilder();
                    seqNo = DataConstants.seqNo;
                    strwhere = string.Empty;
                    // With an empty or null batch, no batch filter is added and every row of the
                    // month is renumbered.
                    if (!string.IsNullOrEmpty(sb_pc))
                    {
                        strwhere = string.Format(" AND " + DataConstants.FlagPcMc + "='{0}'", EscapeSqlValue(sb_pc));
                    }
                    ds = dataOperate.QueryData(string.Format("SELECT * FROM {0} WHERE " + DataConstants.applyNo + "='{1}'", dec.TabName, EscapeSqlValue(sb_ym)) +
                                                strwhere);
                    try
                    {
                        // A null result or one with no tables leaves the whole method at once. The
                        // later tables and the code-flag update are then skipped, while `finally`
                        // still disposes.
                        if (ds == null || ds.Tables.Count <= 0) return;
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            // Each row's number is derived from the previous row's, so numbers
                            // follow the row order of the query.
                            seqNo = icdcl.Calculation_sbno(seqNo);
                            dr[DataConstants.applyseqNo] = seqNo;
                            // Each row adds one statement built from the table name, the new
                            // number and the name and value of the first column, which picks out
                            // the row.
                            strB.Append(Calculation_sbno(dec.TabName, seqNo, ds.Tables[0].Columns[0].ColumnName, dr[ds.Tables[0].Columns[0].ColumnName].ToString()));
                            // With 120 rows, the buffer is flushed at rows 50 and 100 as two
                            // 50-row entries, and the last 20 are added after the loop.
                            ++n;
                            //每次达到50行的时候，把排好序编写好语句集合加起来，清空strB进行下条排序插入语句编写
                            if (n >= 50)
                            {
                                if (strB.Length > 0)
                                {
                                    listSql.Add(strB.ToString());
                                }
                                n = 0;
                                strB.Clear();
                            }
                        }
                    }
                    finally
                    {
                        // Disposed in `finally` so the query result is released even when building
                        // a statement throws.
                        if (ds != null) ds.Dispose();
                    }
                    //如果有剩余的语句也给加起来
                    if (strB.Length > 0)
                    {
                        // This catches the tail that did not reach 50 rows. A table with no rows
                        // adds nothing here.
                        listSql.Add(strB.ToString());
                    }
                    if (listSql.Count != 0)
                        dataOperate.ExecuteNonQuery(listSql.ToArray());
                }
                //更新申报单据号生成标志
                {
                    // Runs once after all tables. The flag from `CpinfoFlag` goes through
                    // `ReturnEwmcode` and is stored both for this type code and in the system
                    // info.
                    var cpinfoGlag = ReturnEwmcode(CpinfoFlag());
                    UpdEwmcode(_ywlx, cpinfoGlag);
                    UpdSysinfEwmcode(cpinfoGlag);
                }
            }
            catch (Exception exception)
            {
                CommonFunctions.WriteExceptionLog(exception, "XxsbDeclareSetData");
                throw;
            }
        }

        /// <summary>
        /// Performs the same renumbering steps as `XxsbDeclareSetDataDealWithWM`, but over
        /// `Declare` descriptors. It is used by the non-`Ccc` branch of `OtherDeclare`. It skips
        /// the summary table, renumbers each detail table in 50-row statement groups, and finally
        /// updates the code flag for `_ywlx`.
        /// </summary>
        public void XxsbDeclareSetDataDealWithSC(string sb_ym, string sb_pc, List<Declare> listDec, string _ywlx)
        {
            try
            {
                // Shared across all tables, since only its `Calculation_sbno` is used to step the
                // sequence.
                var icdcl = new IntelligentReportDataCheckLogic();
                //在线申报工具2015-12-08,开始申报，把申报系统的申报行数置空
                UpdateSysInfoYsb(sb_ym, "");
                var listSql = new List<string>();
                int n;
                StringBuilder strB;
                string seqNo, strwhere;
                DataSet ds;

                foreach (Declare dec in listDec)
                {
                    if (dec.TabName == DataConstants.TableSumData)
                        continue;

                    // Checked against the same approved-batch condition as in the `WM` version: no
                    // matching `NORMAL` record with `SPWFLAG` '1' means this table is left
                    // unnumbered.
                    if (dec.TabName == DataConstants.TablFPHTSJ)
                    {
                        var sqlcondition = DataBase +
                                           "SpPc where WDEL='NORMAL' and " +
                                           DataConstants.applyNo +
                                           "='" + EscapeSqlValue(sb_ym) + "' and SPWFLAG='1' and " + DataConstants.FlagPcMc + " = '" +
                                           EscapeSqlValue(sb_pc) + "'";
                        if (CommonFunctions.ToInt(dataOperate.GetDataScalar(sqlcondition).ToString()) < 1)
                        {
                            continue;
                        }
                    }
                    // Reset per table, so each table's first row gets the number that follows
                    // `DataConstants.seqNo`.
                    n = 0;
                    strB = new StringBuilder();
                    seqNo = DataConstants.seqNo;
                    strwhere = string.Empty;
                    // Only a non-empty batch narrows the query. Otherwise all rows of the month
                    // are included.
                    if (!string.IsNullOrEmpty(sb_pc))
                    {
                        strwhere = string.Format(" AND " + DataConstants.FlagPcMc + "='{0}'", EscapeSqlValue(sb_pc));
                    }
                    ds = dataOperate.QueryData(string.Format("SELECT * FROM {0} WHERE " + DataConstants.applyNo + "='{1}'", dec.TabName, EscapeSqlValue(sb_ym)) +
                                                strwhere);
                    try
                    {
                        // Returning here skips both the remaining tables and the code-flag update
                        // at the end, not just this table.
                        if (ds == null || ds.Tables.Count <= 0) return;
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            // Numbers are chained row by row in query order, starting fresh for
                            // each table.
                            seqNo = icdcl.Calculation_sbno(seqNo);
                            dr[DataConstants.applyseqNo] = seqNo;
                            strB.Append(Calculation_sbno(dec.TabName, seqNo, ds.Tables[0].Columns[0].ColumnName, dr[ds.Tables[0].Columns[0].ColumnName].ToString()));
                            ++n;
                            //每次达到50行的时候，把排好序编写好语句集合加起来，清空strB进行下条排序插入语句编写
                            if (n >= 50)
                            {
                                if (strB.Length > 0)
                                {
                                    listSql.Add(strB.ToString());
                                }
                                n = 0;
                                strB.Clear();
                            }
                        }
                    }
                    finally
                    {
                        // Released in `finally` whether or not a statement builder throws.
                        if (ds != null)
                            ds.Dispose();
                    }

                    //如果有剩余的语句也给加起来
                    if (strB.Length > 0)
                    {
                        // Adds the final group of fewer than 50 statements, if any.
                        listSql.Add(strB.ToString());
                    }
                    if (listSql.Count != 0)
                        dataOperate.ExecuteNonQuery(listSql.ToArray());
                }
                //更新申报单据号生成标志
                {
                    // Performed once per call, after every table's renumbering has run.
                    var cpinfoGlag = ReturnEwmcode(CpinfoFlag());
                    UpdEwmcode(_ywlx, cpinfoGlag);
                    UpdSysinfEwmcode(cpinfoGlag);
                }
            }
            catch (Exception exception)
            {
                // Uses the same log tag as the `WM` version, so the log entry alone does not show
                // which variant failed.
                CommonFunctions.WriteExceptionLog(exception, "XxsbDeclareSetData");
                throw;
            }
        }
    }
}
