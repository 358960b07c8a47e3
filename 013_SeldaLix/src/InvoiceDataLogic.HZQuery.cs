using System.Runtime.CompilerServices;

namespace SeldaLix
{
    /// <summary>
    /// Written for the build: what the red-letter query tab (012 InvoiceNotificationHZQueryViewModel) calls on the data
    /// logic: one statement run as it stands, and a user-defined statement filled with its table and key list.
    /// </summary>
    public partial class InvoiceDataLogic
    {
        //执行一条SQL语句，返回受影响的行数
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ExecuteNonQuery(string sql)
        {
            return dataOperate.ExecuteNonQuery(sql);
        }

        //用户定义的语句：{0} 为表名，{1} 为主键列表
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetUserDefineSql(string statement, string tabName, string keys)
        {
            return string.Format(statement ?? string.Empty, tabName, keys);
        }
    }
}
