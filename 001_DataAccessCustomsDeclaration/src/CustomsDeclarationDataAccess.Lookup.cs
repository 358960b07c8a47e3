using System;
using System.Linq.Expressions;

namespace DataAccess_CustomsDeclaration
{
    public partial class CustomsDeclarationDataAccess
    {
        /// <summary>
        /// Stand-in for the obfuscator's hidden-string table that this class looks table names and
        /// SQL fragments up in by number. It holds no strings and no decoder: every lookup returns
        /// string.Empty.
        /// </summary>
        private static object LookupConstant(int index)
        {
            return string.Empty;
        }

        /// <summary>
        /// 取表达式所指成员的名称，例如 GetName(() => DataTableEditInfo.DitID) 得到 "DitID"
        /// </summary>
        private static string GetName<T>(Expression<Func<T>> member)
        {
            return ((MemberExpression)member.Body).Member.Name;
        }
    }
}
