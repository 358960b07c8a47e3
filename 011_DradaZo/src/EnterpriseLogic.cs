/*
 * Reads three tables through one shared static DataOperate instance and returns entity objects.
 * QueryEnterpriceRDXX keeps only the first row and rewrites two of its text fields into
 * single-letter codes. The other two methods return whole lists, and QueryEnterpriseKZ turns an
 * empty result into null.
 */
using System.Collections.Generic;
using System.Linq;
using EvmeBex;
using Entities.PlatFormEntities;

namespace DradaZo
{
    /// <summary>
    /// 查询企业笔录信息使用的逻辑。
    /// </summary>
    public class EnterpriseLogic
    {
        /// <summary>
        /// Static, so every EnterpriseLogic instance issues its queries through this one object.
        /// </summary>
        static readonly DataOperate _dataOperate = new DataOperate();
         public EnterpriceRDXXEntity QueryEnterpriceRDXX()
        {
             IList<EnterpriceRDXXEntity> rdxxList = null;
             string sql = "select * from EnterpriceRDXX";
             rdxxList = _dataOperate.Query<EnterpriceRDXXEntity>(sql);
             // Only the first row is used and any further rows are ignored; an empty table gives
             // null.
             if (rdxxList.Count > 0)
             {
                 // 是 (yes) becomes Y and 否 (no) becomes N; any other value, including one already
                 // coded as Y, is returned unchanged.
                 if (rdxxList[0].ysmj == "是")
                 {
                     rdxxList[0].ysmj = "Y";
                 }
                 else if (rdxxList[0].ysmj == "否")
                 {
                     rdxxList[0].ysmj = "N";
                 }
                 // 封闭现场 becomes H and 部分封闭现场 becomes P; any other value passes through as read.
                 if (rdxxList[0].ysfw == "封闭现场")
                 {
                     rdxxList[0].ysfw = "H";
                 }
                 else if (rdxxList[0].ysfw == "部分封闭现场")
                 {
                     rdxxList[0].ysfw = "P";
                 }
                 return rdxxList[0];
             }
             else
             {
                 return null;
             }
        }
         public IList<EnterpriseKZEntity> QueryEnterpriseKZ()
         {
             string sql = "select * from EnterpriceRDQZ";
             IList<EnterpriseKZEntity> kzdbList = _dataOperate.QueryData<EnterpriseKZEntity>(sql);
             // An empty result comes back as null rather than an empty list, so callers must test
             // for null.
             if (kzdbList.Count > 0)
             {
                 return kzdbList;
             }
             return null;
         }
        public IList<EnterpriceRDBGEntity> QueryEnterpriceRDBG()
        {
            // The list is returned as Query gives it, with no code mapping and no empty check.
            return _dataOperate.Query<EnterpriceRDBGEntity>("select * from EnterpriceRDBG");
        }

    }
}
