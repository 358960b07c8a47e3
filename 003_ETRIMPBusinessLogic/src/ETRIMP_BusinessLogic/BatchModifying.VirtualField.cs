/*
 * Sets up the batch-modifying state in the constructor: a data access object, empty per-table
 * caches, the virtual-field defaults, the key pairs from GetMatchFiledDic, and a fixed table of
 * field triples. Each triple names a join field, an original field and a modify field.
 */
using EvmeBex;
using System.Collections.Generic;
using System.Data;
using ETRIMP_Common;
using System.Runtime.CompilerServices;
namespace ETRIMP_BusinessLogic
{
    public partial class BatchModifying
    {
        /// <summary>
        /// 构造函数
        /// </summary>

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BatchModifying()
        {
            // Each cache starts empty here, so none of these fields is null once construction
            // ends.
            dataOperate = new DataOperate();
            dicDefaultValues = new Dictionary<string, Dictionary<string, object>>();
            dicColumnList = new Dictionary<string, List<string>>();
            dicBaseData = new Dictionary<string, DataTable>();

            // Replaces the dictionary created above with the result of getVirtualField.
            dicDefaultValues = getVirtualField();
            keyPairs = GetMatchFiledDic();

            // Each row is a triple of column names: the join field, the original field and the
            // modify field.
            DtJoinFiled = new DataTable();
            DtJoinFiled.Columns.Add("JoinFiled", typeof(string));
            DtJoinFiled.Columns.Add("OriginalField", typeof(string));
            DtJoinFiled.Columns.Add("ModifyField", typeof(string));

            // Six rows share join field Text01 and original field Text02, each with its own modify
            // field, Text03 through Text08.
            DtJoinFiled.Rows.Add(new object[] { "Text01", "Text02", "Text03" });
            DtJoinFiled.Rows.Add(new object[] { "Text01", "Text02", "Text04" });
            DtJoinFiled.Rows.Add(new object[] { "Text01", "Text02", "Text05" });
            DtJoinFiled.Rows.Add(new object[] { "Text01", "Text02", "Text06" });
            DtJoinFiled.Rows.Add(new object[] { "Text01", "Text02", "Text07" });
            DtJoinFiled.Rows.Add(new object[] { "Text01", "Text02", "Text08" });
            DtJoinFiled.Rows.Add(new object[] { "Text09", "Text10", "Text11" });
            DtJoinFiled.Rows.Add(new object[] { "Text09", "Text10", "Text12" });
            // Text14 is the original field for three different join fields: Text13, Text16 and
            // Text18.
            DtJoinFiled.Rows.Add(new object[] { "Text13", "Text14", "Text15" });
            DtJoinFiled.Rows.Add(new object[] { "Text16", "Text14", "Text17" });
            DtJoinFiled.Rows.Add(new object[] { "Text18", "Text14", "Text19" });
            DtJoinFiled.Rows.Add(new object[] { "Text20", "Text21", "Text22" });
            DtJoinFiled.Rows.Add(new object[] { "Text23", "Text24", "Text25" });
            DtJoinFiled.Rows.Add(new object[] { "Text23", "Text24", "Text26" });
            DtJoinFiled.Rows.Add(new object[] { "Text27", "Text28", "Text29" });
            DtJoinFiled.Rows.Add(new object[] { "Text27", "Text28", "Text30" });
        }

        /// <summary>
        /// Default values of the virtual (computed) fields, by table and field. No such defaults
        /// are defined in this code, so the map starts empty.
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> getVirtualField()
        {
            // Each call returns a new instance, so callers never share one map.
            return new Dictionary<string, Dictionary<string, object>>();
        }

    }
}
