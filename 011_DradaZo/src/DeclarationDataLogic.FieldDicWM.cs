/*
 * Builds SQL text and the per-table field-name maps used by DeclarationDataLogic. Sel_DataSet runs
 * a select through dataOperate.Get, while Get_sb_sqlWM returns the text from query.CreateSql with
 * a tail chosen by table name and SbType. ReturnTsjhFieldDicWM and ReturnHzFieldDicWM fill the
 * shared name lists jhOldField and hzOldField once, then build a map whose shape depends on
 * GlobalSystemParam.DeclareFeldVerwirrung, and cache one map per direction in instance fields.
 * ReturnFieldWM picks one of those two maps from a table name and translates a single field name
 * through it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EvmeBex;
using ETRIMP_Common;
using CryptoUtilities;

namespace DradaZo
{
    public partial class DeclarationDataLogic
    {
        /// <summary>                 
        /// 通过sql 获取数据              
        /// </summary>                 
        public DataSet Sel_DataSet(string tabName, params string[] args)
        {
            // The table name is concatenated straight into the statement, so callers must pass a
            // name that is valid SQL as written.
            string str = "Select * From " + tabName;

            // Only args[0] is used, as the whole where condition without the keyword; a null or
            // empty args array selects every row.
            if (args != null && args.Length > 0)
                str += " where " + args[0];

            return dataOperate.Get(str);
        }

        /// <summary>
        /// Returns the field map for one table: with isFk true the keys are the mapped names and
        /// the values are the original names in jhOldField, and with isFk false the direction is
        /// reversed, so the two results act as inverse lookups.
        /// </summary>
        public Dictionary<string, string> ReturnTsjhFieldDicWM(bool isFk)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // jhOldField is filled only while it is empty, so the list is built on the first call
            // and shared by every later call in both directions and both modes.
            if (jhOldField.Count == 0)
            {
                jhOldField.Add(CryptoHelpers.DecryptString(68516));
                jhOldField.Add(CryptoHelpers.DecryptString(68532));
                jhOldField.Add(CryptoHelpers.DecryptString(68542));
                jhOldField.Add(CryptoHelpers.DecryptString(68554));
                jhOldField.Add(CryptoHelpers.DecryptString(68570));
                jhOldField.Add(CryptoHelpers.DecryptString(68590));
                jhOldField.Add(CryptoHelpers.DecryptString(68602));
                jhOldField.Add(CryptoHelpers.DecryptString(47990));
                jhOldField.Add(CryptoHelpers.DecryptString(55626));
                jhOldField.Add(CryptoHelpers.DecryptString(68618));
                jhOldField.Add(CryptoHelpers.DecryptString(68626));
                jhOldField.Add(CryptoHelpers.DecryptString(68642));
                jhOldField.Add(CryptoHelpers.DecryptString(47926));
                jhOldField.Add(CryptoHelpers.DecryptString(68016));
                jhOldField.Add(CryptoHelpers.DecryptString(28856));
                jhOldField.Add(CryptoHelpers.DecryptString(68654));
                jhOldField.Add(CryptoHelpers.DecryptString(68668));
                jhOldField.Add(CryptoHelpers.DecryptString(47886));
                jhOldField.Add(CryptoHelpers.DecryptString(68024));
                jhOldField.Add(CryptoHelpers.DecryptString(47582));
                jhOldField.Add(CryptoHelpers.DecryptString(68680));
                jhOldField.Add(CryptoHelpers.DecryptString(46832));
                jhOldField.Add(CryptoHelpers.DecryptString(68696));
                jhOldField.Add(CryptoHelpers.DecryptString(68714));
                jhOldField.Add(CryptoHelpers.DecryptString(68726));
                jhOldField.Add(CryptoHelpers.DecryptString(68742));
                jhOldField.Add(CryptoHelpers.DecryptString(47406));
                jhOldField.Add(CryptoHelpers.DecryptString(68752));
                jhOldField.Add(CryptoHelpers.DecryptString(68768));
                jhOldField.Add(CryptoHelpers.DecryptString(68784));
                jhOldField.Add(CryptoHelpers.DecryptString(30238));
                jhOldField.Add(CryptoHelpers.DecryptString(30266));
                jhOldField.Add(CryptoHelpers.DecryptString(30480));
                jhOldField.Add(CryptoHelpers.DecryptString(68800));
                jhOldField.Add(CryptoHelpers.DecryptString(68816));
            }
            // In Simple mode each original name is paired with the string from
            // DecryptString(68136) followed by its one-based position; the fifth entry, at i = 4,
            // pairs with that string plus "5".
            if (GlobalSystemParam.DeclareFeldVerwirrung == CommonEnum.FeldVerwirrungVersion.Simple)
            {
                for (int i = 0; i < jhOldField.Count; i++)
                {
                    if (isFk)
                    {
                        // The cache check sits inside the loop, so a non-empty cached map is
                        // returned on the first iteration before anything is added; once cached,
                        // later calls get it back whatever the current DeclareFeldVerwirrung value
                        // is.
                        if (jhFkFieldDic.Count > 0)
                            return jhFkFieldDic;

                        // Dictionary.Add throws on a repeated key, so the entries of jhOldField
                        // must be distinct for this loop to finish.
                        dic.Add(CryptoHelpers.DecryptString(68136) + (i + 1), jhOldField[i]);
                    }
                    else
                    {
                        if (jhSbFieldDic.Count > 0)
                            return jhSbFieldDic;

                        dic.Add(jhOldField[i], CryptoHelpers.DecryptString(68136) + (i + 1));
                    }
                }
            }
            // Hard mode keeps every name unchanged except the four in strs, which are paired with
            // their lower-case form; the direction of that pairing again follows isFk.
            if (GlobalSystemParam.DeclareFeldVerwirrung == CommonEnum.FeldVerwirrungVersion.Hard)
            {
                // These four strings are also in jhOldField, so strs.Contains matches them by
                // ordinal comparison of the exact same text.
                string[] strs = new string[] { CryptoHelpers.DecryptString(68516), CryptoHelpers.DecryptString(47990), CryptoHelpers.DecryptString(68668), CryptoHelpers.DecryptString(68696) };
                for (int i = 0; i < jhOldField.Count; i++)
                {
                    if (isFk)
                    {
                        if (jhFkFieldDic.Count > 0)
                            return jhFkFieldDic;

                        // For the Fk map the lower-case form becomes the key and the original the
                        // value, so a lookup with the lower-case name yields the original name.
                        if (strs.Contains(jhOldField[i]))
                            dic.Add(jhOldField[i].ToLower(), jhOldField[i]);
                        else
                            dic.Add(jhOldField[i], jhOldField[i]);
                    }
                    else
                    {
                        if (jhSbFieldDic.Count > 0)
                            return jhSbFieldDic;
                        if (strs.Contains(jhOldField[i]))
                            dic.Add(jhOldField[i], jhOldField[i].ToLower());
                        else
                            dic.Add(jhOldField[i], jhOldField[i]);
                    }
                }
            }
            // The built map replaces the cache for the chosen direction; if neither mode matched,
            // dic is empty, an empty map is stored, and the next call builds again because the
            // cache check looks for a non-empty count.
            if (isFk)
                jhFkFieldDic = dic;
            else
                jhSbFieldDic = dic;

            return dic;
        }

        /// <summary>
        /// Does for hzOldField what ReturnTsjhFieldDicWM does for jhOldField, with its own prefix
        /// string, its own five-name Hard set and the caches SecondaryFkFieldMap and
        /// SecondarySbFieldMap.
        /// </summary>
        public Dictionary<string, string> ReturnHzFieldDicWM(bool isFk)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();

            // Some entries use the same DecryptString arguments as jhOldField, so the two lists
            // share those names while their maps stay separate.
            if (hzOldField.Count == 0)
            {
                hzOldField.Add(CryptoHelpers.DecryptString(68826));
                hzOldField.Add(CryptoHelpers.DecryptString(68844));
                hzOldField.Add(CryptoHelpers.DecryptString(68862));
                hzOldField.Add(CryptoHelpers.DecryptString(68882));
                hzOldField.Add(CryptoHelpers.DecryptString(68898));
                hzOldField.Add(CryptoHelpers.DecryptString(68916));
                hzOldField.Add(CryptoHelpers.DecryptString(68930));
                hzOldField.Add(CryptoHelpers.DecryptString(68948));
                hzOldField.Add(CryptoHelpers.DecryptString(68966));
                hzOldField.Add(CryptoHelpers.DecryptString(68984));
                hzOldField.Add(CryptoHelpers.DecryptString(69000));
                hzOldField.Add(CryptoHelpers.DecryptString(69016));
                hzOldField.Add(CryptoHelpers.DecryptString(69030));
                hzOldField.Add(CryptoHelpers.DecryptString(69046));
                hzOldField.Add(CryptoHelpers.DecryptString(69066));
                hzOldField.Add(CryptoHelpers.DecryptString(69080));
                hzOldField.Add(CryptoHelpers.DecryptString(47990));
                hzOldField.Add(CryptoHelpers.DecryptString(69098));
                hzOldField.Add(CryptoHelpers.DecryptString(69116));
                hzOldField.Add(CryptoHelpers.DecryptString(69134));
                hzOldField.Add(CryptoHelpers.DecryptString(68016));
                hzOldField.Add(CryptoHelpers.DecryptString(69148));
                hzOldField.Add(CryptoHelpers.DecryptString(28856));
                hzOldField.Add(CryptoHelpers.DecryptString(68668));
                hzOldField.Add(CryptoHelpers.DecryptString(69166));
                hzOldField.Add(CryptoHelpers.DecryptString(69184));
                hzOldField.Add(CryptoHelpers.DecryptString(69202));
                hzOldField.Add(CryptoHelpers.DecryptString(69220));
                hzOldField.Add(CryptoHelpers.DecryptString(69238));
                hzOldField.Add(CryptoHelpers.DecryptString(47582));
                hzOldField.Add(CryptoHelpers.DecryptString(69260));
                hzOldField.Add(CryptoHelpers.DecryptString(69278));
                hzOldField.Add(CryptoHelpers.DecryptString(69300));
                hzOldField.Add(CryptoHelpers.DecryptString(69322));
                hzOldField.Add(CryptoHelpers.DecryptString(69340));
                hzOldField.Add(CryptoHelpers.DecryptString(69358));
                hzOldField.Add(CryptoHelpers.DecryptString(69376));
                hzOldField.Add(CryptoHelpers.DecryptString(69396));
                hzOldField.Add(CryptoHelpers.DecryptString(69414));
                hzOldField.Add(CryptoHelpers.DecryptString(69430));
                hzOldField.Add(CryptoHelpers.DecryptString(69446));
                hzOldField.Add(CryptoHelpers.DecryptString(69464));
                hzOldField.Add(CryptoHelpers.DecryptString(69482));
                hzOldField.Add(CryptoHelpers.DecryptString(69502));
                hzOldField.Add(CryptoHelpers.DecryptString(47406));
                hzOldField.Add(CryptoHelpers.DecryptString(69518));
                hzOldField.Add(CryptoHelpers.DecryptString(69534));
                hzOldField.Add(CryptoHelpers.DecryptString(69550));
                hzOldField.Add(CryptoHelpers.DecryptString(69566));
                hzOldField.Add(CryptoHelpers.DecryptString(69584));
                hzOldField.Add(CryptoHelpers.DecryptString(69602));
                hzOldField.Add(CryptoHelpers.DecryptString(69620));
                hzOldField.Add(CryptoHelpers.DecryptString(69634));
                hzOldField.Add(CryptoHelpers.DecryptString(69652));
                hzOldField.Add(CryptoHelpers.DecryptString(69672));
                hzOldField.Add(CryptoHelpers.DecryptString(69690));
                hzOldField.Add(CryptoHelpers.DecryptString(69704));
                hzOldField.Add(CryptoHelpers.DecryptString(69720));
                hzOldField.Add(CryptoHelpers.DecryptString(69736));
                hzOldField.Add(CryptoHelpers.DecryptString(69752));
                hzOldField.Add(CryptoHelpers.DecryptString(69770));
                hzOldField.Add(CryptoHelpers.DecryptString(69788));
                hzOldField.Add(CryptoHelpers.DecryptString(69806));
                hzOldField.Add(CryptoHelpers.DecryptString(69826));
                hzOldField.Add(CryptoHelpers.DecryptString(69842));
                hzOldField.Add(CryptoHelpers.DecryptString(69860));
                hzOldField.Add(CryptoHelpers.DecryptString(69878));
                hzOldField.Add(CryptoHelpers.DecryptString(69896));
                hzOldField.Add(CryptoHelpers.DecryptString(69914));
                hzOldField.Add(CryptoHelpers.DecryptString(69930));
                hzOldField.Add(CryptoHelpers.DecryptString(69950));
                hzOldField.Add(CryptoHelpers.DecryptString(69970));
                hzOldField.Add(CryptoHelpers.DecryptString(69988));
                hzOldField.Add(CryptoHelpers.DecryptString(70006));
                hzOldField.Add(CryptoHelpers.DecryptString(70024));
                hzOldField.Add(CryptoHelpers.DecryptString(68816));
            }
            if (GlobalSystemParam.DeclareFeldVerwirrung == CommonEnum.FeldVerwirrungVersion.Simple)
            {
                for (int i = 0; i < hzOldField.Count; i++)
                {
                    if (isFk)
                    {
                        // As in the other method, the cached map is returned on the first
                        // iteration if it already holds entries.
                        if (SecondaryFkFieldMap.Count > 0)
                            return SecondaryFkFieldMap;
                        // Simple names here use DecryptString(70038) as the prefix, so the first
                        // entry, at i = 0, maps to that string plus "1".
                        dic.Add(CryptoHelpers.DecryptString(70038) + (i + 1), hzOldField[i]);
                    }
                    else
                    {
                        if (SecondarySbFieldMap.Count > 0)
                            return SecondarySbFieldMap;
                        dic.Add(hzOldField[i], CryptoHelpers.DecryptString(70038) + (i + 1));
                    }
                }
            }
            if (GlobalSystemParam.DeclareFeldVerwirrung == CommonEnum.FeldVerwirrungVersion.Hard)
            {
                // Five names get the lower-case treatment for this table; all other names map to
                // themselves.
                string[] strs = new string[] { CryptoHelpers.DecryptString(68826), CryptoHelpers.DecryptString(68844), CryptoHelpers.DecryptString(68862), CryptoHelpers.DecryptString(69046), CryptoHelpers.DecryptString(69066) };
                for (int i = 0; i < hzOldField.Count; i++)
                {
                    if (isFk)
                    {
                        if (SecondaryFkFieldMap.Count > 0)
                            return SecondaryFkFieldMap;

                        if (strs.Contains(hzOldField[i]))
                            dic.Add(hzOldField[i].ToLower(), hzOldField[i]);
                        else
                            dic.Add(hzOldField[i], hzOldField[i]);

                    }
                    else
                    {
                        if (SecondarySbFieldMap.Count > 0)
                            return SecondarySbFieldMap;
                        if (strs.Contains(hzOldField[i]))
                            dic.Add(hzOldField[i], hzOldField[i].ToLower());
                        else
                            dic.Add(hzOldField[i], hzOldField[i]);
                    }
                }
            }
            // The result is cached per direction, so the Fk and Sb maps are built and stored
            // independently of each other.
            if (isFk)
                SecondaryFkFieldMap = dic;
            else
                SecondarySbFieldMap = dic;
            return dic;
        }

        /// <summary>
        /// Translates one field name: the map is chosen by tableName and the isFk flag chooses its
        /// direction; a table name matching neither string gives an empty map, so the key comes
        /// back unchanged.
        /// </summary>
        public string ReturnFieldWM(string key, bool isFk, string tableName)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // The string compared here is the same one that prefixes the Simple-mode names in
            // ReturnTsjhFieldDicWM.
            if (tableName == CryptoHelpers.DecryptString(68136))
                dic = ReturnTsjhFieldDicWM(isFk);
            else if (tableName == CryptoHelpers.DecryptString(68148))
                dic = ReturnHzFieldDicWM(isFk);
            // A key missing from the map is returned as given, so names outside the lists pass
            // through untouched.
            if (dic.ContainsKey(key))
                return dic[key];
            else
                return key;
        }

        /// <summary>
        /// Returns the SQL text for a table; ds is passed by reference to query.CreateSql, which
        /// may fill or replace it.
        /// </summary>
        public string Get_sb_sqlWM(string TabName, ref DataSet ds, string filt = "", params string[] ldlp_no)
        {
            // The first two characters of TabName are dropped before it reaches CreateSql, so
            // TabName must be at least two characters long or Substring throws.
            string sql = query.CreateSql("", TabName.Substring(2), ref ds, "");
            // The part after the first DecryptString(29652) separator is compared with
            // DecryptString(59228); with no separator IndexOf gives -1, the +1 makes it 0, and the
            // whole name is compared. A match appends nothing, otherwise the appended text depends
            // on whether sql already contains DecryptString(29952).
            string result = sql + (TabName.Substring(TabName.IndexOf(CryptoHelpers.DecryptString(29652)) + 1) == CryptoHelpers.DecryptString(59228)
                ? ""
                : (sql.IndexOf(CryptoHelpers.DecryptString(29952)) > -1 ? CryptoHelpers.DecryptString(30010) : CryptoHelpers.DecryptString(29966)));

            // For SbType.SP the result is rebuilt from sql alone, replacing the tail chosen above
            // with a different pair of choices followed by DecryptString(70048); every other
            // SbType keeps the earlier result.
            switch (SbType)
            {
                case CommonEnum.SbType.SP:
                    result = sql + (sql.IndexOf(CryptoHelpers.DecryptString(29952)) > -1 ? CryptoHelpers.DecryptString(31192) : CryptoHelpers.DecryptString(30636)) + CryptoHelpers.DecryptString(70048);
                    break;
            }
            return result;
        }

    }
}
