/*
 * Prepares the selected certification records for printing and opens the report preview. Instance
 * sets the prompt text and, when AsEntity is set, calls CheckCurrentTable. CheckCurrentTable maps
 * the entity's runtime type name to a table, report name and print flag. VerifyDirectoryCommand
 * then runs PrintData, which adds report parameters from the BAS_REPORTPARAM row, the first item's
 * EgName and a Base64 JPEG QR code, and finally calls Print to show Frm_PrintDialog. ReportName,
 * TableName, _printFlag and listParameter are shared across these calls, so the table lookup must
 * happen before printing and InitData is what empties the parameters.
 */
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using Microsoft.Reporting.WinForms;
using SyneTiaBizLogic;
using EvmeBex;
using System.Data;
using ETRIMP_ControlLibrary;
using System.Windows;
using System.Windows.Input;
using System.Linq;
using System.Reflection;
using ETRIMP_Common;
using ThoughtWorks.QRCode.Codec;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace SyneTia.ViewModel
{
    /// <summary>
    /// 打印数据ViewModel
    /// </summary>
    public class PrintDataViewModel : ObservableObject
    {
        #region Properity Member

        /// <summary>
        /// 单例
        /// </summary>
        public static PrintDataViewModel instance;

        #region 打印命令

        /// <summary>
        /// 打印命令文本值
        /// </summary>
        private string _egTextCommand;

        /// <summary>
        /// Created once in the constructor; PrintData uses it to read the RDXX context name and to
        /// fetch, generate and store the QR code text for the current print flag.
        /// </summary>
        public readonly CertificationCollectingQuery _certificationCollectingQuery;

        /// <summary>
        /// 表名
        /// </summary>
        public string TableName=string.Empty;

        //某生肉制品生产企业检疫合格证明申报受理单
        public IList<CertificationEntities.WM.ProcessingOfMaterialsExemptionCertificateEntity> list = null;

        /// <summary>
        /// Set only by CheckCurrentTable; PrintData compares it to decide whether YPContextName is
        /// added, and Print passes it to the dialog as the report to render.
        /// </summary>
        public string ReportName = string.Empty;
        /// <summary>
        /// 打印命令文本值
        /// </summary>
        public string EgTextCommand
        {
            get { return _egTextCommand; }
            // Raises the change notification, so a bound view sees the EgName that PrintData reads
            // from the first selected record.
            set { _egTextCommand = value; RaisePropertyChanged("EgTextCommand"); }
        }

        /// <summary>
        /// PrintData only appends to this list; it is replaced by a new empty list only in the
        /// constructor and in InitData, so entries from an earlier print remain until InitData
        /// runs.
        /// </summary>
        public List<ReportParameter> listParameter = new List<ReportParameter>();

        /// <summary>
        /// 打印标识
        /// </summary>
        private string _printFlag = string.Empty;
        #endregion

        #region 类型表名

        /// <summary>
        /// 类型表名文本值
        /// </summary>
        private string _tableNameContext;

        /// <summary>
        /// 类型表名文本值
        /// </summary>
        public string TableNameContext
        {
            get { return _tableNameContext; }
            set { _tableNameContext = value; RaisePropertyChanged("TableNameContext"); }
        }
        #endregion

        #region 打印提示

        /// <summary>
        /// 打印提示文本值
        /// </summary>
        private string _tipText;

        /// <summary>
        /// 打印提示文本值
        /// </summary>
        public string TipText
        {
            get { return _tipText; }
            set { _tipText = value; RaisePropertyChanged("TipText"); }
        }
        #endregion

        #region AsEntity

        /// <summary>
        /// 打印数据类型
        /// </summary>
        private object _asEntity;

        /// <summary>
        /// AsEntity
        /// </summary>
        public object AsEntity
        {
            get { return _asEntity; }
            // No change notification is raised here; the value is only read when Instance calls
            // CheckCurrentTable.
            set {_asEntity = value; }
        }
        #endregion

        /// <summary>
        /// PrintData takes the first element of this collection before Print checks for null or
        /// empty, so at least one record must be selected by then: First() throws on an empty
        /// collection.
        /// </summary>
        private IList<CertificationEntities.IDataInfo> _selectedItem;

        /// <summary>
        /// 选中行对象集合
        /// </summary>
        public IList<CertificationEntities.IDataInfo> SelectedCollection
        {
            get { return _selectedItem; }
            set { _selectedItem = value; }
        }

        #endregion

        public PrintDataViewModel()
        {
            // The static field always points at the most recently constructed view model.
            instance = this;

            listParameter = new List<ReportParameter>();

            _certificationCollectingQuery = new CertificationCollectingQuery();
            
            ReportName = string.Empty;

            TableName = string.Empty;

            // Writes the backing field directly, so no change notification is raised; the date
            // (four-digit year, month, day) stays the EgTextCommand value unless the selected
            // record has an EgName property.
            _egTextCommand = DateTime.Now.ToString("yyyy-MM-dd");
            TableNameContext = string.Empty;
        }

        #region Function Member

        /// <summary>
        /// 打印数据
        /// </summary>
        public void PrintData()
        {
            // Both stay empty when no parameter row is found, which later makes the QR source text
            // fall back to the empty ContextName.
            var ContextCode = string.Empty;
            var ContextName = string.Empty;

            //重新获取ContextName
            DataSet ds = null;
            try
            {
                // Only the first row matching this title is used; its columns feed several report
                // parameters.
                ds = (DataSet)new DataOperationFunctions().QueryDataDs(@"select *from BAS_REPORTPARAM where title='市（区）检验检疫机构名称'", "");
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    DataRow row = ds.Tables[0].Rows[0];
                    listParameter.Add(new ReportParameter("EgTextCommandOne", row["CONTEXTNAME"].ToString()));
                    // DETAILREMARK is preferred as the institution name; VALUE is used only when
                    // DETAILREMARK is empty.
                    ContextName = row["DETAILREMARK"].ToString();
                    if (string.IsNullOrEmpty(ContextName))
                        ContextName = row["VALUE"].ToString();
                    ContextCode = row["CONTEXTCODE"].ToString();
                    listParameter.Add(new ReportParameter("ContextName", ContextName));
                    listParameter.Add(new ReportParameter("ContextCode", ContextCode));

                    // YPContextName is supplied only for these two report names; other reports get
                    // no such parameter.
                    if (ReportName == "肉品出场（厂、库）检验检疫合格证明" || ReportName == "免予检疫证明（外部）")
                    {
                        var EgName = "";
                        _certificationCollectingQuery.GetRdxxValue("RDXX_IN_CONTEXTNAME", ref EgName);
                        // Because of the last condition, only the external exemption report drops
                        // a trailing 检验所; for example, a five-character name ending in it keeps
                        // its first two characters. A name exactly three characters long is never
                        // cut.
                        if (EgName.Length > 3 && EgName.Substring(EgName.Length - 3, 3).Equals("检验所") && ReportName != "肉品出场（厂、库）检验检疫合格证明")
                        {
                            EgName = EgName.Substring(0, EgName.Length - 3);
                        }
                        listParameter.Add(new ReportParameter("YPContextName", EgName));
                    }
                }
            }
            finally
            {
                // Runs whether or not the query throws, so the DataSet is disposed on both paths.
                if (ds != null)
                {
                    ds.Dispose();
                }
            }

            //重新获取EgName
            CertificationEntities.IDataInfo firstItem = SelectedCollection.First();
            // Scans the public properties of the first record's runtime type and stops at the
            // first one named EgName. Only that one record supplies the value; if no such property
            // exists, EgTextCommand keeps its previous value.
            PropertyInfo[] pis = firstItem.GetType().GetProperties();
            for (int i=0;i<pis.Length;i++)
            {
                PropertyInfo pi = pis[i];
                if(pi.Name=="EgName")
                {
                    EgTextCommand = Convert.ToString(pi.GetValue(firstItem, null));
                    break;
                }
            }
            listParameter.Add(new ReportParameter("EgTextCommand", EgTextCommand));

            string EwmStr = string.Empty;
            // The empty check comes first, so Substring is never reached on an empty code. A code
            // starting with 0 or 1 is replaced by the institution name; any other first character,
            // for example 3, makes the code itself the QR source text.
            if (string.IsNullOrEmpty(ContextCode) || ContextCode.Substring(0, 1) == "0" || ContextCode.Substring(0, 1) == "1")
                EwmStr = ContextName;
            else
                EwmStr = ContextCode;

            //二维码
            QRCodeEncoder qrCodeEncoder = new QRCodeEncoder();
            //编码
            qrCodeEncoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;
            // Each QR module is drawn as 4 pixels, so a version 7 symbol of 45 modules per side is
            // 180 pixels across.
            qrCodeEncoder.QRCodeScale = 4;
            // The fixed version caps the content: version 7 with level M holds 122 bytes in byte
            // mode, and the UTF-8 bytes of the text must fit in that.
            qrCodeEncoder.QRCodeVersion = 7;
            //纠错
            qrCodeEncoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;
            //条码编号
            var url = _certificationCollectingQuery.GetEwmcode(_printFlag);
            // A code already stored under this print flag is reused. Only when the lookup returns
            // nothing is a new one generated from EwmStr and saved under the flag, so later prints
            // with the same flag get the same code.
            if (string.IsNullOrEmpty(url))
            {
                url = _certificationCollectingQuery.ReturnEwmcode(EwmStr);
                _certificationCollectingQuery.UpdEwmcode(_printFlag, url);
            }
            // UTF-8 is used so Chinese institution names are encoded as multi-byte byte-mode data.
            Bitmap map = qrCodeEncoder.Encode(url, Encoding.UTF8);
            MemoryStream ms = null;
            try
            {
                ms = new MemoryStream();
                // The bitmap is stored as JPEG and passed to the report as a Base64 string in the
                // QRcode parameter.
                map.Save(ms, ImageFormat.Jpeg);
                byte[] bytes = new byte[ms.Length];
                bytes = ms.ToArray();
                //将图片存于报表参数中
                listParameter.Add(new ReportParameter("QRcode", Convert.ToBase64String(bytes)));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ms.Close();
            }
            // Opens the preview with every parameter collected above.
            Print();
        }
        #endregion

        #region Utility Function

        /// <summary>
        /// 检查当前表名
        /// </summary>
        public void CheckCurrentTable()
        {
            // Only the Standard and Simplified declaration systems are mapped; any other version
            // leaves the table, report name and flag from the previous call.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Standard)
            {
                // Only the simple type name, without namespace, is matched; an unmatched name
                // leaves all four fields unchanged.
                object objEntityType = AsEntity.GetType().Name;
                string strEntityType = objEntityType as string;

                if (objEntityType == null)
                {
                    return;
                }

                switch (strEntityType)
                {
                    case "AnimalReleaseCertificateEntity":
                        TableNameContext = "放行动物";
                        TableName = "AnimalReleaseCertificateEntity";
                        ReportName = "动物离境检疫证明";
                        _printFlag = PrintDZflag.AnimalRelease.ToString();
                        break;
                    case "CbgApplicationEntity":
                        TableNameContext = "CBG检测申报";
                        TableName = "CbgApplicationEntity";
                        ReportName = "CBG收样登记单";
                        _printFlag = PrintDZflag.Common.ToString();
                        break;
                    case "ExemptionCertificateEntity":
                        TableNameContext = "免予检疫";
                        TableName = "LIMS_DATA_YW_SYS.WM_EXEMPTIONCERTIFICATE";
                        ReportName = "免予检疫证明（内部）";
                        _printFlag = PrintDZflag.Exemption.ToString();
                        break;
                    case "ProcessingOfMaterialsExemptionCertificateEntity":
                        TableNameContext = "无公害合格证";
                        TableName = "LIMS_DATA_YW_SYS.WM_PROCESSINGOFMATERIALSEXEMPTIONCERTI";
                        ReportName = "肉品出场（厂、库）检验检疫合格证明";
                        _printFlag = PrintDZflag.ProcessingOfMaterials.ToString();
                        break;
                    case "QuarantineCertificateManufacturingEntity":
                        TableNameContext = "生产环节";
                        TableName = "LIMS_DATA_YW_SYS.WM_PRODUCTIONLINK";
                        ReportName = "生产环节动物性食品检疫合格证明";
                        _printFlag = PrintDZflag.Manufacturing.ToString();
                        break;
                    case "CbgEntity":
                        TableNameContext = "CBG检测证书";
                        TableName = "LIMS_DATA_YW_CBG.CBG_CBG";
                        ReportName = "CBG检测证书";
                        _printFlag = PrintDZflag.Cbg.ToString();
                        break;
                    case "ExemptionCertificateOffEntity":
                        TableNameContext = "免予检疫出";
                        TableName = "LIMS_DATA_YW_SYS.WM_EXEMPTIONCERTIFICATE_OFF";
                        ReportName = "免予检疫证明（外部）";
                        _printFlag = PrintDZflag.ExemptionOff.ToString();
                        break;
                }
            }
            else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Simplified)
            {
                // The Simplified system matches mostly different entity types (several are Detail
                // types), though some map to the same table and report as the Standard branch.
                object objEntityType = AsEntity.GetType().Name;
                string strEntityType = objEntityType as string;

                if (objEntityType == null)
                {
                    return;
                }

                switch (strEntityType)
                {
                    case "AnimalOutOfIslandQuarantineCertificateEntity":
                        TableNameContext = "放行动物";
                        TableName = "LIMS_DATA_YW_SYS.ANIMAL_EXITISLANDCERTIFICATE";
                        ReportName = "出岛动物检疫合格证明";
                        _printFlag = PrintDZflag.Common.ToString();
                        break;
                    case "CBgLSEntity":
                        TableNameContext = "CBG检测申报";
                        TableName = "LIMS_DATA_YW_CBG.CBG_ANIMAL_YPQD";
                        ReportName = "CBG动物样品登记单";
                        _printFlag = PrintDZflag.CbgAnimal.ToString();
                        break;
                    case "ExemptionCertificateDetailEntity":
                        TableNameContext = "免予检疫";
                        TableName = "LIMS_DATA_YW_SYS.WM_EXEMPTIONCERTIFICATE";
                        ReportName = "免予检疫证明（内部）";
                        _printFlag = PrintDZflag.ExemptionDetail.ToString();
                        break;
                    case "ProcessingOfMaterialsExemptionCertificateDetailEntity":
                        TableNameContext = "无公害合格证";
                        TableName = "LIMS_DATA_YW_SYS.WM_PROCESSINGOFMATERIALSEXEMPTIONCERTI";
                        ReportName = "肉品出场（厂、库）检验检疫合格证明";
                        _printFlag = PrintDZflag.Common.ToString();
                        break;
                    case "QuarantineCertificateManufacturingOffEntity":
                        TableNameContext = "生产环节";
                        TableName = "LIMS_DATA_YW_SYS.WM_PRODUCTIONLINK_OFF";
                        ReportName = "生产环节动物性食品检疫合格证明（外部）";
                        _printFlag = PrintDZflag.ManufacturingOff.ToString();
                        break;
                    case "NoEpidemicDiseaseProofEntity":
                        TableNameContext = "无规定疫病";
                        TableName = "LIMS_DATA_YW_SYS.WM_PROOFFORCOUNCIL";
                        ReportName = "无规定疫病区证明";
                        _printFlag = PrintDZflag.NoEpidemicDisease.ToString();
                        break;
                    case "CbgDetailEntity":
                        TableNameContext = "CBG检测证书";
                        TableName = "LIMS_DATA_YW_CBG.CBG_CBG";
                        ReportName = "CBG检测证书";
                        _printFlag = PrintDZflag.Cbg.ToString();
                        break;
                    case "ExemptionCertificateOffDetailEntity":
                        TableNameContext = "免予检疫出";
                        TableName = "LIMS_DATA_YW_SYS.WM_EXEMPTIONCERTIFICATE_OFF";
                        ReportName = "免予检疫证明（外部）";
                        _printFlag = PrintDZflag.ExemptionOff.ToString();
                        break;
                }
            }
        }
        #endregion

        #region ICommand

        /// <summary>
        /// 获取打印命令 
        /// </summary>
        public ICommand VerifyDirectoryCommand
        {
            get
            {
                // Each read builds a new command whose parameter is the owning window. The dialog
                // result is set only after PrintData returns, so an exception leaves the window
                // open.
                return new RelayCommand<Window>(
                    f =>
                    {
                        PrintData();
                        f.DialogResult = true;

                    });
            }
        }

        /// <summary>
        /// 获取关闭打印预览窗口
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(
                    f =>
                    {
                        // Setting DialogResult to false closes a window shown with ShowDialog,
                        // without printing.
                        f.DialogResult = false;

                    });
            }
        }

        /// <summary>
        /// 打印数据
        /// </summary>
        public void Print()
        {
            // Returns silently when nothing is selected; the parameters already added stay in
            // listParameter.
            if (SelectedCollection == null)
            {
                return;
            }
            if (SelectedCollection.Count <= 0)
            {
                return;
            }

            Frm_PrintDialog dlgPrintView = new Frm_PrintDialog();
            // The current declaration system version is passed as its enum name string.
            dlgPrintView.PrintReport<CertificationEntities.IDataInfo>(ReportName, SelectedCollection, TableName, listParameter.ToArray(), ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType.ToString());
            // Show is non-modal, so control returns before the preview is closed.
            dlgPrintView.Show();
        }


        /// <summary>打印前复位: the parameters and tips of the last print cleared (the collection screen calls it before each print)</summary>
        public void InitData()
        {
            // A new list is assigned rather than the old one cleared, and EgTextCommand is reset
            // to today's date with a change notification.
            listParameter = new List<ReportParameter>();
            TipText = string.Empty;
            EgTextCommand = DateTime.Now.ToString("yyyy-MM-dd");
        }

        /// <summary>打印提示: the confirmation text shown, and the table of the current entity looked up</summary>
        public void Instance(string tipText)
        {
            TipText = tipText;
            // CheckCurrentTable reads AsEntity.GetType(), so it is only called when an entity has
            // been assigned.
            if (AsEntity != null)
                CheckCurrentTable();
        }
        #endregion

    }
}
