/*
 * Resolves entity class names to database table names and runs queries, paging, inserts, updates
 * and deletes against those tables through DataOperate. DetailMapTableName picks one of two name
 * maps from GlobalSystemParam.CurrentSBVersionType when it is constructed. Each data access method
 * builds a new map, so the version type in effect at each call decides which tables are used. The
 * entity name comes from the generic type's simple name or from a caller-supplied string, and an
 * unmapped name throws from the dictionary lookup before any database call. ExecuteNonQuery and
 * QueryCnt bypass the map entirely.
 */
using System;
using System.Collections.Generic;
using EvmeBex;
using ETRIMP_Common;

namespace DataAccess_DetailCollecting
{
    public class DetailMapTableName
    {
        /// <summary>
        /// Keys are entity class names, and both branches hold the same keys. Lookup uses the
        /// default comparer, so keys must match exactly, including case.
        /// </summary>
        private Dictionary<string, string> tableNameMapDic;
        public DetailMapTableName()
        {
            // The map is chosen once per instance, so an instance built before
            // CurrentSBVersionType changes keeps the old table names.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.MergeSubstation)
            {
                // In this scheme most table names are the entity name with an OpUi_ prefix added.
                tableNameMapDic = new Dictionary<string, string>()
                {
                    {"VolTransDetail","OpUi_VolTransDetail"},
                    {"CapacitorDetail","OpUi_CapacitorDetail"},
                    {"PowerTransDetail","OpUi_PowerTransDetail"},
                    {"BusSectionDetail","OpUi_BusSectionDetail"},
                    {"OutLnBranchDetail","OpUi_OutLnBranchDetail"},
                    {"TResistanceDetail","OpUi_TResistanceDetail"},
                    {"TReactanceDetail","OpUi_TReactanceDetail"},
                    {"TGResistanceDetail","OpUi_TGResistanceDetail"},
                    {"TGReactanceDetail","OpUi_TGReactanceDetail"},
                    {"SuspectBoardDetail","OpUi_SuspectBoardDetail"},
                    {"CTDetail","OpUi_CTDetail"},
                    {"ProtectTransDetail","OpUi_ProtectTransDetail"},
                    {"ProtectTransTapDetail","OpUi_ProtectTransTapDetail"},
                    {"TransTapDetail","OpUi_TransTapDetail"},
                    {"ZeroRXTransDetail","OpUi_ZeroRXTransDetail"},
                    {"TransRealTapDetail","OpUi_TransRealTapDetail"},
                    {"IOTransDetail","OpUi_IOTransDetail"},
                    {"ReacnetorDetail","OpUi_ReacnetorDetail"},
                    {"CurrentTransDetail","OpUi_CurrentTransDetail"},
                    {"OutLnDetail","OpUi_OutLnDetail"},
                    {"GenDetail","OpUi_GenDetail"},
                    {"CurrentTransLvlDetail","OpUi_CurrentTransLvlDetail"},
                    {"EqConnectDetail","OpUi_ECConnectDetail" }
                };
            }
            else
            {
                // Any version type other than MergeSubstation uses SM_ tables, and some names are
                // shortened, for example PowerTransDetail maps to SM_PTDetail.
                tableNameMapDic = new Dictionary<string, string>()
                {
                    {"VolTransDetail","SM_VTDetail"},
                    {"CapacitorDetail","SM_CapacitorDetail"},
                    {"PowerTransDetail","SM_PTDetail"},
                    {"BusSectionDetail","SM_SXDetail"},
                    {"OutLnBranchDetail","SM_LBDetail"},
                    {"TResistanceDetail","SM_TrResDetail"},
                    {"TReactanceDetail","SM_TrReaDetail"},
                    {"TGResistanceDetail","SM_TrGndResDetail"},
                    {"TGReactanceDetail","SM_TrGndReaDetail"},
                    {"SuspectBoardDetail","SM_SuspectBoardDetail"},
                    {"CTDetail","SM_CTDetail"},
                    {"ProtectTransDetail","SM_ProtectTransDetail"},
                    {"ProtectTransTapDetail","SM_ProtectTransTapDetail"},
                    {"TransTapDetail","SM_TransTapDetail"},
                    {"ZeroRXTransDetail","SM_ZeroRXTransDetail"},
                    {"TransRealTapDetail","SM_TransRealTapDetail"},
                    {"IOTransDetail","SM_IOTransDetail"},
                    {"ReacnetorDetail","SM_ReactorDetail"},
                    {"CurrentTransDetail","SM_CurrentTransDetail"},
                    {"OutLnDetail","SM_OutLnDetail"},
                    {"GenDetail","SM_GenDetail"},
                    {"CurrentTransLvlDetail","SM_CurrentTransLvlDetail"},
                    {"EqConnectDetail","SM_ECConnectDetail" }
                };
            }
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for a name not in the map and
        /// ArgumentNullException for null.
        /// </summary>
        public string GetTableNameFromEntity(string className)
        {
            return tableNameMapDic[className];
        }
    }

