using SeldaLix;
using System.Windows;
using System.Windows.Controls;
using LannoRel.Model;
using Entities;
using ElraDor.Helper;
using ElraDor.ResourceDic.Windows;
using Entities.MatchingDocuments;
using Entities.WM.RiskControlEntities;
using ETRIMP_BusinessLogic;
using System.Windows.Threading;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 发票通知单，红字查询vm，新建、修改、查询、详情的公共vm
    /// </summary>
    public partial class InvoiceNotificationHZQueryViewModel : ObservableObject
    {
    }
}
