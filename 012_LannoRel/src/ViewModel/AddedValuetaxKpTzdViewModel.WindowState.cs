using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using LannoRel.Model;
using SeldaLix;
using Entities;
using System.Windows;
using ElraDor;
using ElraDor.ResourceDic.Windows;
using Entities.WM.RiskControlEntities;
using ETRIMP_BusinessLogic;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 用于关联增值税发票
    /// </summary>
    public partial class AddedValuetaxKpTzdViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// 窗口状态
        /// </summary>
        public TheCurrentEntityType TheCurrentEntityType { get; set; }

    }
}
