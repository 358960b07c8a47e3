/*
 * Builds lookup data and field-name mappings for declaration screens, and totals a declaration's
 * USD amount. Get_Control_ds assembles a SELECT over a caller-named table and runs it through
 * _dataOperate. ReturnField translates one name through the dictionary that ReturnHzFieldDic
 * rebuilds on every call, with the mapping chosen by GlobalSystemParam.DeclareFeldVerwirrung.
 * GetUsdAmt writes the summed goods amount into the head row and returns it formatted. The
 * remaining methods prefix row values with pinyin, strip underscores from column names, and hand
 * zipping to FolderZip.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EvmeBex;
using ETRIMP_Common;
using Entities;
using ETRIMP_InterfaceClassLibraryLogic;
using DDIT.OnlineDeclare;
using ETRIMP_BusinessLogic;
using System.Runtime.CompilerServices;
namespace TalviFen
{
   public partial class DeclarationDataLogic
    {
        /// <summary>
        /// 根据表名，控件类型，知俘类型获取下拉框需要信息
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="type">0 日期控件，1下拉框单选，2下拉框多选</param>
        /// <param name="zcbType">0无需判断直接加载，1/2判断是否边贸和统计代码进行过滤，3：需要过滤掉海关代碼</param>
        /// <returns></returns>
      [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet Get_Control_ds(string tabName, string type, string zcbType)
        {
            string sql = "";
            // This table name is swapped for a different table before validation, so both names
            // read the same data.
            if (tabName == "[HG_ZHLX]") { tabName = "[C_HGCS]"; }
            // The table name is concatenated into SQL, so only letters, digits, underscores,
            // brackets and dots are accepted. Anything else, or null, yields an empty DataSet with
            // no tables rather than an error.
            if (tabName == null || !System.Text.RegularExpressions.Regex.IsMatch(tabName, @"^[\w\[\]\.]+$"))
            {
                return new DataSet();
            }
            // DISTINCT collapses duplicate ID/MC/JC rows. With no filter code matched, the whole
            // table is returned.
            sql = "select distinct [ID],[MC],[JC] from " + tabName;
            //根据知俘类型判断是否需要进行特殊处理
            if (zcbType == "1")
            {
                // The zcbType values are mutually exclusive strings, so at most one WHERE clause
                // is appended. Any other value, including "0" or null, adds no filter.
                sql += " where [STATUS]='1' and tag!=1 ";
            }
            if (zcbType == "2")
            {
                sql += " where [STATUS]='1' and tag!=0  ";
            }
            if (zcbType == "3")
            {
                // Unlike codes 1 and 2, this filter does not check STATUS.
                sql += " where tag!=0 ";
            }
            if (type == "2")
            {
                // Only the multi-select type gets a fixed ORDER BY ID. Other types come back in
                // whatever order the database returns.
                sql += "  order by ID ";
            }

            return _dataOperate.GetDataSet(sql);
        }

      [MethodImpl(MethodImplOptions.NoInlining)]
        public void Hx_Cl_New(DataTable dt)
        {
            // Rows are changed in place. Calling this twice on the same table adds a second
            // prefix.
            foreach (DataRow dr in dt.Rows)
            {
                // JYDW is prefixed with the pinyin of the TYPE column, not its own value. For
                // example, TYPE "t" and JYDW "j" give GetPY("t") + "_j".
                dr["JYDW"] = toPinyin.GetPY(dr["TYPE"].ToString()) + '_' + dr["JYDW"];
                dr["COUNTRY"] = toPinyin.GetPY(dr["COUNTRY"].ToString()) + '_' + dr["COUNTRY"];
            }
        }

        /// <summary>
        /// 字段转义
        /// </summary>
        /// <param name="key"></param>
        /// <param name="isFk"></param>
        /// <returns></returns>
      [MethodImpl(MethodImplOptions.NoInlining)]
        public string ReturnField(string key, bool isFk)
        {
            // Names not found in the selected dictionary are returned unchanged.
            Dictionary<string, string> dic;
            if (isFk)
            {
                dic = ReturnHzFieldDic(true);
            }
            else
            {
                dic = ReturnHzFieldDic(false);
            }
            if (dic.ContainsKey(key))
            {
                return dic[key];
            }
            else
            {
                return key;
            }
        }

        /// <summary>
        /// 字段转义对象
        /// </summary>
        /// <param name="isFk"></param>
        /// <returns></returns>
      [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, string> ReturnHzFieldDic(bool isFk)
        {
            // A new set of dictionaries and a new list are created on each call. The Count checks
            // below therefore start from empty, and every call rebuilds the mapping.
            Dictionary<string, string> FromDic = new Dictionary<string, string>();
            Dictionary<string, string> FromDicFk = new Dictionary<string, string>();
            Dictionary<string, string> FromDicNotFk = new Dictionary<string, string>();
            List<string> fieldNameList = new List<string>();
            if (fieldNameList.Count == 0)
            {
                // List position matters. In Version1, index i becomes the suffix i+1, so TAG maps
                // to FK_COLUMN_1 and JGLX to FK_COLUMN_53.
                fieldNameList.Add("TAG");
                fieldNameList.Add("SGLREFAGENCYCODE");
                fieldNameList.Add("WAYBILLNO");
                fieldNameList.Add("ID");
                fieldNameList.Add("FromArrivalDate");
                fieldNameList.Add("ENTRYPORTNAME");
                fieldNameList.Add("CONSIGNNOTE");
                fieldNameList.Add("GOODSNAME");
                fieldNameList.Add("codets");
                fieldNameList.Add("GROSSWT");
                fieldNameList.Add("PACKNUM");
                fieldNameList.Add("PACKKIND");
                fieldNameList.Add("CARRNNO");
                fieldNameList.Add("COUNTRY");
                fieldNameList.Add("TYPE");
                fieldNameList.Add("PERCNTWT");
                fieldNameList.Add("disGrossWt");
                fieldNameList.Add("LNNO");
                fieldNameList.Add("DISPACKNUM");
                fieldNameList.Add("CONSIGNNAME");
                fieldNameList.Add("CONSIGNADDR");
                fieldNameList.Add("UCCCODE");
                fieldNameList.Add("FOCUSGOODSSIGN");
                fieldNameList.Add("TOXICITYCODE");
                fieldNameList.Add("APECRGOODSSIGN");
                fieldNameList.Add("BONDEDGOODSSIGN");
                fieldNameList.Add("DANGERGOODSSIGN");
                fieldNameList.Add("ATTACHNUM");
                fieldNameList.Add("LGTCODE");
                fieldNameList.Add("STORAGENO");
                fieldNameList.Add("FRGRSCCODE");
                fieldNameList.Add("FRGRSCNAME");
                fieldNameList.Add("SEALNO");
                fieldNameList.Add("INWAYBILLNO");
                fieldNameList.Add("INGRSCCODE");
                fieldNameList.Add("INGRSCNAME");
                fieldNameList.Add("DomesticStorageCode");
                fieldNameList.Add("DomesticStorageName");
                fieldNameList.Add("CuttingMode");
                fieldNameList.Add("LoadingAndUnloadingMachinery");
                fieldNameList.Add("AssistantLoadingTools");
                fieldNameList.Add("TNSNID");
                fieldNameList.Add("FromStorageCode");
                fieldNameList.Add("COMBNAMECHN");
                fieldNameList.Add("COMBNAMEENG");
                fieldNameList.Add("COMBSPEC");
                fieldNameList.Add("FFIN");
                fieldNameList.Add("PORIGIN");
                fieldNameList.Add("FromStorageName");
                fieldNameList.Add("ENTRYPORTCODE");
                fieldNameList.Add("EXPREFNO");
                fieldNameList.Add("NEW1");
                fieldNameList.Add("JGLX");
            }

            if (ETRIMP_Common.GlobalSystemParam.DeclareFeldVerwirrung == CommonEnum.FeldVerwirrungVersion.Version1)
            {
                for (int i = 0; i < fieldNameList.Count; i++)
                {
                    if (isFk)
                    {
                        if (FromDicFk.Count > 0)
                        {
                            return FromDicFk;
                        }
                        // Fk direction maps generic column names back to real names, for example
                        // FK_COLUMN_3 to WAYBILLNO.
                        FromDic.Add(("FK_COLUMN_") + (i + 1), fieldNameList[i]);
                    }
                    else
                    {
                        if (FromDicNotFk.Count > 0)
                        {
                            return FromDicNotFk;
                        }
                        // Non-fk direction is the reverse, for example WAYBILLNO to FK_COLUMN_3.
                        FromDic.Add(fieldNameList[i], ("FK_COLUMN_") + (i + 1));
                    }
                }
            }
            if (ETRIMP_Common.GlobalSystemParam.DeclareFeldVerwirrung == CommonEnum.FeldVerwirrungVersion.Version2)
            {
                // Only these six names get a lowercase counterpart in Version2. Every other field
                // maps to itself.
                string[] _isCanEditFiled = { "LNNO", "SEALNO","INWAYBILLNO", "FromStorageCode","FromStorageName","ENTRYPORTCODE" };
                for (int i = 0; i < fieldNameList.Count; i++)
                {
                    if (isFk)
                    {
                        if (FromDicFk.Count > 0)
                        {
                            return FromDicFk;
                        }
                        // 需要区分大小写的字段
                        if (_isCanEditFiled.Contains(fieldNameList[i]))
                        {
                            // For fk the key is the lowercase form, so "lnno" resolves to "LNNO".
                            FromDic.Add(fieldNameList[i].ToLower(), fieldNameList[i]);
                        }
                        else
                        {
                            FromDic.Add(fieldNameList[i], fieldNameList[i]);
                        }
                    }
                    else
                    {
                        if (FromDicNotFk.Count > 0)
                        {
                            return FromDicNotFk;
                        }
                        if (_isCanEditFiled.Contains(fieldNameList[i]))
                        {
                            // For non-fk, "LNNO" resolves to "lnno".
                            FromDic.Add(fieldNameList[i], fieldNameList[i].ToLower());
                        }
                        else
                        {
                            FromDic.Add(fieldNameList[i], fieldNameList[i]);
                        }
                    }
                }
            }
           
            if (isFk)
            {
                FromDicFk = FromDic;
            }
            else
            {
                FromDicNotFk = FromDic;
            }
            // If the setting is neither Version1 nor Version2, the returned dictionary is empty,
            // and ReturnField then echoes every key.
            return FromDic;
        }
        /// <summary>
        /// 字段Excel转换格式
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
      [MethodImpl(MethodImplOptions.NoInlining)]
        public string editTxt(string columnName)
        {
            // Each pass removes the first underscore, and the recursion repeats until none remain.
            // Trace for "A_B_C": the text after the first underscore is "B_C", so "_B_C" is
            // replaced by "B_C", giving "AB_C", and the next pass gives "ABC".
            if (columnName.Contains('_')) 
            { 
                columnName = columnName.Replace("_" + columnName.Substring(columnName.IndexOf('_') + 1).ToString(), columnName.Substring(columnName.IndexOf('_') + 1).ToString());
                return editTxt(columnName); 
            }
            return columnName;
        }

        /// <summary>
        ///  获取并自动计算申报单的美元总金额
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
      [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetUsdAmt(string sb_ym)
        {
          long declareHeadId;
          // The id is parsed to a long before being placed into the SQL text. Non-numeric input
          // returns "0" without touching the database.
          if (!long.TryParse(sb_ym, out declareHeadId)) { return "0"; }
          // The batch first stores the goods total on the declaration head, then selects that same
          // total. SQL SUM over no matching goods rows is NULL.
          string sql = "update declareheadthree set usdamt=(select sum(usdamt) from DeclareGoods dg where dg.Declareheadthreeid=" + declareHeadId + ")"
              + "; select sum(usdamt) from DeclareGoods dg where dg.Declareheadthreeid=" + declareHeadId;
          string djh = string.Empty;
         DataSet ds = _dataOperate.GetDataSet(sql);
          try
          {

              if (ds != null && ds.Tables.Count > 0)
              {
                  // The value is read from the first table, first row. A NULL sum turns into an
                  // empty string here.
                  djh = ds.Tables[0].Rows[0][0].ToString();
              }
             
             
          }
          finally
          {
              if (ds != null)
              {
                  ds.Dispose();
              }
          }
          // An empty result, meaning no goods or no table, is reported as "0" rather than "0.00".
          if (djh.Equals("")) { return "0"; }
          // The total is rounded to two places, with halves rounded away from zero. For example,
          // 12.345 becomes 12.35 and is returned as "12.35".
          decimal usdAmt = Math.Round(Convert.ToDecimal(djh.ToString()), 2, MidpointRounding.AwayFromZero);
          return usdAmt.ToString("0.00");
        }
      [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZipFile(string strFile, string strZip, bool type = false)
        {
            // A new FolderZip is created on each call, and all three arguments are passed through
            // unchanged.
            var zipName =new FolderZip();
            zipName.ZipFileMain(strFile, strZip, type);
        }
    }
}
