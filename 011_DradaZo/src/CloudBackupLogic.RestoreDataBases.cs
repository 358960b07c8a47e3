/*
 * Restores database tables from an encrypted backup archive. The archive is extracted into a
 * folder under the current domain's base directory, and tables named in an XML config are checked
 * there for rows, restored and then removed with the folder. RestoreDataBases does a trial
 * extraction, reports two flags through the caller's array and may add entries to the shared
 * OSSParam.RestoreDataBaseList map. BuildRestoreTable later reads entries in that map to drop
 * names before counting and restoring. The config readers reload the XML through LoadConfigXml on
 * every call.
 */
namespace DradaZo
{
    using System;
    using ETRIMP_Common;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Xml;
    using System.Text.RegularExpressions;
    using CryptoUtilities;

    public partial class CloudBackupLogic
    {
        /// <summary>
        /// Writes to results[0] and results[1] in the finally block, so the caller always gets both
        /// flags, even after the early return on an extraction error, where both stay false. The
        /// caller must pass an array with at least two slots.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RestoreDataBases(object[] results)
        {
            string restorePath = string.Empty;
            bool success = false, extracted = false;
            string sysInfoText = (string)GetSysInfoText(SysInformation.SysInfo);
            GetSysInfoValue(SysInformation.SysInfo);

            try
            {
                string compareText = string.Empty;
                // Any folder left from an earlier run is deleted first, so old files cannot mix
                // with the newly extracted ones.
                restorePath = ResolveExistingPath((string)GetDomainBaseDirectory(GetCurrentDomain()), GetStringResource(267200));
                if (Directory.Exists(restorePath))
                {
                    Directory.Delete(restorePath, true);
                }

                int nError = -1;
                // nError starts at -1 and must come back as 0. Any other value leaves through the
                // return below with both result flags still false.
                ExtractEncryptedArchive(OSSParam.RestoreDataBasePath + GetStringResource(28238) + OSSParam.RestoreBaseName, restorePath, ref nError);
                if (nError != 0)
                {
                    return;
                }

                extracted = true;
                success = true;

                DataSet ruleData = QueryDataSet(GetStringResource(45050), "");
                if (ruleData != null && ruleData.Tables.Count > 0 && ruleData.Tables[0].Rows.Count > 0 && OSSParam.RestoreDataBaseList.ContainsKey(GetStringResource(266986)) && !OSSParam.RestoreDataBaseList[GetStringResource(266986)])
                {
                    OSSParam.RestoreDataBaseList.Add(GetStringResource(267212), false);
                }

                // && binds tighter than ||, so this reads as (the rule query returned a table with
                // zero rows and the text comparison differs) OR (the first map key exists and is
                // true). Either side alone adds the entry.
                if (ruleData != null && ruleData.Tables.Count > 0 && ruleData.Tables[0].Rows.Count == 0 && sysInfoText.ToLower() != compareText.ToLower() || OSSParam.RestoreDataBaseList.ContainsKey(GetStringResource(266986)) && OSSParam.RestoreDataBaseList[GetStringResource(266986)])
                {
                    OSSParam.RestoreDataBaseList.Add(GetStringResource(267128), false);
                }
            }
            catch (Exception)
            {
                // On failure the extraction folder is emptied of files and subdirectories, but the
                // folder itself is kept.
                if (restorePath != string.Empty && Directory.Exists(restorePath))
                {
                    foreach (string file in Directory.GetFiles(restorePath))
                    {
                        File.Delete(file);
                    }

                    foreach (string directory in Directory.GetDirectories(restorePath))
                    {
                        Directory.Delete(directory, true);
                    }
                }

                return;
            }
            finally
            {
                results[0] = success;
                results[1] = extracted;
            }
        }

