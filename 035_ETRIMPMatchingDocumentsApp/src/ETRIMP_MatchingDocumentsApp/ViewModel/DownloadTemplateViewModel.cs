/*
 * Builds the download template for the reconciliation file, titled with the app name set here. An
 * export builder is keyed on the order-number column and given four more columns, each mapped to a
 * table field's description. Its rows are filled from the business logic's temporary numbers. When
 * the view loads, the base handling runs first and then the file export starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.ViewModel;
using ZalraRel;
using DetailEntities;
using Entities;
using System.Diagnostics.CodeAnalysis;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public class DownloadTemplateViewModel: DownloadTemplateViewModelBase
    {
        #region Func

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public void DownloadTemplate()
        {
            base.AppName = "对账文件";
            //实例化导出构建表
            IExportBuilder resBuilder = this.CreateBuilder("单号", Entities.ExportSubject.Res.ToString())
               .AttachProperty("收款人", Entities.TableField.GetDescription(Entities.TableField.MatchingDocumentsBudget_VBAUDITSIGNA))//收款人
               .AttachProperty("款项性质", Entities.TableField.GetDescription(Entities.TableField.MatchingDocumentsBudget_VCAUSEDES))//款项性质
               .AttachProperty("金额", Entities.TableField.GetDescription(Entities.TableField.MatchingDocumentsMaintain_BUDGET_AMOUNT))//预算金额
               .AttachProperty("来款账号", Entities.TableField.GetDescription(Entities.TableField.MatchingDocumentsBudget_ACCTSERIAL)); //来款账号

            // These five names repeat the builder's column headers in the same order, with the key
            // column first, so a new column must be added in both places.
            List<string> ImportFields = new List<string>();
            ImportFields.Add("单号");
            ImportFields.Add("收款人");
            ImportFields.Add("款项性质");
            ImportFields.Add("金额");
            ImportFields.Add("来款账号");
            resBuilder.InitData(new MatchingDocumentBizLogic().GetTempBgdNo() , ImportFields );
            // First() throws if TableCollections is empty.
            SheetName = TableCollections.First();
        }

        #endregion

        #region 事件
        protected override void LoadedEvent(object obj)
        {
            base.LoadedEvent(obj);
            // The export begins only after the base load handling has finished.
            StartExportFile(obj);
        }
        #endregion
    }
}
