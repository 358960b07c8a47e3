/*
 * Builds SQL text and runs queries for the risk-control screens through the shared dataOperate. It
 * also computes the next value of a serial string and renders a barcode image. Most SQL text is
 * fetched from CryptoHelpers.DecryptString by a fixed number and then combined with table names,
 * keys or values with string.Format or StringBuilder. The insert and update builders share one
 * rule: a value equal to a fixed marker string is written as a fixed fragment instead of being
 * passed through dataOperate.FormatFieldContent. GetTotalNumer and GetBgdTotolInfo choose
 * different SQL depending on GlobalSystemParam.CurrentSBVersionType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EvmeBex;
using System.Data;
using Entities.CustomsDeclaration;
using ZXing;
using ZXing.Common;
using Entities;
using System.IO;
using ETRIMP_Common;
using CryptoUtilities;

namespace DradaZo
{
    public partial class RiskControlBizLogic
    {
        /// <summary>
        /// Returns the serial that follows sb_no at the same length. A leading digit makes the
        /// whole string be read as an int and incremented with zero padding ("0099" gives "0100").
        /// A leading non-digit is incremented by char code ("C" gives "D"), and a longer string
        /// increments its tail recursively ("A09" gives "A10"). When the tail grows longer than
        /// before, the carry moves into the first character. A null sb_no throws at Length, and an
        /// empty one throws at sb_no[0] unless it matches the fixed string checked first.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public string Calculation_sbno(string sb_no)
        {
            int len = sb_no.Length;

            if (sb_no == CryptoHelpers.DecryptString(99294))
            {
                return CryptoHelpers.DecryptString(74998);
            }

            if (char.IsDigit(sb_no[0]))
            {
                // Only correct when the whole string is digits. Mixed text such as "1A" makes
                // Convert.ToInt32 throw FormatException, and values above int range throw
                // OverflowException.
                int next = Convert.ToInt32(sb_no) + 1;

                // If the incremented number needs more digits than the input had (for example
                // "9999" gives 10000), the fixed overflow text, right-padded with '0' to len, is
                // returned instead.
                if (next.ToString().Length <= len)
                {
                    return next.ToString().PadLeft(len, '0');
                }

                return CryptoHelpers.DecryptString(99314).PadRight(len, '0');
            }

            char c = sb_no[0];

            if (len == 1)
            {
                if (c == 'Z')
                {
                    return CryptoHelpers.DecryptString(99306);
                }

                c++;
                return c.ToString();
            }

            string rest = sb_no.Substring(1);
            string chk = this.Calculation_sbno(rest);

            // If the tail did not grow, the first character stays and the tail is zero-padded back
            // to len - 1.
            if (chk.Length <= rest.Length)
            {
                return c + chk.PadLeft(len - 1, '0');
            }

            if (c == 'Z')
            {
                return CryptoHelpers.DecryptString(99306).PadRight(len + 1, '0');
            }

            // The first character takes the carry, and the first character of chk is dropped in
            // its place.
            c++;
            return c + chk.Substring(1);
        }

        /// <summary>
        /// Returns "" for null or empty data. Columns and values are appended in the same pass, so
        /// their order stays aligned with the dictionary's enumeration order. A null value throws
        /// at Equals.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string InsertSql(string tableName, Dictionary<string, string> data)
        {
            if (data == null || data.Count == 0)
            {
                return "";
            }

            StringBuilder columns = new StringBuilder();
            StringBuilder values = new StringBuilder();

            foreach (var item in data)
            {
                columns.Append(string.Format(CryptoHelpers.DecryptString(99320), item.Key));

                // Values equal to the marker string are written as a fixed fragment and are not
                // formatted by FormatFieldContent.
                if (item.Value.Equals(CryptoHelpers.DecryptString(46790)))
                {
                    values.Append(CryptoHelpers.DecryptString(99332));

                    continue;
                }

                values.Append(string.Format(CryptoHelpers.DecryptString(99320), dataOperate.FormatFieldContent(item.Value)));
            }

            // The first character of each list is removed before tableName, the columns and the
            // values are placed into the final format.
            string sql = string.Format(CryptoHelpers.DecryptString(99346), tableName, columns.Remove(0, 1), values.Remove(0, 1));
            return sql;
        }

        /// <summary>
        /// Every entry except keyName goes into the SET list. keyName and data[keyName] are placed
        /// into the final format. Null or empty data gives "".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string UpdateSql(string tableName, Dictionary<string, string> data, string keyName)
        {
            if (data == null || data.Count == 0)
            {
                return "";
            }

            StringBuilder sb = new StringBuilder();

            foreach (var item in data)
            {
                if (item.Key.Equals(keyName))
                {
                    continue;
                }

                if (item.Value.Equals(CryptoHelpers.DecryptString(46790)))
                {
                    sb.AppendFormat(CryptoHelpers.DecryptString(99420), item.Key);

                    continue;
                }

                sb.AppendFormat(CryptoHelpers.DecryptString(99442), item.Key, dataOperate.FormatFieldContent(item.Value));
            }

            // If data holds only keyName, sb is empty here and Remove(0, 1) throws
            // ArgumentOutOfRangeException.
            sb.Remove(0, 1);

            // A data map that lacks keyName throws KeyNotFoundException here.
            string sql = string.Format(CryptoHelpers.DecryptString(99462), tableName, sb,keyName,data[keyName]);

            return sql;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DataTable QueryTableWhereIn(string tableName, string column, List<string> listNo)
        {
            return dataOperate.QueryWhereIn(tableName, column, listNo);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<string> GetDelSql(string DeleteOrUpdateSql, string fieldID, List<string> ListID)
        {
            List<string> lstsql = new List<string>();
            StringBuilder sbSql = new StringBuilder();

            // IDs are split into chunks, with one statement per chunk. Because && binds before ||,
            // the first flush comes at index 5000 and holds 5001 IDs, and later flushes hold 5000
            // each. Example: 12000 IDs give chunks of 5001, 5000 and 1999. An empty list yields no
            // statements.
            for (int i = 0; i < ListID.Count; i++)
            {
                sbSql.AppendFormat(CryptoHelpers.DecryptString(92216), ListID[i]);

                //每5000添加一个部分，或是最后一行进行处理
                if (i != 0 && i % 5000 == 0 || (i == ListID.Count - 1))
                {
                    // TrimEnd(',') removes the trailing comma left by the per-ID fragment before
                    // the chunk is wrapped with DeleteOrUpdateSql and fieldID.
                    lstsql.Add(string.Format(CryptoHelpers.DecryptString(99534), DeleteOrUpdateSql, fieldID, sbSql.ToString().TrimEnd(',')));
                    sbSql.Clear();
                }
            }

            return lstsql;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IList<CustomsDeclarationForExport> GetBgdDataByBgdnoPrint(string field)
        {
            StringBuilder sbSql = new StringBuilder();

            // The query is assembled line by line, and field is concatenated between two fixed
            // fragments on the last line.
            sbSql.AppendLine(CryptoHelpers.DecryptString(99588));
            sbSql.AppendLine(CryptoHelpers.DecryptString(99604));
            sbSql.AppendLine(CryptoHelpers.DecryptString(99656));
            sbSql.AppendLine(CryptoHelpers.DecryptString(99696));
            sbSql.AppendLine(CryptoHelpers.DecryptString(99736));
            sbSql.AppendLine(CryptoHelpers.DecryptString(55476));
            sbSql.AppendLine(CryptoHelpers.DecryptString(99774));
            sbSql.AppendLine(CryptoHelpers.DecryptString(99810));
            sbSql.AppendLine(CryptoHelpers.DecryptString(99916));
            sbSql.AppendLine(CryptoHelpers.DecryptString(100020));
            sbSql.AppendLine(CryptoHelpers.DecryptString(29952));
            sbSql.AppendLine(CryptoHelpers.DecryptString(100076) + field + CryptoHelpers.DecryptString(1654));

            // Runs on a new DataOperate rather than the shared dataOperate. UserDefineQuery maps
            // the rows to CustomsDeclarationForExport.
            DataOperate database = new DataOperate();

            IList<CustomsDeclarationForExport> list = database.UserDefineQuery<CustomsDeclarationForExport>(sbSql.ToString());

            return list;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public byte[] Create1D(string bgdNo)
        {
            // Produces a 200×40 CODE_39 barcode with PureBarcode set, so no readable text is drawn
            // under the bars.
            EncodingOptions encodingOptions = new EncodingOptions();
            encodingOptions.Height = 40; //设置高度，将来可以传参调节
            encodingOptions.Width = 200; //设置宽度，将来可以传参调节
            encodingOptions.PureBarcode = true;//是否仅生成条形码

            BarcodeWriter writer = new BarcodeWriter();  //new一个条码生成器
            writer.Format = BarcodeFormat.CODE_39;  //设置条码格式
            writer.Options = encodingOptions;  //设置条码生成参数

            //只需调用write方法即可，参数：条码内容
            var bitmap = writer.Write(bgdNo);

            // The bitmap is encoded as PNG into memory, and ToArray returns a copy of those bytes.
            var ms = new MemoryStream();
            bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            byte[] bitmapData = new byte[ms.Length];
            bitmapData = ms.ToArray();
            ms.Close();
            return bitmapData;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetCmcodeSql()
        {
            string sql = CryptoHelpers.DecryptString(100102);

            return sql;
        }


        //根据发票主键 获取 发票表头表体的SQL
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetFpInfoByPrimaryKey(string fpcode_ID)
        {
            // Joins three fixed fragments in order and returns the text without running it.
            StringBuilder buffer = new StringBuilder();
            buffer.Append(CryptoHelpers.DecryptString(100432));
            buffer.Append(CryptoHelpers.DecryptString(101368));
            buffer.Append(CryptoHelpers.DecryptString(101510));
            return buffer.ToString();
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DataSet GetHzdFpDjCount()
        {
            // Runs the fixed query through dataOperate.Query and hands back the whole DataSet.
            string sql = CryptoHelpers.DecryptString(101616);

            return string.IsNullOrEmpty(sql) ? null : dataOperate.Query(sql); // a hidden query read as "" gives no counts
        }

        /// <summary>
        /// 获取查询出的具体统计结果值
        /// </summary>
        /// <param name="totalType">统计来源 如企业、海关、风险提示</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public decimal GetTotalNumer(TotolType totalType)
        {
            // Picks one fixed query per totalType, runs it as a scalar and converts the result to
            // decimal. The Risk/Safe customer and Cm cases switch text on whether the declaration
            // system is Sea.
            string sql;

            switch (totalType)
            {
                case TotolType.RiskCustomer:
                    //企业布控
                    {
                        if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Sea)
                            sql = string.Format(CryptoHelpers.DecryptString(102134));
                        else
                            sql = string.Format(CryptoHelpers.DecryptString(102244));
                        break;
                    }
                case TotolType.SafeCustomer:
                    //企业布控 放行  海运也要针对
                    {
                        if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Sea)
                            sql = string.Format(CryptoHelpers.DecryptString(102664));
                        else
                            sql = string.Format(CryptoHelpers.DecryptString(102772));
                        break;
                    }
                case TotolType.Ghs:
                    //通过
                    {
                        sql = string.Format(CryptoHelpers.DecryptString(104496));
                        break;
                    }
                case TotolType.Ws:
                    //未审核
                    {
                        sql = string.Format(CryptoHelpers.DecryptString(104388));
                        break;
                    }
                case TotolType.Gouhs:
                    //布控
                    {
                        sql = string.Format(CryptoHelpers.DecryptString(104604));
                        break;
                    }
                case TotolType.Gnghs:
                    //内管通过
                    {
                        sql = CryptoHelpers.DecryptString(105858);
                        break;
                    }
                case TotolType.Gngouhs:
                    //内管布控
                    {
                        sql = CryptoHelpers.DecryptString(105738);
                        break;
                    }
                case TotolType.Xmht:
                    //项目合同
                    {
                        sql = CryptoHelpers.DecryptString(104760);
                        break;
                    }
                case TotolType.XmhtYq:
                    //项目合同预期
                    {
                        sql = CryptoHelpers.DecryptString(105144);
                        break;
                    }
                case TotolType.Nxht:
                    //内销国内网上单证合同
                    {
                        sql = CryptoHelpers.DecryptString(105060);
                        break;
                    }
                case TotolType.Ckht:
                    //出口合同
                    {
                        sql = CryptoHelpers.DecryptString(104872);
                        break;
                    }
                case TotolType.Gxht:
                    //广西合同
                    {
                        sql = CryptoHelpers.DecryptString(104984);
                        break;
                    }
                case TotolType.Ghshmd:
                    //通过化审核名单
                    {
                        sql = CryptoHelpers.DecryptString(105248);
                        break;
                    }
                case TotolType.Gouhshmd:
                    //布控化审核名单
                    {
                        sql = CryptoHelpers.DecryptString(105330);
                        break;
                    }
                case TotolType.Gwghs:
                    {
                        sql = CryptoHelpers.DecryptString(105626);
                        break;
                    }
                case TotolType.Gwgouhs:
                    {
                        sql = CryptoHelpers.DecryptString(105506);
                        break;
                    }
                case TotolType.Hdgs:
                    //货单格式
                    {
                        sql = CryptoHelpers.DecryptString(104684);
                        break;
                    }
                case TotolType.Hdgshmd:
                    //货单合同化
                    {
                        sql = CryptoHelpers.DecryptString(105420);
                        break;
                    }
                case TotolType.RiskCm:
                    //重检风险
                    {
                        if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Sea)
                            sql = string.Format(CryptoHelpers.DecryptString(103198));
                        else
                            sql = string.Format(CryptoHelpers.DecryptString(103382));
                        break;
                    }
                case TotolType.SafeCm:
                    //重检安全
                    {
                        if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Sea)
                            sql = string.Format(CryptoHelpers.DecryptString(103790));
                        else
                            sql = string.Format(CryptoHelpers.DecryptString(103976));
                        break;
                    }
                default:
                    {
                        // Unknown totalType values pass an empty SQL string to ExecuteScalar.
                        sql = string.Empty;
                        break;
                    }
            }

            object obj = dataOperate.ExecuteScalar(sql);

            // A null scalar gives 0. DBNull is not null, so it reaches ToDecimal as an empty
            // string.
            if (obj != null)
            {
                return obj.ToString().ToDecimal();
            }

            return 0;
        }

        /// <summary>
        /// 发票监控一览图
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DataTable GetFpTotolInfo()
        {
            DataTable dt = null;
            string sql;

            sql = CryptoHelpers.DecryptString(105970);

            // Returns only the first table of the DataSet that the query produces.
            dt = dataOperate.Query(sql).Tables[0];

            return dt;
        }

        /// <summary>
        /// 报关监控
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DataTable GetBgdTotolInfo()
        {
            DataTable dt = null;

            string sql = CryptoHelpers.DecryptString(107482);
            string whereSql;

            // Land gets one where clause; every other type, Sea included, gets the other. The
            // chosen clause is then combined with the base query by a fixed format.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Land)
            {
                //陆路风控
                whereSql = CryptoHelpers.DecryptString(108840);
            }
            else
            {
                whereSql = CryptoHelpers.DecryptString(109502);
            }
            dt = dataOperate.Query(string.Format(CryptoHelpers.DecryptString(110582), sql, whereSql)).Tables[0];

            return dt;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetKpHzYqDataSql()
        {
            // Returns fixed where-clause text for callers to place into their own query.
            string t_whereSql = CryptoHelpers.DecryptString(110604);
            return t_whereSql;
        }
    }
}
