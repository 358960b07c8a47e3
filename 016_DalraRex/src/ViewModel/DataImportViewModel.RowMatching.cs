/*
 * Helpers for the data import that turn parsed file rows into insert statements and test DataRow
 * values against a code, a key pair or a date window. InsertLjsjZpgzb makes one pass over the row
 * dictionaries. It upper-cases one field, groups rows whose field is empty or equals a set marker
 * by hgdjc_no, and adds one insert statement per row to sqlList. The predicates read fixed columns
 * and compare with Equals, so a DBNull or other non-string value never matches. DicDataRow pairs a
 * file row with a database row.
 */
using Entities;
using ETRIMP_Common;
using ElraDor.Helper;
using WelveLio;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

namespace DalraRex.ViewModel
{
    public partial class DataImportViewModel : ObservableObject
    {
        /// <summary>
        /// Returns true only when i is absent from listColNames.
        /// </summary>
        private bool HasImportColName(string i, List<string> listColNames)
        {
            return !listColNames.Contains(i);
        }



        /// <summary>
        /// Changes the dictionaries in listCellValue in place. For example, two rows with hgdjc_no
        /// A and an empty flag leave dicUpdateBgdHgdjc_no[A] holding both rows' values. sqlList
        /// still gets one insert per row, whether or not the row was grouped.
        /// </summary>
        public void InsertLjsjZpgzb(string importDbName, List<string> sqlList, DataTable dtInsert, Dictionary<string, string> mapColName, Dictionary<string, Dictionary<string, string>> listCellValue, Dictionary<string, List<string>> dicUpdateBgdHgdjc_no)
        {
            listCellValue.ToList().ForEach((p => {
                p.Value[StringResources.HiddenStrings.Get(20674)] = p.Value[StringResources.HiddenStrings.Get(20674)].ToUpper();
                if (String.IsNullOrEmpty(p.Value[StringResources.HiddenStrings.Get(20674)]) || p.Value[StringResources.HiddenStrings.Get(20674)] == StringResources.HiddenStrings.Get(21540))
                {
                    if (!dicUpdateBgdHgdjc_no.Keys.Contains<string>(p.Value["hgdjc_no"]))
                    {
                        dicUpdateBgdHgdjc_no.Add(p.Value["hgdjc_no"], new List<string>());
                        dicUpdateBgdHgdjc_no[p.Value["hgdjc_no"]].Add(p.Value[StringResources.HiddenStrings.Get(16280)]);
                    }
                    else
                        dicUpdateBgdHgdjc_no[p.Value["hgdjc_no"]].Add(p.Value[StringResources.HiddenStrings.Get(16280)]);
                }
                sqlList.Add(dataBiz.InsertSql(importDbName, p.Value));
            }));
        }

        private bool IsSameHgdjcNoAndSbYm(DataRow i, string ckhgdjcNo, string sbYm)
        {
            return i["hgdjc_no"].Equals(ckhgdjcNo) && i["hgsb_ym"].Equals(sbYm);
        }

        /// <summary>
        /// True when the key column equals dicDateRow's entry and ljdate lies between the row's two
        /// date columns, with both ends inclusive. A date equal to either bound matches.
        /// </summary>
        private bool CharHeader(DataRow i, Dictionary<string, string> dicDateRow, DateTime ljdate)
        {
            return i[StringResources.HiddenStrings.Get(11196)].Equals(dicDateRow[StringResources.HiddenStrings.Get(11196)]) && (CommonFunctions.ToDateTime(i[StringResources.HiddenStrings.Get(63572)].ToString()) <= ljdate && CommonFunctions.ToDateTime(i[StringResources.HiddenStrings.Get(63590)].ToString()) >= ljdate);
        }

        private bool IsTdCodeMatch(DataRow i, string tdcode)
        {
            return i[StringResources.HiddenStrings.Get(23660)].Equals(tdcode);
        }

        private bool IsHgCodeMatch(DataRow i, string hgcode)
        {
            return i["三位一体校验码"].Equals(hgcode);
        }
    }

    public partial class DicDataRow
    {
        #region 属性

        /// <summary>
        /// 字典OfXml_Excel，表示文件的某一行
        /// </summary>
        private Dictionary<string, string> imData;
        /// <summary>
        /// Returns the stored reference without copying, so callers share the same dictionary.
        /// </summary>
        public Dictionary<string, string> ImData
        {
            get { return imData; }
            set { imData = value; }
        }

        private DataRow dataBaseRow;
        /// <summary>
        /// The database-side row paired with ImData.
        /// </summary>
        public DataRow DataBaseRow
        {
            get { return dataBaseRow; }
            set { dataBaseRow = value; }
        }

        #endregion
    }
}
