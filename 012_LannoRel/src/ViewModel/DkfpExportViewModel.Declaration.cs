using System.Windows;
using ElraDor.Helper;
using LannoRel.Model;
using Entities.InvoiceEntities;
using System.Windows.Interop;
using ETRIMP_BusinessLogic;
using System.Data;
using Entities;
using Entities.PlatFormEntities;
using CylaVio;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using HtmlAgilityPack;
using Newtonsoft.Json;
using Application = System.Windows.Application;
using DataTable = System.Data.DataTable;
using WelveLio;
namespace LannoRel.ViewModel
{
    public partial class DkfpExportViewModel : ObservableObject
    {
    }
}
