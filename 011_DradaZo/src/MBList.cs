/*
 * Pairs a field name with a table name; the constructor stores both strings unchanged in public
 * fields.
 */
using System;

namespace DradaZo
{
    /// <summary>
    /// 数据库数据交互
    /// </summary>
    public class MBList
    {
        // 数据交互字段名,服务器字段名
        public String keyName;
        // 数据库表名
        public String tabName;

        public MBList(String keyName, String tabName)
        {
            this.keyName = keyName;
            this.tabName = tabName;
        }
    }   
}
