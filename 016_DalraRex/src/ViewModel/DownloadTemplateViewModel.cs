/*
 * Defines which import templates can be downloaded, one CreateBuilder call per table with optional
 * column notes. The ledger table t_jltz_info is offered only to the three verification user
 * rights; the adjustment and allocation-rate tables are offered to everyone.
 */
using ElraDor.ViewModel;
using ETRIMP_Common;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 下载导入模板的视图模型
    /// </summary>
    public partial class DownloadTemplateViewModel : DownloadTemplateViewModelBase
    {
        public DownloadTemplateViewModel()
        {
            // The notes are attached per column name, e.g. both bgd_no and dlzm_no carry the rule
            // that they cannot both be empty.
            CreateBuilder("t_jlck_info", "已核销调整表")
                 .SetComment("bgd_no", "报关单号和代理证明号不能同时为空")
                 .SetComment("dlzm_no", "报关单号和代理证明号不能同时为空")
                 .SetComment("tdcode", "按照进（出口）货物报关单相应的贸易性质代码填写")
                 .SetComment("jckbz", "填写“I”或“E”");
            // Any other UserRight gets only the t_jlck_info and t_jlba_info templates.
            if (GlobalSystemParam.UserRight == CommonEnum.UserRights.十分类加核销用户
                || GlobalSystemParam.UserRight == CommonEnum.UserRights.三分类加核销用户
                || GlobalSystemParam.UserRight == CommonEnum.UserRights.核销用户)
            {
                CreateBuilder("t_jltz_info", "核销台账表")
                    .SetComment("jckbz", "填写“I”或“E”");
            }
            CreateBuilder("t_jlba_info", "分配率备案表");
        }
    }
}