    public class DetailCollectingDataAccess
    {
        /// <summary>
        /// 根据实体名称获取表的信息
        /// </summary>
        public IList<T> GetTableInfo<T>()
        {
            // Type.Name has no namespace, so an entity class named VolTransDetail in any namespace
            // resolves to the same table. A generic type's name carries a backtick and arity and
            // so never matches a key.
            string className = typeof(T).Name;
            DetailMapTableName obj = new DetailMapTableName();

            string tableName = obj.GetTableNameFromEntity(className);

            // Returns whatever DataOperate.Query yields for the full table, with no condition
            // applied.
            return new DataOperate().Query<T>(tableName);
        }

        /// <summary>
        /// 根据实体名称获取带查询条件的表的信息
        /// </summary>
        public IList<T> GetTableInfo<T>(string condition)
        {
            string className = typeof(T).Name;
            DetailMapTableName obj = new DetailMapTableName();

            string tableName = obj.GetTableNameFromEntity(className);

            return new DataOperate().Query<T>(tableName, condition);
        }

        /// <summary>
        /// 根据实体名称和查询条件表达式获取表的信息
        /// </summary>
        public IList<T> Query<T>(string condition)
        {
            string className = typeof(T).Name;
            DetailMapTableName obj = new DetailMapTableName();
            string tableName = obj.GetTableNameFromEntity(className);

            // Resolves the table the same way and calls the same DataOperate overload as
            // GetTableInfo with a condition string.
            return new DataOperate().Query<T>(tableName, condition);
        }

        /// <summary>
        /// 根据实体名称和查询条件元祖数组获取表的信息
        /// </summary>
        public IList<T> Query<T>(Tuple<string, QueryCondition, object>[] condition)
        {
            string className = typeof(T).Name;
            DetailMapTableName obj = new DetailMapTableName();
            string tableName = obj.GetTableNameFromEntity(className);

            // The condition array is passed through unchanged, so DataOperate decides how the
            // tuples are combined.
            return new DataOperate().Query<T>(tableName, condition);
        }

        /// <summary>
        /// 根据实体名称获取分页数据
        /// </summary>
        public IList<T> GetPageData<T>(int pageSize, int currentIndex, string where, out int recordOut)
        {
            string className = typeof(T).Name;
            DetailMapTableName obj = new DetailMapTableName();
            string tableName = obj.GetTableNameFromEntity(className);

            // The where string goes in as given, with null for the next argument. recordOut is
            // whatever QueryAndPaging writes to it.
            return new DataOperate().QueryAndPaging<T>(tableName, where, null, pageSize, currentIndex, out recordOut);
        }

        /// <summary>
        /// 执行sql语句
        /// </summary>
        public int ExecuteNonQuery(string sqlStatement)
        {
            // The statement runs as written, with no entity-to-table translation.
            return new DataOperate().UserDefinedExecute(sqlStatement);
        }

        /// <summary>
        /// 根据条件删除详细数据（根据实体类名）
        /// </summary>
        /// <param name="tableName">实体类名</param>
        public int Delete(Tuple<string, QueryCondition, object>[] condition, string tableName)
        {
            // The tableName parameter is an entity name, such as CTDetail, and is translated here
            // to the real table.
            string trueTableName = new DetailMapTableName().GetTableNameFromEntity(tableName);
            return new DataOperate().Delete(trueTableName, condition);
        }

        /// <summary>
        /// 插入数据
        /// </summary>
        public int InsertData(Dictionary<string, Dictionary<string, object>> dicInsertSQL, string tableName)
        {
            // The count is the sum of the values returned by each Insert call, so an empty
            // dicInsertSQL returns 0 without touching the database.
            int count = 0;
            string trueTableName = new DetailMapTableName().GetTableNameFromEntity(tableName);
            // Only the inner dictionaries are used, one row each. The outer keys play no part in
            // the insert.
            foreach (Dictionary<string, object> data in dicInsertSQL.Values)
            {
                count += new DataOperate().Insert(trueTableName, data);
            }
            return count;
        }

        /// <summary>
        /// 更新数据 ，实体名称
        /// </summary>
        public int Update(Dictionary<string, object> data, string tableName)
        {
            // The update is sent with no condition argument, so how rows are selected is left to
            // this DataOperate.Update overload.
            string trueTableName = new DetailMapTableName().GetTableNameFromEntity(tableName);
            return new DataOperate().Update(trueTableName, data);
        }

        /// <summary>
        /// 根据名称更新数据
        /// </summary>
        public int Update(Dictionary<string, Dictionary<string, object>> dicInsertSQL, Dictionary<string, Tuple<string, QueryCondition, object>[]> condition, string tableName)
        {
            int count = 0;
            string trueTableName = new DetailMapTableName().GetTableNameFromEntity(tableName);
            // Each key in dicInsertSQL must also exist in condition, or the indexer throws after
            // the earlier keys' updates have already run. Keys that appear only in condition are
            // ignored.
            foreach (string key in dicInsertSQL.Keys)
            {
                // Each row's values are paired with the condition array under the same key, so a
                // row's update applies only to the rows its own conditions match.
                count += new DataOperate().Update(trueTableName, dicInsertSQL[key], condition[key]);
            }
            return count;
        }

        /// <summary>
        /// 根据表名和条件查询数量
        /// </summary>
        public int QueryCnt(string tabName, string Condition)
        {
            // tabName is passed straight through, so callers must give the real table name, not an
            // entity name.
            return new DataOperate().GetDataAmount(tabName, Condition);
        }
    }
}
