using Entities;
using ElraDor.Model;
using System;

namespace ElraDor.WPFWindow
{
    /// <summary>
    /// 信息集合，改变时触发事件参数
    /// </summary>
    public class CollectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// 信息对象
        /// </summary>
        public ParentClass Entity { get; private set; }

        /// <summary>
        /// 主键值
        /// </summary>
        public string KeyValue { get; private set; }

        /// <summary>
        /// 批量操作类型
        /// </summary>
        public EditAction EditAction { get; private set; }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="keyValue"></param>
        public CollectionChangedEventArgs(ParentClass entity,string keyValue)
        {
            // Entity may be null; it is stored unchecked.
            this.Entity = entity;
            this.KeyValue = keyValue;
            // The action is derived from the key alone: a null or empty key means the record has
            // no key yet and is treated as an add; any other key, even whitespace, marks a modify.
            this.EditAction = string.IsNullOrEmpty(keyValue) ? EditAction.Add : EditAction.Modify;
        }
    }
}
