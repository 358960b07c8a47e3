/*
 * Holds one lookup definition: a view name, a DataSet source, value and display key names, and two
 * condition strings. All of them are set once through a constructor and read back only through
 * get-only properties. The six-argument constructor fills every field. The DataSet-only
 * constructor keeps nothing but the source, so the string fields keep their defaults.
 */
using System;
using System.Data;
using System.Windows;
using System.Runtime.Remoting.Messaging;
using ETRIMP_BusinessLogic;
using DradaZo;
namespace DradaZo
{
    /// <summary>
    /// 缓存对象。
    /// </summary>
    public class CacheMB
    {
        string mViewName = "";
        /// <summary>
        /// 获取视图名称。
        /// </summary>
        public String GetViewName
        {
            get { return mViewName; }
        }

        DataSet mdsSource;
        /// <summary>
        /// 获取数据源
        /// </summary>
        public DataSet GetdsSource
        {
            get { return mdsSource; }
        }

        string mValueKey = "";
        /// <summary>
        /// 获取值主键
        /// </summary>
        public String GetValueKey
        {
            get { return mValueKey; }
        }

        string mDisplayKey = "";
        /// <summary>
        /// 获取显示键
        /// </summary>
        public String GetDisplayKey
        {
            get { return mDisplayKey;}
        }

        string mFill = "";
        /// <summary>
        /// 获取过滤条件
        /// </summary>
        public String GetFill
        {
            get { return mFill; }
        }

        /// <summary>
        /// Unlike the other string fields this one has no initializer, so after the DataSet-only
        /// constructor it reads as null while the others read as empty strings.
        /// </summary>
        string mFilter;
        /// <summary>
        /// 获取过滤条件
        /// </summary>
        public String GetFilter
        {
            get { return mFilter; }
        }

        /// <summary>
        /// 构造。
        /// </summary>
        /// <param name="ViewName">视图名称</param>
        /// <param name="dsSource">数据源</param>
        /// <param name="ValueKey">值主键</param>
        /// <param name="DisplayKey">显示主键</param>
        /// <param name="Fill">安装条件</param>
        /// <param name="Filter">过滤条件</param>
        public CacheMB(string ViewName, DataSet dsSource, string ValueKey, string DisplayKey,string Fill,string Filter)
        {
            mViewName = ViewName;
            mdsSource = dsSource;
            mValueKey = ValueKey;
            mDisplayKey = DisplayKey;
            mFilter = Filter;
            mFill = Fill;
        }

        /// <summary>
        /// 构造。
        /// </summary>
        /// <param name="dsSource">数据源</param>
        public CacheMB(DataSet dsSource)
        {
            // A DataSet with zero tables is not stored, so GetdsSource then returns null; a null
            // dsSource throws a NullReferenceException here when Tables is read.
            if (dsSource.Tables.Count > 0)
            {
                mdsSource = dsSource;
            }
        }

    }
}
