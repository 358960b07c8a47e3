/*
 * Makes one ObservableCollection match another in place, overwriting items at shared positions and
 * then removing surplus items or appending missing ones. Bound views therefore get item-level
 * change notifications instead of a replaced collection. Callers must keep the returned
 * collection, because a null target is swapped for a new one.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;

/// <summary>
/// 根据不同的情况下自动(直接复制集合、增加新的子项或者删除集合的某一项等情况下)刷新集合，以保证DataGrid的自动更新功能正常。
/// 如果是直接对集合进行了相关操作，DataGrid可能不会及时相应的，你需要强行刷新，
/// 可以直接把Binding语句重新执行一次，也可以调用DataGrid的Items.Refresh()方法。后者性能更好。
/// 但是如果采用 DataGridQuickUpdate.CopyCollection(ObservableCollection<T> collection, ObservableCollection<T> newCollection)这样的方式进行数据更新就会有比较高的效率。
/// </summary>
namespace ETRIMP_BusinessLogic
{
    public class DataGridQuickUpdate
    {
        /// <summary>
        /// 拷贝集合collection到集合newCollection。通过集合的Copy方式，自动更新DataGrid的显示。
        /// </summary>
        /// <typeparam name="T">集合类型</typeparam>
        /// <param name="collection">老集合，被拷贝的目的集合</param>
        /// <param name="newCollection">被拷贝的源集合</param>
        /// <returns></returns>
        public static ObservableCollection<T> CopyCollection<T>(ObservableCollection<T> collection, ObservableCollection<T> newCollection)
        {
            // A null target becomes a new empty collection, which callers only see through the
            // return value.
            if (collection == null)
            {
                collection = new ObservableCollection<T>();
            }
            if (newCollection == null)
            {
                for (int i = 0; i < collection.Count; i++)
                {
                    // The i-- holds the index at 0, so a null source empties the target
                    // completely.
                    collection.RemoveAt(i--);
                }
                return collection;
            }
            if (collection.Count > newCollection.Count)
            {
                for (int i = 0; i < collection.Count; i++)
                {
                    // For a target of 5 and a source of 3, indices 0 to 2 are overwritten, then
                    // RemoveAt(3) runs twice until Count is 3.
                    if (i < newCollection.Count)
                        collection[i] = newCollection[i];
                    else
                        collection.RemoveAt(i--);

                }
            }
            else
            {
                for (int i = 0; i < newCollection.Count; i++)
                {
                    // For a target of 2 and a source of 4, indices 0 and 1 are overwritten and 2
                    // and 3 are appended.
                    if (i < collection.Count)
                        collection[i] = newCollection[i];
                    else
                        collection.Add(newCollection[i]);
                }
            }
            return collection;
        }
    }
}
