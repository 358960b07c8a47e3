/*
 * Reads every row of t_ckbgd_info into CustomsDeclarationForExport objects through a new
 * DataOperate, with no filter, so each call returns the whole table.
 */
using System.Collections.Generic;
using EvmeBex;
using Entities.CustomsDeclaration;

namespace DataAccess_MatchingDocuments
{
    /// <summary>
    /// 核注核销数据访问
    /// </summary>
    internal class MatchingDocumentsDataAccess
    {
        /// <summary>
        /// 获取报关单内容(出口报关单表 t_ckbgd_info 的全部记录)
        /// </summary>
        public IList<CustomsDeclarationForExport> GetCustomsDeclaration()
        {
            return new DataOperate().Query<CustomsDeclarationForExport>("t_ckbgd_info");
        }
    }
}
