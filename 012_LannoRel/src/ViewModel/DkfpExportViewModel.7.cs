using System.Windows;
using ElraDor.Helper;
using LannoRel.Common;
using LannoRel.Model;
using Entities.InvoiceEntities;
using System.Windows.Interop;
using ETRIMP_BusinessLogic.Invoice;
using ETRIMP_BusinessLogic;
using ETRIMP_BusinessLogic.Common;
using System.Data;
using Entities;
using ControlLibrary.Message;
using Entities.Guidance;
using Entities.PlatFormEntities;
using ControlLibrary;
using EvmeBex.HelpController;
using EvmeBex.OraHelperSet;
using EvmeBex.CusDataTableDefine;
using ControlLibrary.Message.Helper;
using EvmeBex.SqlHelperSet;
using ETRIMP_Common.FileSerializeHelper;
using ExportHelper;
using WelveLio.ModelBase;
using CylaVio;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using HtmlAgilityPack;
using Newtonsoft.Json;
using VATexpertCall.AliyunGateWayProvider;
using SeldaLix.Invoice;
using WelveLio.ExcelOperator;
using Application = System.Windows.Application;
using ADMANENTPARAMS = Entities.InvoiceEntities.ADMANENTPARAMS;
using CommonSchema = ETRIMP_Common.CommonSchema;
using DataTable = System.Data.DataTable;
using CommonService = LannoRel.Common.CommonService;
using WelveLio;
using ControlLibrary.Excel;
namespace LannoRel.ViewModel
{
    public partial class DkfpExportViewModel : ObservableObject
    {
    }
}
