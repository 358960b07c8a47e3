using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Input;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using Entities;
using Entities.InvoiceEntities;
using EvmeBex;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// Data export: the export window (WinDataExport, DataExportVM) writes the records its opener
    /// hands it into a workbook in the day's export folder; the data exchange window (DataExport,
    /// MoreDataExportViewModel) first checks that the year asked for has data in the local tables.
    /// </summary>
    [Collection("platform files")]
    public class DataExportTests : IDisposable
    {
        private readonly LocalDatabase local;
        private readonly string dir;
        private readonly string config;
        private readonly CommonEnum.DeclareSystemType version;

        public DataExportTests()
        {
            local = new LocalDatabase("jt034-dataexport");
            dir = local.Dir;
            version = GlobalSystemParam.CurrentSBVersionType;
            GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.StandardRule;
            // the export folder setting, read beside the program as the windows read it
            config = AppDomain.CurrentDomain.BaseDirectory + "ExtendConfig/CommonConfigs.xml";
        }

        public void Dispose()
        {
            GlobalSystemParam.CurrentSBVersionType = version;
            if (File.Exists(config)) File.Delete(config);
            local.Dispose();
        }

        [Fact]
        public void Selected_records_are_written_to_the_export_workbook()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(config));
            File.WriteAllText(config, "<RDPFilePath>" + Path.Combine(dir, "out") + "/</RDPFilePath>");
            DataTable head = new DataTable();
            head.Columns.Add("cpname");
            head.Columns.Add("TaxpayerNo");
            List<ParentClass> chosen = new List<ParentClass>
            {
                new InvoiceDetail { cpname = "甲公司", TaxpayerNo = "913100001", address = "not exported" },
                new InvoiceDetail { cpname = "乙公司", TaxpayerNo = "913100002" },
            };
            DataExportVM vm = new DataExportVM();
            vm.WPF_DataExport("逾期记录", chosen, head, null, null);

            Assert.False(string.IsNullOrEmpty(vm.GetDataExportPath()));
            string file = vm.DataExport();

            ISheet sheet;
            using (FileStream fs = File.OpenRead(file)) sheet = new HSSFWorkbook(fs).GetSheet("逾期记录");
            Assert.Equal(2, sheet.LastRowNum);
            Assert.Equal("cpname", sheet.GetRow(0).GetCell(0).StringCellValue);
            Assert.Equal("TaxpayerNo", sheet.GetRow(0).GetCell(1).StringCellValue);
            Assert.Null(sheet.GetRow(0).GetCell(2));
            Assert.Equal("甲公司", sheet.GetRow(1).GetCell(0).StringCellValue);
            Assert.Equal("913100002", sheet.GetRow(2).GetCell(1).StringCellValue);
        }

        [Fact]
        public void Confirm_refuses_a_year_without_data_and_goes_on_for_one_with_data()
        {
            local.CreateTables("IntegrationPlat.sql");
            new DataOperate().ExecuteSql("insert into 共享经费卡号 values ('202401')");
            MoreDataExportViewModel vm = new MoreDataExportViewModel();
            // the OK button's command (RelayCommand<Window>: its type is not named here)
            ICommand ok = (ICommand)typeof(MoreDataExportViewModel).GetProperty("QrduBtnClick").GetValue(vm, null);

            vm.Sbym = "202301";
            ok.Execute(null);
            Assert.Equal("当前年度没有可导出的数据", vm.ErrorShowText);

            // no export folder is set: the year is accepted and the export stops at the folder check
            vm.Sbym = "202401";
            ok.Execute(null);
            Assert.Equal("请先设置数据导出路径", vm.ErrorShowText);
            Assert.False(vm.FlyPanelIsOpen);
        }
    }
}
