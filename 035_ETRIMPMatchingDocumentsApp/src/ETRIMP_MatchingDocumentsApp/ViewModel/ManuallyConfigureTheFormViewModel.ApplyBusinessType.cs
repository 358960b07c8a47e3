/*
 * Sets the business type code and name on a selected row's Bgd, either copying them from
 * ReferenceModel.Bgd or taking them from the two caller-supplied builders, depending on the
 * reference type text and the row's yb_bz.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using ETRIMP_MatchingDocumentsApp.Model;
using ZalraRel;
using ElraDor.Model;
using ElraDor.ResourceDic.Windows;
using WelveLio;
using ETRIMP_Common;
using Entities.MatchingDocuments;
using DetailEntities;
using Entities;
using Entities.CustomsDeclaration;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ElraDor.Helper.ObservableObject
    {
        #region 方法
        /// <summary>
        /// 按参照项设置业务类型
        /// </summary>
        /// <param name="e">选择的项</param>
        /// <param name="bztype">业务类型编码</param>
        /// <param name="bzname">业务类型名称</param>
        private void ApplyBusinessType(MatchingModifyNewModel e, StringBuilder bztype, StringBuilder bzname)
        {
            // Contains is a substring test, so any reference business type that includes "运费"
            // anywhere takes this branch.
            if (ReferenceModel.Bgd.BusinessType.Contains("运费"))
            {
                // Exact equality is required here, so only rows whose yb_bz is exactly "运费"
                // inherit the reference values.
                if (e.Bgd.yb_bz == "运费")
                {
                    e.Bgd.BusinessType = ReferenceModel.Bgd.BusinessType;
                    e.Bgd.BusinessTypeName = ReferenceModel.Bgd.BusinessTypeName;
                }
                else
                {
                    // ToString reads the builders' current contents, so the caller must fill
                    // bztype and bzname before this call.
                    e.Bgd.BusinessType = bztype.ToString();
                    e.Bgd.BusinessTypeName = bzname.ToString();
                }
            }
            else
            {
                // Without "运费" in the reference type, every row copies the reference code and name
                // whatever its yb_bz.
                e.Bgd.BusinessType = ReferenceModel.Bgd.BusinessType;
                e.Bgd.BusinessTypeName = ReferenceModel.Bgd.BusinessTypeName;
            }
        }

        #endregion
    }
}
