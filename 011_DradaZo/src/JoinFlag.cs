/*
 * Pairs a field name with a table name and an alias, storing all three strings unchanged in public
 * fields.
 */
using System;

namespace DradaZo
{
    public class JoinFlag
    {
        // 数据交互字段名,服务器字段名
        public String keyName;
        // 数据库表名
        public String tabName;
        // 别名
        public String alias;

        public JoinFlag(String keyName, String tabName, String alias)
        {
            this.keyName = keyName;
            this.tabName = tabName;
            this.alias = alias;
        }
    }
}
