/*
 * Imports an audit-result feedback archive: the archive is unpacked into a temporary folder, and
 * its XML header and data files are read into the view model's state. ReadInAuditingFeedbackFile
 * unpacks the archive and hands the extracted file names to FK_NewRead when the first name starts
 * with "JS". FK_NewRead reads the head row of SB_HEAD.xml and maps the trade mode onto
 * SysInformation.fkType. It then builds the per-table Declare set, passes everything to
 * Read_SCNewXML and finally calls FK_IMPORT. UI work is marshalled through App.Current.Dispatcher,
 * and errflag is reset to true after every FK_NewRead call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Data;
using System.IO;
using System.Xml;

using DalraRex.Model;
using TalviFen;
using ElraDor;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;

using ElraDor.Helper;
using System.Data.SqlClient;
namespace DalraRex.ViewModel {
    public partial class TradeFeedbackViewModel : ObservableObject {
        //审核结果处理
        public void ReadInAuditingFeedbackFile() {
            // The ToLower call makes the ".rar" test case-insensitive. A missing or non-archive
            // path still restores the idle UI state: the border is hidden and processing is
            // re-enabled.
            if (string.IsNullOrEmpty(FilePath) || !FilePath.ToLower().Contains(".rar")) {
                BorderThicknessVisibility = Visibility.Hidden;
                ProcessMerIsEnable = true;
                return;
            }
            string path = string.Empty;
            // Cleared only by the catch block, so the temporary folder is kept after an unexpected
            // exception and deleted in every other case.
            bool DeleteFlag = true;
            try {
                path = "";

                if (Zip_PublicMth.Fun_DelFile(FilePath)) {
                    // The base folder is the part of Global.fileURL before the first "or"
                    // separator, with empty pieces dropped. The TempFile folder is then created
                    // under it.
                    path = Global.fileURL.Split(new string[] { "or" }, StringSplitOptions.RemoveEmptyEntries)[0];
                    path = CreateFolder.Create_folder(path, "TempFile", true);
                    if (!string.IsNullOrEmpty(path)) {
                        List<string> listWjm = new List<string>(); ;
                        int iNum = -1;
                        listWjm = Zip_PublicMth.Fk_Decry_zip(FilePath, path, ref iNum);
                        // Any nonzero code from the extraction aborts the import. The finally
                        // block still deletes the temporary folder and re-enables processing.
                        if (iNum != 0) {
                            return;
                        }
                        // SBPath is stored before FK_NewRead runs, because that method builds
                        // every file path from it.
                        SBPath = path;
                        if (listWjm != null && listWjm.Count > 0) {
                            string sm = listWjm[0].ToString();
                            // Only the first extracted name decides whether the archive is a
                            // feedback file. Archives whose first entry does not start with "JS"
                            // unpack and are cleaned up without being read.
                            if (sm.Substring(0, 2) == "JS") {
                                FK_NewRead(listWjm);
                            }
                        }
                    }
                } else {
                    App.Current.Dispatcher.Invoke(new Action(() => {
                        MessageBox.Show("解压文件解压异常！");
                    }));
                    return;
                }
            } catch {
                App.Current.Dispatcher.Invoke(new Action(() => {
                    MessageBox.Show("反馈文件异常！");
                }));
                DeleteFlag = false;
            } finally {
                if (!string.IsNullOrEmpty(path)) {
                    if (DeleteFlag) {
                        CreateFolder.Delete_Folder_Directory(path, true);
                    }
                }
                App.Current.Dispatcher.Invoke(new Action(() => {
                    BorderThicknessVisibility = Visibility.Hidden;
                }));
                ProcessMerIsEnable = true;
            }
        }

        //底库导入
        public void FK_NewRead(List<string> listWjm) {
            // Header-derived values are reset first, so a file that lacks a column leaves an empty
            // or zero value rather than one left over from an earlier import.
            this.YO9hiSetsc = string.Empty;
            this.auditor = string.Empty;
            this.contractNo = string.Empty;
            this.eIMhaNCRFR = string.Empty;
            this.Ip5hBTGvPU = 0;
            this.dGchfC5T2Q = string.Empty;
            this.cbthzsVjQT = "";
            this.QE4ter4ci8 = "";
            numSzchx = 0;
            numHxbgd = 0;
            receiptDataSet = new DataSet();
            try {
                try {
                    // Also records SBPath through the business layer before any file is parsed.
                    LoadSystemMessageData(_bizLogic.ReadSystemMessageData());
                    _bizLogic.Upd_fk_path(SBPath);
                    XmlDocument xDoc = new XmlDocument();
                    foreach (string wjm in listWjm) {
                        // The first file whose name contains "JSGS" is loaded as the document
                        // passed to the reader. If none matches, InnerXml stays empty and the
                        // check below reports the file as missing.
                        if (wjm.IndexOf("JSGS") != -1) {
                            xDoc.Load(SBPath + "\\" + wjm);
                            break;
                        }
                    }
                    if (xDoc == null || string.IsNullOrEmpty(xDoc.InnerXml) || !File.Exists(SBPath + "\\SB_HEAD.xml")) {
                        App.Current.Dispatcher.Invoke(new Action(ShowFeedbackFileMissing));
                        return;
                    }
                    using (FileStream stream = new FileStream(SBPath + "\\SB_HEAD.xml", FileMode.Open)) {
                        receiptDataSet.ReadXml(stream);
                    }
                    // Only the first row of the SB_HEAD table is used; further rows are ignored.
                    if (receiptDataSet == null || receiptDataSet.Tables.Count == 0 || receiptDataSet.Tables["SB_HEAD"] == null || receiptDataSet.Tables["SB_HEAD"].Rows.Count == 0) {
                        App.Current.Dispatcher.Invoke(new Action(ShowFeedbackHeadEmpty));
                        return;
                    }
                    DataTable headTable = receiptDataSet.Tables["SB_HEAD"];
                    if (headTable.Columns.Contains("SHR")) {
                        auditor = headTable.Rows[0]["SHR"].ToString();
                    }
                    if (headTable.Columns.Contains("ZH")) {
                        eIMhaNCRFR = headTable.Rows[0]["ZH"].ToString();
                    }
                    if (headTable.Columns.Contains("HTBH")) {
                        contractNo = headTable.Rows[0]["HTBH"].ToString().Trim();
                    }
                    // MYFS is the one required header column; the other columns are optional and
                    // keep their reset values when absent.
                    if (headTable.Columns.Contains("MYFS")) {
                        tradeMode = headTable.Rows[0]["MYFS"].ToString();
                    } else {
                        App.Current.Dispatcher.Invoke(new Action(ShowTradeModeColumnMissing));
                        return;
                    }
                    // This is a substring test against "A,B,C,D,E,F", so each single letter from A
                    // to F passes. Case is significant, so "a" is rejected.
                    if (tradeMode.Length == 0 || !"A,B,C,D,E,F".Contains(tradeMode)) {
                        App.Current.Dispatcher.Invoke(new Action(ShowTradeModeInvalid));
                        return;
                    }
                    // JDZD takes precedence, and JDZDH is read only when JDZD is absent.
                    if (headTable.Columns.Contains("JDZD")) {
                        YO9hiSetsc = headTable.Rows[0]["JDZD"].ToString();
                    } else if (headTable.Columns.Contains("JDZDH")) {
                        YO9hiSetsc = headTable.Rows[0]["JDZDH"].ToString();
                    }
                    // The pair is read together; a header with only one of the two columns leaves
                    // both at their reset values.
                    if (headTable.Columns.Contains("ZX") && headTable.Columns.Contains("BGCYJG")) {
                        dGchfC5T2Q = headTable.Rows[0]["ZX"].ToString().Trim();
                        Ip5hBTGvPU = CommonFunctions.ToDecimal(headTable.Rows[0]["BGCYJG"].ToString().Trim());
                    }
                    if (headTable.Columns.Contains("ZXBZ") && headTable.Columns.Contains("ZXBZMC")) {
                        cbthzsVjQT = headTable.Rows[0]["ZXBZ"].ToString().Trim();
                        QE4ter4ci8 = headTable.Rows[0]["ZXBZMC"].ToString().Trim();
                    }
                    // A maps to c, B to d, C to b, and D, E and F all map to e. The summary below
                    // depends on FkType.c.
                    switch (tradeMode) {
                        case "A":
                            SysInformation.fkType = FkType.c;
                            break;
                        case "B":
                            SysInformation.fkType = FkType.d;
                            break;
                        case "C":
                            SysInformation.fkType = FkType.b;
                            break;
                        case "D":
                        case "E":
                        case "F":
                            SysInformation.fkType = FkType.e;
                            break;
                    }

                    bool checkdata = false;
                    // EntCheckData runs synchronously on the UI thread. Invoke blocks until it
                    // returns, so checkdata holds its result before the test.
                    App.Current.Dispatcher.Invoke(new Action(() => {
                        checkdata = EntCheckData();
                    }));
                    if (!checkdata) {
                        return;
                    }
                    // Each table is loaded with an empty condition string. AM_TAX_RATE_TABLE_SC
                    // reuses the AM_TAX_RATE_TABLE DataSet and table name under a second key, so
                    // both entries share the same rows.
                    declareTables = new Dictionary<string, Declare>();
                    StringBuilder initialMessage = new StringBuilder();
                    readArgs = new object[7];
                    DataSet dSCYSP = _bizLogic.Sel_DataSet("AM_INVT_HEAD", "");
                    DataSet dSXEYSPQD = _bizLogic.Sel_DataSet("AM_CAP_VIO_SETUP", "");
                    DataSet dSLLPTB = _bizLogic.Sel_DataSet("AM_TAX_RATE_TABLE", "");
                    DataSet dSWPKCJSGX = _bizLogic.Sel_DataSet("AM_INVT_NUM", "");
                    DataSet dSXGSQD = _bizLogic.Sel_DataSet("AM_PER_TICKET_NUM", "");
                    DataSet dSZXTZD = _bizLogic.Sel_DataSet("AM_INVT_ADJUST", "");

                    declareTables.Add("AM_INVT_HEAD", new Declare("textBgsCyspHeader", "AM_INVT_HEAD", "重点商品", dSCYSP, DeclareType.Single, null, BagType.bag5));
                    declareTables.Add("AM_CAP_VIO_SETUP", new Declare("textBgsXeyspqdHeader", "AM_CAP_VIO_SETUP", "敏感商品", dSXEYSPQD, DeclareType.Single, new[] { "BGBH" }, BagType.bag5));
                    declareTables.Add("AM_TAX_RATE_TABLE", new Declare("textBgsLlptbHeader", "AM_TAX_RATE_TABLE", "税率品名", dSLLPTB, DeclareType.Single, new[] { "BGBH" }, BagType.bag5));
                    declareTables.Add("AM_TAX_RATE_TABLE_SC", new Declare("textBgsLlptbHeader", "AM_TAX_RATE_TABLE", "税率品名", dSLLPTB, DeclareType.Single, new[] { "BGBH" }, BagType.bag5));
                    declareTables.Add("AM_INVT_NUM", new Declare("textBgsCyspHeader", "AM_INVT_NUM", "重点商品", dSWPKCJSGX, DeclareType.Single, new[] { "BGBH" }, BagType.bag5));
                    declareTables.Add("AM_PER_TICKET_NUM", new Declare("textBgsCyspHeader", "AM_PER_TICKET_NUM", "总送货单", dSXGSQD, DeclareType.Single, new[] { "" }, BagType.bag5));
                    declareTables.Add("AM_INVT_ADJUST", new Declare("AM_INVT_ADJUST", "AM_INVT_ADJUST", "重点商品", dSZXTZD, DeclareType.Single, new[] { "" }, BagType.bag5));

                    // Read_SCNewXML reads these arguments by position. Index 3 is a false flag,
                    // index 4 collects messages, and index 6 carries the JDZD or JDZDH value.
                    readArgs[0] = SBPath;
                    readArgs[1] = xDoc;
                    readArgs[2] = declareTables;
                    readArgs[3] = false;
                    readArgs[4] = initialMessage;
                    readArgs[5] = tradeMode;
                    readArgs[6] = YO9hiSetsc;
                    Read_SCNewXML(readArgs);     //读取重点商品信息
                    // A false errflag after the read counts as a failed read. The outer finally
                    // sets it back to true, so the next call starts clean.
                    if (!errflag) {
                        App.Current.Dispatcher.Invoke(new Action(() => {
                            MessageBox.Show("读取数据出错！");
                        }));
                        return;
                    }

                    readSucceeded = true; //读取文件成功标志

                    StringBuilder impMessage = new StringBuilder();
                    foreach (Declare model in declareTables.Values) {
                        // Lists every table except AM_INVT_HEAD and AM_CAP_VIO_SETUP that received
                        // rows. For example, 12 rows in 税率品名 pad the label with full-width spaces
                        // to 13 characters and "12" to six characters before "条".
                        if (!"AM_INVT_HEAD".Equals(model.TabName) && model.TabName != "AM_CAP_VIO_SETUP" && model.Num != 0) {
                            impMessage.Append("\n\t" + model.TabMean.PadRight(13, '　') + " ：" + model.Num.ToString().PadRight(6, ' ') + "条");
                        }
                    }

                    // Trade mode A always adds a count of "1" for the AM_CAP_VIO_SETUP entry, so
                    // the message is never empty in that mode and FK_IMPORT always runs.
                    if (SysInformation.fkType == FkType.c) {
                        impMessage.Append("\n\t" + declareTables["AM_CAP_VIO_SETUP"].TabMean.PadRight(13, '　') + " ：" + "1".PadRight(6, ' ') + "条");
                    } else if (File.Exists(SBPath + "总备案数据\\SC_MODIFY.xml") && declareTables.ContainsKey("AM_CAP_VIO_SETUP") && declareTables["AM_CAP_VIO_SETUP"].Num == 0) {
                        impMessage.Append("\n\t" + declareTables["AM_CAP_VIO_SETUP"].TabMean.PadRight(13, '　') + " ：" + "暂无数据".PadRight(6, ' ') + "条。");
                    } else if (SysInformation.fkType == FkType.na && declareTables.ContainsKey("AM_INVT_ADJUST") && declareTables["AM_INVT_ADJUST"].Num == 0) {
                        impMessage.Append("\n\t" + declareTables["AM_INVT_ADJUST"].TabMean.PadRight(13, '　') + " ：" + "暂无数据".PadRight(6, ' ') + "条。");
                    }

                    // Either a non-empty ZX or a nonzero BGCYJG adds one line for trade mode and
                    // amount.
                    if (dGchfC5T2Q != "" || Ip5hBTGvPU != 0) {
                        impMessage.Append("\n\t" + "贸易方式及金额".PadRight(13, '　') + " ：" + "1".PadRight(6, ' ') + "条");
                    }

                    string userinfo = string.Empty;
                    userinfo = "审核人：" + auditor;
                    // CollectSbym is overwritten only when the header supplied JDZD or JDZDH.
                    if (YO9hiSetsc.Length > 0) {
                        CollectSbym = YO9hiSetsc;
                        userinfo = userinfo + " -- 机代：" + YO9hiSetsc;
                    }
                    readSucceeded = true; //读取文件成功标志
                    // Import runs only when at least one summary line exists. Otherwise the user
                    // is told the file has no content, and readSucceeded is cleared again.
                    if (impMessage.ToString() != "") {
                        FK_IMPORT();   //重点商品比对
                    } else {
                        App.Current.Dispatcher.Invoke(new Action(() => {
                            MessageBox.Show("文件中无内容！");
                        }));
                        readSucceeded = false;
                    }
                } catch (Exception ex) {
                    // Exceptions in this method are logged only, with no message to the user. The
                    // caller's catch and its handling of the temporary folder are not reached.
                    CommonFunctions.WriteExceptionLog(ex, "error");
                }
            } finally {
                errflag = true;
            }
        }
    }
}
