/*
 * Chooses a cell template for an upload or download row from a two-item list holding the operation
 * type and its status. SelectTemplate reads index 0 as the type and index 1 as the status, then
 * picks one of six template properties set from XAML. Any item that is not such a list, or has a
 * status other than Doing, Success or Error, falls back to the base selector.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.TemplateSelector
{
    /// <summary>
    /// 上传下载操作状态DataTemplate选择器
    /// </summary>
    public class UpDownLoadCellTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// 上传数据模版
        /// </summary>
        public DataTemplate UpLoadTemplate { get; set; }
        /// <summary>
        /// 下载数据模版
        /// </summary>
        public DataTemplate DownLoadTemplate { get; set; }
        /// <summary>
        /// 下载失败数据模版
        /// </summary>
        public DataTemplate DownLoadFaidTemplate { get; set; }
        /// <summary>
        /// 上传失败数据模版
        /// </summary>
        public DataTemplate UpLoadFaidTemplate { get; set; }
        /// <summary>
        /// 下载成功数据模版
        /// </summary>
        public DataTemplate DownLoadSucceedTemplate { get; set; }
        /// <summary>
        /// 上传成功数据模版
        /// </summary>
        public DataTemplate UpLoadSucceedTemplate { get; set; }
        /// <summary>
        /// 选择DataTemplate
        /// </summary>
        /// <param name="item"></param>
        /// <param name="container"></param>
        /// <returns></returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var list = item as List<object>;
            if (list != null)
            {
                // The list must have at least two items of the matching enum types. A shorter list
                // throws ArgumentOutOfRangeException, and a wrong item type throws
                // InvalidCastException.
                var operateType = (RiskControl.Model.OperateType)list[0];
                var operateStatus = (RiskControl.Model.OperateStatus)list[1];
                switch (operateStatus)
                {
                    case RiskControl.Model.OperateStatus.Doing:
                        // Any type other than Upload gets the download variant; for example,
                        // (Upload, Doing) yields UpLoadTemplate.
                        return operateType == RiskControl.Model.OperateType.Upload ? UpLoadTemplate : DownLoadTemplate;
                    case RiskControl.Model.OperateStatus.Success:
                        return operateType == RiskControl.Model.OperateType.Upload ? UpLoadSucceedTemplate : DownLoadSucceedTemplate;
                    case RiskControl.Model.OperateStatus.Error:
                        return operateType == RiskControl.Model.OperateType.Upload ? UpLoadFaidTemplate : DownLoadFaidTemplate;
                    default:
                        break;
                }
            }
            // The base DataTemplateSelector returns null here, so the cell keeps its default
            // presentation.
            return base.SelectTemplate(item, container);
        }
    }
}
