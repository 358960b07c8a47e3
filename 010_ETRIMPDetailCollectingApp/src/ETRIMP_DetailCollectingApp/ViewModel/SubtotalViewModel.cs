/*
 * Sets up the subtotal screen's query state and fills the unit list from one of two constant
 * arrays, chosen by whether the screen is in SB mode.
 */
using ElraDor.Helper;
using System.Windows;
using System.Collections.ObjectModel;
using TorvoNix;
using Entities;
using DetailEntities;
using ETRIMP_Common;
using System.Runtime.CompilerServices;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 小计界面的ViewModel
    /// </summary>
    public partial class SubtotalViewModel : ObservableObject
    {
        /// <summary>
        /// 是否为收保界面
        /// </summary>
        public bool IsSB { get; set; }
        /// <summary>
        /// 内存中选中的数据
        /// </summary>
        public string QurreySBYM { get; set; }
        /// <summary>
        /// 品目or品种标识数据
        /// </summary>
        public string QurreySBNO { get; set; }
        /// <summary>
        /// 过滤条件
        /// </summary>
        public string FilterCondition { get; set; }
        /// <summary>
        /// 查询时的表名
        /// </summary>
        public string TableName { get; set; }
        
        /// <summary>
        /// 初始化一些信息
        /// </summary>
        public void Initial()
        {
            // Collections that were assigned from outside are kept; only null ones are created
            // here.
            if (UnitArea == null)
                UnitArea = new ObservableCollection<QueryArea>();
            // ClarityLabels is created here but is left empty by this method.
            if (ClarityLabels == null)
                ClarityLabels = new ObservableCollection<QueryArea>();
            // Because filling only happens when the list is empty, repeated calls add no
            // duplicates: if ConditionUnitSB had three entries, the first call adds three items
            // and later calls add none.
            if (UnitArea.Count == 0)
            {
                // IsSB must be set before the first call, because once UnitArea has items the
                // choice between the SB and TS lists is not made again.
                if (this.IsSB)
                {
                    for (int i = 0; i < SbymConstant.ConditionUnitSB.Length; i++)
                        UnitArea.Add(new QueryArea(SbymConstant.ConditionUnitSB[i]));
                }
                else
                {
                    // Each entry of ConditionUnitTS becomes one QueryArea, added in array order.
                    for (int i = 0; i < SbymConstant.ConditionUnitTS.Length; i++)
                        UnitArea.Add(new QueryArea(SbymConstant.ConditionUnitTS[i]));
                }
            }
        }
    }
}
