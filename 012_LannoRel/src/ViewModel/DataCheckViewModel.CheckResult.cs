/*
 * Turns invoice detail tuples into rows of InfoCollections, flagging each row's tax classification
 * code as missing, not 19 characters long, or fine. It also shows a lower-right notice for the
 * exception export, whose button opens the workbook through LoadPath.
 */
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using WelveLio;
using LannoRel.Model;
using SeldaLix;
using Entities.InvoiceEntities;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace LannoRel.ViewModel
{
   public partial class DataCheckViewModel:ObservableObject
   {
        /// <summary>
        /// Only builds and shows the notice; the path in its text must match the one LoadPath
        /// opens, since each builds it separately.
        /// </summary>
        void DataCheckExportExceptionExcel()
        {
            WinLowerRightMsg winLowerRightMsg = new WinLowerRightMsg();
            winLowerRightMsg.DataContext = new LowerRightMsgViewModel() { Title = "发票数据检测结果导出成功", Text = "导出路径：" + App.GB_ExportFilePath + "\\DataCheckInvoiceExceptionDetail.xls" ,ShowState=ShowState.已完成,IsEnableClick=true,ExplainText= "打开所在文件夹",ExplainCommand=new RelayCommand(LoadPath)};
            winLowerRightMsg.Show();
        }

        void DataCheckResult(List<kn<string, string, string, string, string, string, string, string, string>> list)
        {
            // The snapshot is taken once, so rows added by this loop are not checked against later
            // items, and two equal items in one list are both added.
            var fcms = InfoCollections.ToList();
            foreach (var item in list)
            {
               var dcs= fcms.Where(g=>g.cmcode+g.cmname+g.ggxh==item.cmcode+item.cmname+item.ggxh).FirstOrDefault();
                // An item is skipped only when a row with the same code, name and spec already
                // exists and that row's update property is null or its field name is "spbm" or "税收分类编码".
                if (dcs != null && fcms.Any(g => g.cmcode + g.cmname == item.cmcode + item.cmname))
                {
                    if (dcs.InfoFieldUpdateProperty==null || dcs.InfoFieldUpdateProperty.FieldName == "spbm" || dcs.InfoFieldUpdateProperty.FieldName == "税收分类编码")
                    {
                        continue;

                    }
                }
             // Each new row gets an editable tax-code field limited to 19 characters. For example,
             // an 18-character spbm gets the length message, and a null or empty one gets the enum
             // name.
             InfoCollections.Add(new DataCheckShowDataModel() { InfoCkbgd_ID = item.ckbgd_ID
             , InfoNumber = item.bgd_no,
                 InfoSerialNum = item.spxh,
                 InfoName = item.cmcode,
              
                 InfoGoodsName = item.cmname,
                 InfoUnit = item.cmunit,
                 InfoStandard = item.ggxh,
                 InfoProductCode = item.qyspbm,
                 InfoTaxCode = item.spbm,
                 InfoErrorStatus = string.IsNullOrEmpty(item.spbm) ? InfoErrorStatus.不可用的税收分类编码.ToString() : (item.spbm.Length != 19 ? "税收分类编码错误,必须为19位！" : "") ,                
                 InfoFieldUpdateProperty=new FieldUpdateProperty() { FieldMaxLength=19,FieldName="税收分类编码",FieldText=item.spbm,FieldType=typeof(string), FieldShuiYinText="请输入19位税收分类编码"}

             });
            }
        }
       /// <summary>
       /// Opens the same file path that the export notice reports.
       /// </summary>
       void LoadPath() {
           ExcelHelper.OpenExcelFiles(App.GB_ExportFilePath + "\\DataCheckInvoiceExceptionDetail.xls");
    }
    }
}
