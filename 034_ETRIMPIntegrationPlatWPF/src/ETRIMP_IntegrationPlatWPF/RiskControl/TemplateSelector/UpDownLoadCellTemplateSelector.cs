/*
 * Picks a WPF cell template from a two-element list that pairs an operation type with its status.
 * It returns one of six template properties that are assigned from outside, and otherwise defers
 * to the base selector.
 */
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.TemplateSelector
{
    public class UpDownLoadCellTemplateSelector : DataTemplateSelector
    {
        //上传DataTemplate
        public DataTemplate UpLoadTemplate { get; set; }

        //下载DataTemplate
        public DataTemplate DownLoadTemplate { get; set; }

        //下载失败DataTemplate
        public DataTemplate DownLoadFaidTemplate { get; set; }

        //上传失败DataTemplate
        public DataTemplate UpLoadFaidTemplate { get; set; }

        //下载成功DataTemplate
        public DataTemplate DownLoadSucceedTemplate { get; set; }

        //上传成功DataTemplate
        public DataTemplate UpLoadSucceedTemplate { get; set; }
        /// <summary>
        /// 重写SelectTemplate方法...
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Any item that is not a List<object>, including null, skips the switch and goes
            // straight to the base call.
            List<object> param = item as List<object>;
            if (param != null)
            {
                // The list must hold at least two entries, with the type first and the status
                // second; a shorter list throws when indexed.
                OperateType type = (OperateType)param[0];
                OperateStatus status = (OperateStatus)param[1];
                switch (status)
                {
                    case OperateStatus.Doing:
                        // Only Download selects the download templates; every other type value is
                        // treated as upload, and the same split repeats for each status.
                        if (type == OperateType.Download)
                        {
                            return DownLoadTemplate;
                        }
                        else
                        {
                            return UpLoadTemplate;
                        }
                    case OperateStatus.Error:
                        if (type == OperateType.Download)
                        {
                            return DownLoadFaidTemplate;
                        }
                        else
                        {
                            return UpLoadFaidTemplate;
                        }
                    case OperateStatus.Success:
                        if (type == OperateType.Download)
                        {
                            return DownLoadSucceedTemplate;
                        }
                        else
                        {
                            return UpLoadSucceedTemplate;
                        }
                }
            }
            // Also reached when the status is none of Doing, Error or Success.
            return base.SelectTemplate(item, container);
        }
    }
}
