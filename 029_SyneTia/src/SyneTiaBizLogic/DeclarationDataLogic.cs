using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using ETRIMP_Common;
using EvmeBex;

namespace SyneTiaBizLogic
{
    /// <summary>
    /// 数据申报 of the certificate-collection program, written from its caller (DataDeclarationViewModel):
    /// the two stages of a declaration run (DeclarationData, DeclarationDataCreatValue) and the CA settings it
    /// reads and writes (HL_KPS_P_CONFIG, the row 003 PlatformProcessing.BizCheckCaPwd checks). The declaration
    /// engines of 011/037 (other signatures, not built) are not this class.
    /// </summary>
    public class DeclarationDataLogic
    {
        private readonly DataOperate dataOperate = new DataOperate();

        private static readonly Tuple<string, QueryCondition, object>[] CaRow =
        {
            Tuple.Create("config_id", QueryCondition.等于, (object)"101"),
            Tuple.Create("property", QueryCondition.等于, (object)"加密码")
        };

        // result of the first stage, handed on by the second
        private string _path = string.Empty;
        private string _file = string.Empty;
        private int _count;
        private bool _done;
        private string _sbId;

        /// <summary>当前税务报备业务区域: column CHARACTER ("GH": the declaration is signed with the CA key)</summary>
        public DataSet GetCrypt_wzhqy()
        {
            return dataOperate.Query("select crypt_wzhqy as CHARACTER from HL_KPS_P_CONFIG where config_id = '101' and property = '加密码'");
        }

        /// <summary>修改当前登录钥匙密码</summary>
        public int UpdateCaPwd(string cwp)
        {
            return dataOperate.Update("HL_KPS_P_CONFIG", new Dictionary<string, object> { { "crypt_ca_pwd", cwp } }, CaRow);
        }

        /// <summary>
        /// First stage: the records to declare (the selected ids of the key column, else the period's records) of the
        /// declaration table (GlobalSystemParam.YcsbTabName) written as an XML file into the run's folder.
        /// null: failure; one element: the error message; else the table and the record count.
        /// </summary>
        public object DeclarationData(bool isAutomaticSorting, SbType sbType, string ssym, string sbPath, bool addCrypt, string caPwd,
            string primaryKeyName, string selectedIds, bool hasFlzl, string lcId, bool isHaveUpLoad, string isHaveUpLoadMsg)
        {
            _done = false;
            string tableName = GlobalSystemParam.YcsbTabName;
            if (string.IsNullOrEmpty(tableName))
                return null;
            if (!isHaveUpLoad && !string.IsNullOrEmpty(isHaveUpLoadMsg))
                return new object[] { isHaveUpLoadMsg };
            DataTable table = dataOperate.Query(tableName, new Tuple<string, QueryCondition, object>[0]).Tables[0];
            List<string> ids = (selectedIds ?? "").Split(',').Select(s => s.Trim().Trim('\'')).Where(s => s.Length > 0).ToList();
            string periodColumn = table.Columns.Contains("ss_ym") ? "ss_ym" : table.Columns.Contains("sb_ym") ? "sb_ym" : null;
            DataRow[] rows = table.Rows.Cast<DataRow>().Where(r => ids.Count > 0
                ? (table.Columns.Contains(primaryKeyName) && ids.Contains(r[primaryKeyName].ToString()))
                : (periodColumn == null || r[periodColumn].ToString() == ssym)).ToArray();
            if (rows.Length == 0)
                return new object[] { "没有需要申报的数据" };
            DataTable declared = table.Clone();
            declared.TableName = tableName;
            foreach (DataRow r in isAutomaticSorting && table.Columns.Contains("sb_no") ? rows.OrderBy(r => r["sb_no"].ToString()).ToArray() : rows)
                declared.ImportRow(r);
            Directory.CreateDirectory(sbPath);
            _path = sbPath;
            _file = Path.Combine(sbPath, tableName + "_" + ssym + ".xml");
            declared.WriteXml(_file, XmlWriteMode.WriteSchema);
            _count = declared.Rows.Count;
            _sbId = Path.GetFileName(sbPath.TrimEnd('\\', '/'));
            _done = true;
            return new object[] { tableName, _count };
        }

        /// <summary>
        /// Second stage: [0] failed, [1] output folder, [2] success, [3] the file written, [4] record count,
        /// [5] preview folder, [6] filing id (the run's folder name).
        /// </summary>
        public object DeclarationDataCreatValue()
        {
            if (!_done)
                return null;
            return new object[] { false, _path, true, _file, _count, Path.Combine(_path, "PDF"), _sbId };
        }
    }
}
