/*
 * Declares shared enums for the risk-control and model namespaces, plus the close handler for a
 * lower-right message window, reopening several namespaces in one file. None of the enums set
 * explicit values, so each member's number is its position from zero, and a field left unset reads
 * as the first member.
 */
using System.Resources;
using System.Security.AccessControl;
using System.Windows;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.IndexAnalysis;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification;
namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification
{
    /// <summary>
    /// 开票通知单添加或修改标志
    /// </summary>
    public enum KpTzdJsState
    {
        /// <summary>
        /// With no values given, add is 0 and edit is 1, so an unassigned field of this type means
        /// add.
        /// </summary>
        add,edit
    }

}namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.IndexAnalysis
{



    
    
    public enum ChartStyle
    {
    /// <summary>
    /// StackedColumn is 0 and is therefore the default style.
    /// </summary>
    StackedColumn,Pie, Line
    }
}namespace ETRIMP_IntegrationPlatWPF
{
    
    
    /// <summary>
    /// WinLowerRightMsgNotifyMsg.xaml 的交互逻辑
    /// </summary>
    public partial class WinLowerRightMsgNotifyMsg : ElraDor.ResourceDic.Windows.LowerRightMsgWindow
    {
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // Closing the window from the button; Window.Close raises the Closing event first,
            // which a handler may cancel.
            this.Close();
        }



    }
}namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    
    /// <summary>
    /// Doing is 0, so a new status starts as in progress until set to Success or Error.
    /// </summary>
    public enum OperateStatus
    {
        /// <summary>
        /// 进行中
        /// </summary>
        Doing,
        /// <summary>
        /// 成功
        /// </summary>
        Success,
        /// <summary>
        /// 失败
        /// </summary>
        Error
    }
    public enum OperateType
    {
        /// <summary>
        /// 上传
        /// </summary>
        Upload,
        /// <summary>
        /// 下载
        /// </summary>
        Download
    }
}namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common
{
    /// <summary>
    /// Add is 0; inserting a member before another shifts the numbers of all that follow.
    /// </summary>
    public enum CurrentStatus { Add, View,Edit,Hztx,ViewZzsfp,ViewKp_tzd, Sbcz, Ywsjpf };
}namespace ETRIMP_IntegrationPlatWPF.Model
{
    
    
    public enum BallColorEnum
    {
        Green,
        Red,
        Orange,
        Gray
    }
    
    
    public enum InfoErrorStatus
    {
        序号重复,
        缺少数据,
        序号为空,
        出口数量为零
    }
    
    
    public enum InfoBallSource
    {
        出口明细申报, 零税申报, 智能申报
    }
    
    
    public enum InfoTableNames
    {
        出口明细, 进货明细, 离岸价差异, 商品码调整, 出口不能收汇, 备案单证, 冲减申报, 情况说明, 国际运输, 航空运输, 国际客运, 铁路货运, 航天运输, 航天收款,零税率明细,零税率收款,零税率出口,零税率进货,函调情况表,
        代办退税表,业务台账,表头信息及货物信息,货单信息
    }
    
    
    public enum BgdErrorType
    {
        /// <summary>
        /// UnKnow is 2, not the default; an unset value reads as the first member.
        /// </summary>
        信息不齐数据, 未申报数据, UnKnow
    }
    
    public enum SCSerialNumber
    {
        WL, RQ, FPH, SCH
    }
    
    public  enum  ActionEnum
    {
        Go,Stop,Finish
    }
    /// <summary>
    /// 申报前几种情况，未申报，完成出口申报，开票、、、、
    /// </summary>
    public enum DataBeforeDeclarationStatus
    {
        Wsb, YsbDeclare,
        YshDeclare,
        笔笔归戈审批通过
    }

    public enum ShowCurrentProgress
    {
        /// <summary>
        /// Null here is an ordinary member with value 0, not a null reference.
        /// </summary>
        Null, Wait,Complete
    }

    public enum MainState
    {
       None,Default,Check, More, Msg
    }

    public enum SortBy
    {
      bgdNo,invNo,ljDate
    }

    public enum MonthState
    {
        Before, Current, After, Pass
    }
}