        /// <summary>
        /// Compares case-insensitively by lowering both strings, and treats an empty source or
        /// target as a match. Example: "C:\Data\Backup" and "backup" lower to "c:\data\backup" and
        /// "backup", and Contains returns true. A null argument fails at ToLower before the empty
        /// checks run.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsPathMatch(string source, string target)
        {
            source = source.ToLower();
            target = target.ToLower();
            if (string.IsNullOrEmpty(source))
            {
                return true;
            }

            if (string.IsNullOrEmpty(target))
            {
                return true;
            }

            return source.Contains(target);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string ReadSettingText()
        {
            string settingText = GetStringResource(267240);
            return settingText;
        }

        /// <summary>
        /// Wraps name between two resource strings, a prefix and a suffix, with no separator logic
        /// of its own.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string BuildPathFor(string name)
        {
            string path = GetStringResource(267790) + name + GetStringResource(26024);
            return path;
        }

        /// <summary>
        /// Replaces OSSParam.dsInport with a fresh DataSet, so earlier contents are dropped. Each
        /// call runs the full extract, count and restore cycle inside BuildRestoreTable.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadInportData()
        {
            OSSParam.dsInport = new DataSet();
            OSSParam.dsInport.Tables.Add(this.BuildRestoreTable());
        }

        /// <summary>
        /// Builds a summary table with a string name, an int row count and a string status, one row
        /// per restorable table that has rows. As side effects it extracts the archive, restores
        /// those tables and deletes the extraction folder. Every exit returns the table, which may
        /// be empty or partly filled.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private DataTable BuildRestoreTable()
        {
            List<string> configNames = this.ReadConfigNames();
            if (OSSParam.RestoreDataBaseList.ContainsKey(GetStringResource(267862)) && !OSSParam.RestoreDataBaseList[GetStringResource(267862)] && configNames.Contains(GetStringResource(45050)))
            {
                configNames.Remove(GetStringResource(45050));
            }

            if (OSSParam.RestoreDataBaseList.ContainsKey(GetStringResource(267862)) && !OSSParam.RestoreDataBaseList[GetStringResource(267862)] && configNames.Contains(GetStringResource(43058)))
            {
                configNames.Remove(GetStringResource(43058));
            }

            if (OSSParam.RestoreDataBaseList.ContainsKey(GetStringResource(267212)) && !OSSParam.RestoreDataBaseList[GetStringResource(267212)] && configNames.Contains(GetStringResource(45050)))
            {
                configNames.Remove(GetStringResource(45050));
            }

            DataTable table = new DataTable();
            table.Columns.Add(GetStringResource(267890), typeof(string));
            table.Columns.Add(GetStringResource(267904), typeof(int));
            table.Columns.Add(GetStringResource(267918), typeof(string));
            table.Columns[0].Caption = GetStringResource(267932);
            table.Columns[1].Caption = GetStringResource(267944);
            table.Columns[2].Caption = GetStringResource(267958);

            try
            {
                // A name is dropped when its governing map key exists and is false. The first key
                // removes two names. The second key removes one name, and RestoreDataBases adds
                // that key as false when its rule query returns rows.
                List<string> restoreNames = this.ReadRestoreNames();
                if (OSSParam.RestoreDataBaseList.ContainsKey(GetStringResource(267862)) && !OSSParam.RestoreDataBaseList[GetStringResource(267862)] && restoreNames.Contains(GetStringResource(45050)))
                {
                    restoreNames.Remove(GetStringResource(45050));
                }

                if (OSSParam.RestoreDataBaseList.ContainsKey(GetStringResource(267862)) && !OSSParam.RestoreDataBaseList[GetStringResource(267862)] && restoreNames.Contains(GetStringResource(43058)))
                {
                    restoreNames.Remove(GetStringResource(43058));
                }

                if (OSSParam.RestoreDataBaseList.ContainsKey(GetStringResource(267212)) && !OSSParam.RestoreDataBaseList[GetStringResource(267212)] && restoreNames.Contains(GetStringResource(45050)))
                {
                    restoreNames.Remove(GetStringResource(45050));
                }

                string restorePath = ResolveExistingPath((string)GetDomainBaseDirectory(GetCurrentDomain()), GetStringResource(267200));
                int nError = -1;
                // Uses the same nError convention as RestoreDataBases. A failed extraction returns
                // the table with no rows.
                ExtractEncryptedArchive(OSSParam.RestoreDataBasePath + GetStringResource(28238) + OSSParam.RestoreBaseName, restorePath, ref nError);
                if (nError != 0)
                {
                    return table;
                }

                foreach (string name in restoreNames)
                {
                    string separator = GetStringResource(28238);
                    // tableName is the text after the last separator, which is the config file
                    // value plus a suffix, cut before the first occurrence of a marker string. If
                    // the marker is absent, IndexOf gives -1 and Substring throws. The catch below
                    // then returns only the rows gathered so far.
                    string filePath = restorePath + separator + this.FindNodeValue(name, GetStringResource(267968)) + GetStringResource(25746);
                    string tableName = filePath.Substring(filePath.LastIndexOf(separator) + 1, filePath.Length - filePath.LastIndexOf(separator) - 1);
                    tableName = tableName.Substring(0, tableName.IndexOf(GetStringResource(126434)));
                    int count = QueryCount(tableName, filePath);
                    // Tables with zero rows get no summary row, so table.Rows.Count counts only
                    // tables that have data.
                    if (count == 0)
                    {
                        continue;
                    }

                    // The display name comes from the config node's second attribute, the count
                    // comes from QueryCount, and the status is a fixed resource string.
                    DataRow row = table.NewRow();
                    row[GetStringResource(267890)] = this.FindNodeValue(name, GetStringResource(267978));
                    row[GetStringResource(267904)] = count;
                    row[GetStringResource(267918)] = GetStringResource(267990);
                    table.Rows.Add(row);
                }

                bool useOriginTable = false;
                // The structure table is disposed when the using block ends. Only the boolean
                // survives: true when the structure lacks one named column. RestoreBackupTables
                // receives that boolean to choose how it restores.
                using (DataTable structure = LoadTableFromVfp(GetStringResource(268002), restorePath, GetStringResource(45050)))
                {
                    useOriginTable = !structure.Columns.Contains(GetStringResource(268020));
                }

                // The restore must run before the folder is deleted, because RestoreBackupTables
                // reads the extracted files.
                if (table.Rows.Count == 0)
                {
                    if (Directory.Exists(restorePath))
                    {
                        Directory.Delete(restorePath, true);
                    }
                }
                else
                {
                    // This receives the whole filtered restoreNames list, including names whose
                    // count was zero, not just the names that got summary rows.
                    RestoreBackupTables(restorePath, restoreNames, GetStringResource(125082), useOriginTable);
                    if (Directory.Exists(restorePath))
                    {
                        Directory.Delete(restorePath, true);
                    }
                }
            }
            catch
            {
                // On any exception the extraction folder stays on disk and the rows collected so
                // far are returned.
                return table;
            }

            return table;
        }

        /// <summary>
        /// Collects the name attribute of each child under the element named by OSSParam.nodeName.
        /// A child is kept when its OuterXml does not match the pattern and a flag attribute equals
        /// a set value. Because of short-circuiting, the flag attribute is read only for children
        /// that do not match the pattern.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<string> ReadConfigNames()
        {
            List<string> names = new List<string>();
            XmlDocument document = this.LoadConfigXml();
            foreach (XmlNode node in document.DocumentElement[OSSParam.nodeName].ChildNodes)
            {
                Regex regex = new Regex(CryptoHelpers.DecryptString(46002));
                if (!regex.IsMatch(node.OuterXml) && node.Attributes[CryptoHelpers.DecryptString(268032)].Value == CryptoHelpers.DecryptString(90666))
                {
                    names.Add(node.Attributes[CryptoHelpers.DecryptString(28482)].Value);
                }
            }

            return names;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private DataTable LoadRestoreDataTable(string tableName, string folder)
        {
            string query = string.Empty;
            if (folder != "")
            {
                string[] parts = new string[5];
                parts[0] = GetStringResource(268042);
                parts[1] = folder;
                parts[2] = GetStringResource(268080);
                parts[3] = tableName;
                parts[4] = GetStringResource(268150);
                query = string.Concat(parts);
            }
            else
            {
                query = GetStringResource(45948) + tableName;
            }

            DataSet data = (DataSet)QueryData(dataOperate, query);
            if (data != null && data.Tables[0] != null && data.Tables[0].Rows.Count > 0)
            {
                return data.Tables[0];
            }

            return null;
        }

        /// <summary>
        /// Joins fileId and version with resource separators. fileType is appended with its own
        /// separator only when it is not empty, so the default leaves it out. CreateFileUri then
        /// turns the string into a URI.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string BuildUrl(string fileId, string version, string fileType = "")
        {
            string url = GetStringResource(126416) + fileId + GetStringResource(30620) + version;
            if (fileType.Length > 0)
            {
                url += GetStringResource(30636) + fileType;
            }

            return CreateFileUri(dataOperate, url).ToString();
        }

        /// <summary>
        /// Uses the same filtering rule as ReadConfigNames, but reads the children of a fixed,
        /// resource-named element instead of OSSParam.nodeName.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<string> ReadRestoreNames()
        {
            List<string> names = new List<string>();
            XmlDocument document = this.LoadConfigXml();
            foreach (XmlNode node in document.DocumentElement[CryptoHelpers.DecryptString(125082)].ChildNodes)
            {
                Regex regex = new Regex(CryptoHelpers.DecryptString(46002));
                if (!regex.IsMatch(node.OuterXml) && node.Attributes[CryptoHelpers.DecryptString(268032)].Value == CryptoHelpers.DecryptString(90666))
                {
                    names.Add(node.Attributes[CryptoHelpers.DecryptString(28482)].Value);
                }
            }

            return names;
        }

        /// <summary>
        /// Finds the first child whose name attribute equals name, skipping children that match the
        /// pattern. Unlike ReadRestoreNames, it does not check the flag attribute. valueKind picks
        /// which attribute to return.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string FindNodeValue(string name, string valueKind)
        {
            XmlDocument document = this.LoadConfigXml();
            foreach (XmlNode node in document.DocumentElement[GetStringResource(125082)].ChildNodes)
            {
                Regex regex = new Regex(GetStringResource(46002));
                if (regex.IsMatch(node.OuterXml))
                {
                    continue;
                }

                if (node.Attributes[GetStringResource(28482)].Value != name)
                {
                    continue;
                }

                // If valueKind matches neither kind, the loop moves past the matching node and the
                // method ends by returning "". It also returns "" when no node has the name.
                if (valueKind == GetStringResource(267968))
                {
                    return node.Attributes[GetStringResource(259516)].Value;
                }

                if (valueKind == GetStringResource(267978))
                {
                    return node.Attributes[GetStringResource(267978)].Value;
                }
            }

            return "";
        }
    }
}
