/*
 * Maps an upper-case dbf file code to a table name and a declaration year, both read as resource
 * strings by integer key. Which code-to-table pairs apply depends on the current declaration
 * system version type.
 */
using ETRIMP_Common;
using ElraDor.Helper;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {

        /// <summary>
        /// 根据dbf文件得到对应的表名称
        /// </summary>
        /// <param name="dbfCode">dbf文件名称的大写</param>
        /// <param name="sbYear">实体类名称中用到的每个Dbf文件对应的声报的年份</param>
        /// <returns>dbf文件对应的表名称</returns>
        public string GetTabName(string dbfCode, ref string sbYear)
        {
            // Stays empty when no code matches, and sbYear then keeps the caller's value, so
            // callers must check for an empty result.
            string tabName = string.Empty;

            // Report_Version uses one set of code keys and table keys. Any other version type uses
            // the else set.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Report_Version)
            {
                // Each code is compared with == (ordinal and case-sensitive). The first match
                // wins, so a code equal to two resource values takes the earlier branch.
                if (dbfCode == (string)GetResourceString(15910))
                {
                    tabName = (string)GetResourceString(46374);
                    sbYear = (string)GetResourceString(20708);
                }
                else if (dbfCode == (string)GetResourceString(46194))
                {
                    tabName = (string)GetResourceString(46400);
                    sbYear = (string)GetResourceString(12028);
                }
                else if (dbfCode == (string)GetResourceString(46202))
                {
                    // Key 46430 is also reached in the other branch through code key 46210, so two
                    // different codes can return the same table name.
                    tabName = (string)GetResourceString(46430);
                    sbYear = (string)GetResourceString(12028);
                }
            }
            else
            {
                // Code key 15910 is shared with the report branch, but here it leads to table key
                // 46456.
                if (dbfCode == (string)GetResourceString(15910))
                {
                    tabName = (string)GetResourceString(46456);
                    sbYear = (string)GetResourceString(20708);
                }
                else if (dbfCode == (string)GetResourceString(5250))
                {
                    tabName = (string)GetResourceString(46486);
                    sbYear = (string)GetResourceString(12028);
                }
                else if (dbfCode == (string)GetResourceString(46210))
                {
                    tabName = (string)GetResourceString(46430);
                    sbYear = (string)GetResourceString(12028);
                }
            }

            // The caller reads sbYear through the ref parameter and the table name from this
            // return value.
            return tabName;
        }
    }
}
