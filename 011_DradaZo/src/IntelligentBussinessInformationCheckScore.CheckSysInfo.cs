/*
 * Checks the first row of an incoming DataSet's SysInfo table against the first row of
 * SourceDataSet. A differing id or remote id sets a failure result and message on irentity and
 * returns false. A one-sided blank id or a differing flag only marks the data as changed. In that
 * case, if the flag is non-empty, feedbackReader is reloaded with the SysInfo values and its
 * DataSet replaces the source. Exceptions inside the try are caught and reported on irentity as
 * failures.
 */
using System;
using System.Linq;
using ETRIMP_BusinessLogic;
using System.Data;
using ETRIMP_Common;
using EvmeBex;
using Entities;
using Newtonsoft.Json;

namespace DradaZo
{
    public partial class IntelligentBussinessInformationCheckScore
    {
        /// <summary>
        /// 验证上标数据
        /// </summary>
        public bool CheckSysInfo(DataSet ds, InterfaceResultEntity irentity)
        {
            // Stays true unless an exception is caught; the validation failures return false
            // directly instead.
            bool result = true;
            // Set when the id is blank on exactly one side or the flags differ; drives the reload
            // at the end.
            bool changed = false;
            string sysId = null;
            string sysFlag = null;
            string sysRemoteId = null;
            // These lookups run before the try, so an exception here leaves the method instead of
            // being reported on irentity.
            string idColumn = CryptoUtilities.CryptoHelpers.DecryptString(45088);
            string flagColumn = CryptoUtilities.CryptoHelpers.DecryptString(88274);
            string remoteIdColumn = CryptoUtilities.CryptoHelpers.DecryptString(88292);
            string sourceRemoteIdColumn = CryptoUtilities.CryptoHelpers.DecryptString(28126);
            string sourceFlagColumn = CryptoUtilities.CryptoHelpers.DecryptString(28144);
            string failResult = CryptoUtilities.CryptoHelpers.DecryptString(29904);
            try
            {
                // Tables[0] must have rows as well as SysInfo, and only SysInfo's first row is
                // ever read.
                if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0
                    || !ds.Tables.Contains("SysInfo") || ds.Tables["SysInfo"].Rows.Count <= 0)
                {
                    irentity.RESULT = failResult;
                    irentity.MESSAGE = "没有SYSINFO表；";
                    return false;
                }

                DataTable sysInfo = ds.Tables["SysInfo"];
                DataRow sysRow = sysInfo.Rows[0];
                // Indexing a column that SysInfo lacks throws, and the catch block reports it as a
                // failure.
                sysId = sysRow[idColumn].ToString().Trim();
                sysFlag = sysRow[flagColumn].ToString().Trim();
                sysRemoteId = sysRow[remoteIdColumn].ToString().Trim();
                // The baseline for every comparison below.
                DataRow sourceRow = SourceDataSet.Tables[0].Rows[0];

                // Fails only when both trimmed ids are non-empty and differ; "A1 " against "A1"
                // passes.
                if (sysInfo.Columns.Contains(idColumn)
                    && !string.IsNullOrEmpty(sysRow[idColumn].ToString().Trim())
                    && !string.IsNullOrEmpty(sourceRow[idColumn].ToString().Trim())
                    && sysRow[idColumn].ToString().Trim() != sourceRow[idColumn].ToString().Trim())
                {
                    irentity.RESULT = failResult;
                    // A source id that is exactly empty is shown as a fixed placeholder text in
                    // the message.
                    irentity.MESSAGE = string.Concat(
                        CryptoUtilities.CryptoHelpers.DecryptString(216820),
                        sysRow[idColumn].ToString().Trim(),
                        CryptoUtilities.CryptoHelpers.DecryptString(216936),
                        sourceRow[idColumn].ToString() == "" ? CryptoUtilities.CryptoHelpers.DecryptString(216968) : sourceRow[idColumn].ToString(),
                        CryptoUtilities.CryptoHelpers.DecryptString(216974));
                    return false;
                }

                if (sysInfo.Columns.Contains(idColumn))
                {
                    bool sourceEmpty = string.IsNullOrEmpty(sourceRow[idColumn].ToString().Trim());
                    bool sysEmpty = string.IsNullOrEmpty(sysRow[idColumn].ToString().Trim());
                    // For example, a blank source id with a SysInfo id of "X" marks the data
                    // changed without failing.
                    if (sourceEmpty != sysEmpty)
                    {
                        changed = true;
                    }
                }

                // Skipped when the source remote id is blank; otherwise a blank SysInfo remote id
                // fails against it.
                if (!string.IsNullOrEmpty(sourceRow[sourceRemoteIdColumn].ToString().Trim())
                    && sysInfo.Columns.Contains(remoteIdColumn)
                    && sysRow[remoteIdColumn].ToString().Trim() != sourceRow[sourceRemoteIdColumn].ToString().Trim())
                {
                    irentity.RESULT = failResult;
                    irentity.MESSAGE = string.Concat(
                        CryptoUtilities.CryptoHelpers.DecryptString(216982),
                        sysRow[remoteIdColumn].ToString().Trim(),
                        CryptoUtilities.CryptoHelpers.DecryptString(217056),
                        sourceRow[sourceRemoteIdColumn].ToString() == "" ? CryptoUtilities.CryptoHelpers.DecryptString(216968) : sourceRow[sourceRemoteIdColumn].ToString(),
                        CryptoUtilities.CryptoHelpers.DecryptString(216974));
                    return false;
                }

                // The two rows keep the flag under different column names; a mismatch is not a
                // failure.
                if (sysInfo.Columns.Contains(flagColumn)
                    && sysRow[flagColumn].ToString().Trim() != sourceRow[sourceFlagColumn].ToString().Trim())
                {
                    changed = true;
                }

                string dataSource = sourceRow["AddMonthReport"].ToString();
                feedbackReader.GetRdxxValue("AddMonthReport", ref dataSource);
                // A blank SysInfo flag suppresses the reload even when changed is true.
                if (changed && sysFlag.Length > 0)
                {
                    feedbackReader.ReadIn(sysId, sysFlag, sysRemoteId);
                    // Called after ReadIn, so it receives the DataSet the reader holds after
                    // reading in the SysInfo values.
                    SetSourceDataSet(feedbackReader.ReadInDataSet);
                }
            }
            catch (Exception ex)
            {
                irentity.RESULT = failResult;
                // The exception text becomes the message, so the caller sees the failing step's
                // own error.
                irentity.MESSAGE = ex.Message;
                result = false;
            }
            return result;
        }
    }
}
