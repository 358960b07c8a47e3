using System;
using System.Linq.Expressions;

namespace DalraRex
{
    /// <summary>
    /// The name of a property picked by an expression, for change notices
    /// (AddUpdImportAdjustViewModel: <c>Prop&lt;T&gt;.Name(t => t.BottomCollectionTdcode)</c>).
    /// </summary>
    public static class Prop<T>
    {
        public static string Name<TValue>(Expression<Func<T, TValue>> property)
        {
            return ((MemberExpression)property.Body).Member.Name;
        }
    }
}
