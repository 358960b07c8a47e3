/*
 * Runs a fixed sequence of database update steps from one method, ExecuteScript. Most steps are
 * guarded by an existence check on a table, column, index or trigger whose name comes from
 * GetSchemaName, and a step runs only while its check reports that object missing. Some steps run
 * on every call with no guard. The _productOrForeign flag decides which flag-specific steps run
 * and, for two steps, which table and column are checked. Steps run strictly top to bottom, and an
 * exception from any check or step ends the call before the remaining steps are reached.
 */
using EvmeBex;
using ETRIMP_Common;
using Entities;

namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
        /// <summary>
        /// Keeps the JIT from inlining this method, so it stays its own frame in stack traces.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ExecuteScript(bool _productOrForeign)
        {
            if (!IsHaveTable(GetSchemaName(2284660)))
                InsertJkbgdTableSQl();
            // Column checks take a table name and then a column name; every one in this method
            // passes false as the third argument except the last.
            if (!CheckColumnIsExistFromTableEntityName(GetSchemaName(2284688), GetSchemaName(39176), false))
                InsertckbgdDrTableSQl(_productOrForeign);
            // This index check takes the flag instead of a name, so which index is looked for is
            // chosen inside IsCheckIndexExits.
            if (!IsCheckIndexExits(_productOrForeign))
                InsertIndexableSQl(_productOrForeign);
            if (!CheckColumnIsExistFromTableEntityName(GetSchemaName(2284708), GetSchemaName(2284736), false))
                InsertYcsblshableSQl();
            if (!CheckColumnIsExistFromTableEntityName(GetSchemaName(2284708), GetSchemaName(2284748), false))
                InsertYcsblshablebktgYdCountSQl();
            // With _productOrForeign && in front, the step runs only when the flag is true, and
            // short-circuiting means the column check is not even made when it is false.
            if (_productOrForeign && !CheckColumnIsExistFromTableEntityName(GetSchemaName(2284774), GetSchemaName(2284800), false))
                InsertFlglcdSQl();
            if (!IsHaveTable(GetSchemaName(2284816)))
                InsertAddSjlySQl(_productOrForeign);
            if (_productOrForeign && !CheckColumnIsExistFromTableEntityName(GetSchemaName(2284846), GetSchemaName(2284872), false))
                InsertAddRzrqSQl();
            if (!IsHaveTable(GetSchemaName(2284884)))
                InsertYzqfkrecord();
            if (!CheckColumnIsExistFromTableEntityName(GetSchemaName(2284916), GetSchemaName(2284942), false))
                InsertFpczAddUserID();
            // UpdateAllSql_0116 runs whenever this integration check returns false, with no table
            // or column test of its own.
            if (!IsIntegrationPlatFormDb(_productOrForeign, "", ""))
                UpdateAllSql_0116(_productOrForeign);
            // This repeats the exact test used before InsertFpczAddUserID, so its result depends
            // on what that earlier step left in the schema; moving either call changes whether
            // UpdateAllSql_0125 runs.
            if (!CheckColumnIsExistFromTableEntityName(GetSchemaName(2284916), GetSchemaName(2284942), false))
                UpdateAllSql_0125(_productOrForeign);
            // Unguarded: runs on every call of ExecuteScript, whatever the schema state.
            UpdateAllSql_0207(_productOrForeign);
            if (!IsHaveTable(GetSchemaName(2284964)))
                UpdateAllSql_0217(_productOrForeign);
            if (_productOrForeign && !CheckColumnIsExistFromTableEntityName(GetSchemaName(29760), GetSchemaName(2285000), false))
                UpdateAllSql_0301(_productOrForeign);
            // This step is gated by the option file rather than by the schema, using a separate
            // OptionXMLManager instance from the one that marks it done.
            if (IsOptionUpdateRequired(new OptionXMLManager()))
            {
                UpdateBgdDataSbzt(_productOrForeign);
                // Marking comes after the update, so if UpdateBgdDataSbzt throws, the option is
                // not marked and the check still reports an update as required on the next call.
                MarkOptionUpdated(new OptionXMLManager());
            }
            // A leading !_productOrForeign gates the step the opposite way, so it runs only when
            // the flag is false.
            if (!_productOrForeign && !CheckColumnIsExistFromTableEntityName(GetSchemaName(2285022), GetSchemaName(2285044), false))
                UpdateAllSql_0325(_productOrForeign);
            if (!CheckColumnIsExistFromTableEntityName(GetSchemaName(2284708), GetSchemaName(2285058), false))
                UpdateAllSql_0417(_productOrForeign);
            if (!CheckColumnIsExistFromTableEntityName(GetSchemaName(2285080), GetSchemaName(2285104), false))
                UpdateAllSql_0430(_productOrForeign);
            if (!CheckColumnIsExistFromTableEntityName(GetSchemaName(2285080), GetSchemaName(41038), false))
                UpdateAllSql_0531(_productOrForeign);
            // UpdateAllSql_0607 and UpdateAllSql_0630 run under either flag value, but each branch
            // checks a different table and column pair before calling them.
            if (_productOrForeign)
            {
                if (!CheckColumnIsExistFromTableEntityName(GetSchemaName(29986), GetSchemaName(25720), false))
                    UpdateAllSql_0607(_productOrForeign);
                if (!CheckColumnIsExistFromTableEntityName(GetSchemaName(29848), GetSchemaName(2285116), false))
                    UpdateAllSql_0630(_productOrForeign);
            }
            else
            {
                if (!CheckColumnIsExistFromTableEntityName(GetSchemaName(16856), GetSchemaName(2285136), false))
                    UpdateAllSql_0607(_productOrForeign);
                if (!CheckColumnIsExistFromTableEntityName(GetSchemaName(2285162), GetSchemaName(2285184), false))
                    UpdateAllSql_0630(_productOrForeign);
            }
            if (!IsHaveTable(GetSchemaName(2285204)))
                UpdateAllSql_0630_1(_productOrForeign);
            if (!IsHaveTable(GetSchemaName(1001516)))
                UpdateAllSql_0720(_productOrForeign);
            if (!IsHaveTable(GetSchemaName(2285240)))
                UpdateAllSql_0801(_productOrForeign);
            // IsExitsIndex takes an index name, unlike the flag-based IsCheckIndexExits used
            // earlier.
            if (!IsExitsIndex(GetSchemaName(2285260)))
                UpdateAllSql_0802();
            if (!_productOrForeign && !IsHaveTable(GetSchemaName(2285292)))
                UpdateAllSql_0815();
            // Guarded by a trigger check, the only trigger-based guard in this method.
            if (!IsExitsTrigger(GetSchemaName(2285328)))
                UpdateAllSql_0816();
            if (!CheckColumnIsExistFromTableEntityName(GetSchemaName(2284846), GetSchemaName(41038), false))
                UpdateAllSql_0831();
            if (!CheckColumnIsExistFromTableEntityName(GetSchemaName(2285080), GetSchemaName(2285362), false))
                UpdateAllSql_0901(_productOrForeign);
            if (!_productOrForeign && !IsHaveTable(GetSchemaName(2285380)))
                UpdateAllSql_0915();
            if (!CheckColumnIsExistFromTableEntityName(GetSchemaName(2284846), GetSchemaName(2285104), false))
                UpdateAllSql_0930();
            if (!IsHaveTable(GetSchemaName(1035514)))
                UpdateAllSql_0931();
            if (_productOrForeign && !CheckColumnIsExistFromTableEntityName(GetSchemaName(22792), GetSchemaName(2285136), false))
                UpdateAllSql_1030();
            if (!CheckColumnIsExistFromTableEntityName(GetSchemaName(2284846), GetSchemaName(2285416), false))
                UpdateAllSql_1031();
            // IsHaveTable is tested first, so the column check runs only when the flag is true and
            // that table already exists; otherwise UpdateAllSql_1032 is skipped.
            if (_productOrForeign && IsHaveTable(GetSchemaName(2285434))
                && !CheckColumnIsExistFromTableEntityName(GetSchemaName(2285460), GetSchemaName(2285482), false))
                UpdateAllSql_1032();
            // UpdateAllSql_1114 and UpdateAllSql_1115 run unguarded on every call, as do
            // UpdateAllSql_1212 and UpdateAllSql_1226 below.
            UpdateAllSql_1114();
            UpdateAllSql_1115(_productOrForeign);
            if (_productOrForeign && !CheckColumnIsExistFromTableEntityName(GetSchemaName(2285500), GetSchemaName(30864), false))
                UpdateAllSql_1130();
            UpdateAllSql_1212();
            UpdateAllSql_1226();
            if (!_productOrForeign && !CheckColumnIsExistFromTableEntityName(GetSchemaName(2285022), GetSchemaName(2285522), false))
                UpdateAllSql_180115();
            // Unguarded, like UpdateAllSql_180318, UpdateAllSql_180611 and UpdateAllSql_180711
            // further down.
            UpdateAllSql_180130(_productOrForeign);
            if (!_productOrForeign && !CheckColumnIsExistFromTableEntityName(GetSchemaName(2285542), GetSchemaName(2285522), false))
                UpdateAllSql_180201();
            if (!IsHaveTable(GetSchemaName(2285560)))
                UpdateAllSql_180228();
            if (!IsExitsIndex(GetSchemaName(2285578)))
                UpdateAllSql_180230();
            UpdateAllSql_180318();
            if (_productOrForeign && !IsHaveTable(GetSchemaName(2285610)))
                UpdateAllSql_180321();
            if (_productOrForeign && !IsHaveTable(GetSchemaName(2285636)))
                UpdateAllSql_180326();
            if (!_productOrForeign && !IsHaveTable(GetSchemaName(2285662)))
                UpdateAllSql_180401();
            if (!IsHaveTable(GetSchemaName(2285688)))
                UpdateAllSql_180501();
            if (!_productOrForeign && !CheckColumnIsExistFromTableEntityName(GetSchemaName(2285714), GetSchemaName(41014), false))
                UpdateAllSql_180515();
            if (!IsHaveTable(GetSchemaName(2285732)))
                UpdateAllSql_180601();
            if (_productOrForeign && !CheckColumnIsExistFromTableEntityName(GetSchemaName(2285758), GetSchemaName(2285780), false))
                UpdateAllSql_180602();
            if (!_productOrForeign && !CheckColumnIsExistFromTableEntityName(GetSchemaName(2285714), GetSchemaName(40938), false))
                UpdateAllSql_180603();
            // Runs on every call under either flag value, with the flag passed through.
            UpdateAllSql_180611(_productOrForeign);
            if (!CheckColumnIsExistFromTableEntityName(GetSchemaName(2285800), GetSchemaName(26830), false))
                UpdateAllSql_180615();
            if (!IsHaveTable(GetSchemaName(2285832)))
                UpdateAllSql_180730();
            UpdateAllSql_180711(_productOrForeign);
            if (!CheckColumnIsExistFromTableEntityName(GetSchemaName(2284708), GetSchemaName(2285862), false))
                UpdateAllSql_180815();
            if (!IsHaveTable(GetSchemaName(2285874)))
                UpdateAllSql_180830();
            if (!CheckColumnIsExistFromTableEntityName(GetSchemaName(2284688), GetSchemaName(2285906), false))
                UpdateAllSql_180831(_productOrForeign);
            if (!CheckColumnIsExistFromTableEntityName(GetSchemaName(2284708), GetSchemaName(2285928), false))
                UpdateAllSql_180904(_productOrForeign);
            if (!IsHaveTable(GetSchemaName(2285940)))
                UpdateAllSql_180905(_productOrForeign);
            if (!IsHaveTable(GetSchemaName(2285962)))
                UpdateAllSql_180907(_productOrForeign);
            // UpdateAllSql_180901 runs after UpdateAllSql_180905 and UpdateAllSql_180907 because
            // this call order, not the name suffix, sets the sequence.
            if (!CheckColumnIsExistFromTableEntityName(GetSchemaName(2284688), GetSchemaName(2285986), false))
                UpdateAllSql_180901(_productOrForeign);
            if (!IsHaveTable(GetSchemaName(2286008)))
                UpdateAllSql_180911(_productOrForeign);
            // Unlike every other column check here, this one passes true as the third argument.
            if (!CheckColumnIsExistFromTableEntityName(GetSchemaName(1000942), GetSchemaName(2286038), true))
                UpdateAllSql_180914();
            // Last step; once it returns, the method ends with no result and reports nothing about
            // which steps actually ran.
            if (!IsHaveTable(GetSchemaName(2286058)))
                UpdateAllSql_180915();
        }
    }
}
