/*
 * Loads trade records from up to four web sources and merges their year-month and currency pairs
 * into ComboBoxCollections_HL, which is then saved as JSON. InitDownload and InitDownload_import
 * build HgCpcodeDic from a table's HS8 and name columns, and open a modal selection window bound
 * to this view model when more than one code is present. InitDownLoadModels reads each source only
 * when its own IOCommon flag is set and turns the rows into TradeDataItem records. The count in
 * HgCpcodeDic, set by the initializers, decides whether some pairs are merged early. The
 * collection is then sorted and written to the file at cpPath.
 */
using DalraRex.Helper;
using ETRIMP_Common;
using ElraDor.Helper;
using DalraRex.Model;
using TalviFen;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Media3D;

namespace DalraRex.ViewModel
{
    public partial class CustomsDownloadViewModel : ObservableObject
    {
        #region 初始化
        /// <summary>
        /// 初始化网站下载量
        /// </summary>
        public void InitDownload()
        {
            // The dictionary is filled locally and assigned to the property only after the loop,
            // so the property changes in a single step.
            System.Data.DataTable HGCodeData = new System.Data.DataTable();
            Dictionary<string, string> HgCpcodeDic = new Dictionary<string, string>();
            try
            {
                foreach (DataRow row in HGCodeData.Rows)
                {
                    // A repeated HS8 keeps the name from its first row; the ContainsKey check
                    // stops Add from throwing on a duplicate key.
                    if (!HgCpcodeDic.ContainsKey(row["HS8"].ToString()))
                    {
                        HgCpcodeDic.Add(row["HS8"].ToString(), row["name"].ToString());
                    }
                }
                this.HgCpcodeDic = HgCpcodeDic;

                // With zero or one code there is nothing to choose, so no window opens.
                if (this.HgCpcodeDic.Count > 1)
                {
                    WPF_HGCodeSelection winAdd = new WPF_HGCodeSelection();
                    // FirstOrDefault leaves Owner null when no window is active. ShowDialog blocks
                    // until the user closes the window.
                    winAdd.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(i => i.IsActive);
                    // Binding the window to this view model lets it read and change HgCpcodeDic
                    // directly.
                    winAdd.DataContext = this;
                    winAdd.ShowDialog();
                }

            }
            catch (Exception ex)
            {
                // Any exception, including one raised inside the dialog, is logged and swallowed.
                // HgCpcodeDic may already have been replaced by then.
                ex.WriteExceptionLog("CustomsDownloadViewModel——InitDownload");
            }
        }

        /// <summary>
        /// Follows the same steps as InitDownload and logs under the same tag, so the log cannot
        /// tell which of the two failed.
        /// </summary>
        public void InitDownload_import()
        {

            System.Data.DataTable HGCodeData = new System.Data.DataTable();
            Dictionary<string, string> HgCpcodeDic = new Dictionary<string, string>();
            try
            {
                foreach (DataRow row in HGCodeData.Rows)
                {
                    if (!HgCpcodeDic.ContainsKey(row["HS8"].ToString()))
                    {
                        HgCpcodeDic.Add(row["HS8"].ToString(), row["name"].ToString());
                    }
                }
                this.HgCpcodeDic = HgCpcodeDic;

                if (this.HgCpcodeDic.Count > 1)
                {
                    WPF_HGCodeSelection winAdd = new WPF_HGCodeSelection();
                    winAdd.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(i => i.IsActive);
                    winAdd.DataContext = this;
                    winAdd.ShowDialog();
                }

            }
            catch (Exception ex)
            {
                ex.WriteExceptionLog("CustomsDownloadViewModel——InitDownload");
            }
        }
        #endregion


        #region <<iisdfdfdf>
        /// <summary>
        /// Computed once when the instance is created. InitDownLoadModels overwrites this file on
        /// every run.
        /// </summary>
        string cpPath = IOCommon.AppDataHomeLocalPath + "CpfromWithWeb.txt";
        /// <summary>
        /// 网页下载后解析赋值
        /// </summary>
        public void InitDownLoadModels()
        {
            // The timer covers every enabled download and the file write. The total is logged at
            // the end.
            Stopwatch st = new Stopwatch();
            st.Start();
            List<HLModelEntity> item_hl = new List<HLModelEntity>();
            // usdHl gathers rows from every source, while usdHl_import holds only China rows whose
            // type is not "imports".
            List<TradeDataItem<string, string>> usdHl = new List<TradeDataItem<string, string>>();
            List<TradeDataItem<string, string>> usdHl_import = new List<TradeDataItem<string, string>>();
            List<TradeDataItem<string, string>> yb_bzHl = new List<TradeDataItem<string, string>>();
            DataTable HGCodeData = new DataTable();

            //中国进出口数据
            if (IOCommon.CTS_Trade_PerCountry == true)
            {
                // Each source logs its start to a daily file named from DownlaodParam plus today's
                // date.
                CommonFunctions.AppendTxt("【下载页】获取中国进出口网站数据开始 " + DateTime.Now.ToString("HH.mm") + Environment.NewLine, CommonFunctions.Task_Err.DownlaodParam + IOCommon.ToDayDate + ".txt");

                // HGCodeData is reused, so each source's table replaces the previous one.
                HGCodeData = WebSiteCrawler.GetMCountrylistAndImport();
                foreach (DataRow row in HGCodeData.Rows)
                {
                    TradeDataItem<string, string> hlc = new TradeDataItem<string, string>();
                    hlc.hscode = row["HS8"].ToString();
                    hlc.quantity = row["quantity"].ToString();
                    // Cost is stored as amount and unit separated by a space.
                    hlc.cost = row["money"].ToString() + " " + row["moneyUnit"].ToString();
                    hlc.DocMonth = row["StaticsDate"].ToString();
                    hlc.bicode = row["biname"].ToString();
                    hlc.bicode = row["biname"].ToString();
                    hlc.sb_ym = row["yearMonth"].ToString();
                    // Only a type of exactly "imports" goes to usdHl. Any other value, including
                    // an empty one, goes to usdHl_import.
                    if (row["type"].ToString() == "imports")
                    {
                        usdHl.Add(hlc);
                    }
                    else
                    {
                        usdHl_import.Add(hlc);
                    }
                }

                // Merging usdHl here depends on the HgCpcodeDic count, but the import list below
                // is merged every time.
                if (this.HgCpcodeDic.Count > 1)
                {
                    for (int i = 0; i < usdHl.Count; i++)
                    {
                        if (ComboBoxCollections_HL.Count(
                            item => item.sb_ym == usdHl[i].sb_ym && item.bicode == usdHl[i].bicode) == 0)
                        {
                            // biname is taken from the first CurrencyTypeList entry with the same
                            // bicode. If there is none, ToList()[0] throws, and since this method
                            // has no catch, the exception reaches the caller.
                            ComboBoxCollections_HL.Add(new HLModelEntity()
                            {
                                sb_ym = usdHl[i].sb_ym,
                                bicode = usdHl[i].bicode,
                                biname = this.CurrencyTypeList.Where(item => item.bicode == usdHl[i].bicode).ToList()[0].biname
                            });
                        }
                    }
                }


                #region

                for (int i = 0; i < usdHl_import.Count; i++)
                {

                    if (ComboBoxCollections_HL.Count(item => item.sb_ym == usdHl_import[i].sb_ym && item.bicode == usdHl_import[i].bicode) == 0)
                    {
                        ComboBoxCollections_HL.Add(new HLModelEntity()
                        {
                            sb_ym = usdHl_import[i].sb_ym,
                            bicode = usdHl_import[i].bicode,
                            biname = this.CurrencyTypeList.Where(item => item.bicode == usdHl_import[i].bicode).ToList()[0].biname
                        });
                    }
                }


                #endregion

            }

            #region usda
            //美国ITC ,用其他的参数应该都可以，其他只要保证有 HS8即可
            if (IOCommon.CTS_Trade_USAHSCode == true)
            {
                CommonFunctions.AppendTxt("【下载页】获取USA网站数据开始 " + DateTime.Now.ToString("HH.mm") + Environment.NewLine, CommonFunctions.Task_Err.DownlaodParam + IOCommon.ToDayDate + ".txt");
                // The USA table supplies HTS8 and the UKG columns in place of the China columns.
                HGCodeData = USAMultiSearch.GetDatatable();
                foreach (DataRow row in HGCodeData.Rows)
                {
                    TradeDataItem<string, string> hlc = new TradeDataItem<string, string>();
                    hlc.hscode = row["HTS8"].ToString();
                    // quantity is "UKG_MO UKGUNIT_MO", so it is the single space " " when both are
                    // empty, which the whitespace test below rejects.
                    hlc.quantity = row["UKG_MO"].ToString() + " " + row["UKGUNIT_MO"].ToString();
                    hlc.cost = row["UKGUNIT_VAL_MO"].ToString() + " " + row["UKG_VAL_MO"].ToString();
                    hlc.DocMonth = row["Month"].ToString() + "/" + row["Year"].ToString();
                    hlc.bicode = row["biname"].ToString();
                    hlc.kg = row["UKGUNIT_MO"].ToString();
                    hlc.weight = row["UKG_MO"].ToString();
                    // Year and Month are joined with no separator, so a month given as "3" yields
                    // the year followed by "3", not "03".
                    hlc.sb_ym = row["Year"].ToString() + row["Month"].ToString();
                    double TryStringToDouble;
                    // Only quantities longer than 7 characters get a showQuantity here. Shorter
                    // ones leave it unset.
                    if (!string.IsNullOrWhiteSpace(hlc.quantity) && hlc.quantity.Length > 7)
                    {
                        //控制一下非数值型的情况. 同时显示的位数也要控制
                        if (double.TryParse(hlc.quantity.Substring(0, hlc.quantity.Length - 7), out TryStringToDouble))
                        {
                            // The display text is the parsed leading number, followed by the
                            // last 7 characters. For "123456789 kg" (12 characters), "12345"
                            // parses, so showQuantity becomes "12345" + "6789 kg" = "123456789 kg".
                            double sdfsd = TryStringToDouble;
                            hlc.showQuantity = sdfsd.ToString() + hlc.quantity.Substring(hlc.quantity.Length - 7, 7);
                        }
                        else
                        {
                            // If the leading part is not numeric, the raw quantity text is shown
                            // as it is.
                            hlc.showQuantity = hlc.quantity;
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(hlc.cost) && hlc.cost.Length > 7)
                    {
                        if (double.TryParse(hlc.quantity.Substring(0, hlc.quantity.Length - 7), out TryStringToDouble))
                        {
                            double sdfsd = TryStringToDouble;
                            hlc.showQuantity = sdfsd.ToString() + hlc.quantity.Substring(hlc.quantity.Length - 7, 7);
                        }
                        else
                        {
                            hlc.showQuantity = hlc.quantity;
                        }
                    }
                    // USA rows share usdHl with the China rows, so they also go through the final
                    // merge below.
                    usdHl.Add(hlc);
                }
                if (this.HgCpcodeDic.Count > 1)
                {
                    for (int i = 0; i < usdHl.Count; i++)
                    {
                        item_hl.AddRange(
                            ComboBoxCollections_HL
                            .Where(item2 => (item2.sb_ym == usdHl[i].sb_ym && item2.bicode == usdHl[i].bicode))
                            );
                        if (item_hl.Count == 0)
                        {
                            ComboBoxCollections_HL.Add(
                                new HLModelEntity()
                                {
                                    sb_ym = usdHl[i].sb_ym,
                                    bicode = usdHl[i].bicode,
                                    biname = this.CurrencyTypeList.Where(item => item.bicode == usdHl[i].bicode).ToList()[0].biname,
                                }
                                );
                        }
                    }
                }
            }
            #endregion

            //比价网进出口数据         
            if (IOCommon.CTS_Trade_BiJia == true)
            {

                CommonFunctions.AppendTxt("【下载页】获取比价网站数据开始 " + DateTime.Now.ToString("HH.mm") + Environment.NewLine, CommonFunctions.Task_Err.DownlaodParam + IOCommon.ToDayDate + ".txt");
                // BiJia rows carry only the code, name, currency and month, with no quantity or
                // cost.
                HGCodeData = HtmlWebCrawler.BiJia();
                foreach (DataRow row in HGCodeData.Rows)
                {
                    TradeDataItem<string, string> hlc = new TradeDataItem<string, string>();
                    hlc.hscode = row["HS8"].ToString();
                    hlc.bjname = row["name"].ToString();
                    hlc.name = row["name"].ToString();
                    hlc.bicode = row["BICode"].ToString();
                    // Convert.ToDateTime throws on DBNull or unparsable text. Month.ToString() has
                    // no leading zero, so these keys have the same year-then-unpadded-month shape
                    // as the USA keys.
                    hlc.sb_ym = Convert.ToDateTime(row["CreateDate"]).Year.ToString() + Convert.ToDateTime(row["CreateDate"]).Month.ToString();
                    usdHl.Add(hlc);
                }
            }
            if (IOCommon.CTS_Trade_YBB == true)
            {
                CommonFunctions.AppendTxt("【下载页】获取盈八杯网站数据开始 " + DateTime.Now.ToString("HH.mm") + Environment.NewLine, CommonFunctions.Task_Err.DownlaodParam + IOCommon.ToDayDate + ".txt");
                // YBB rows are mapped exactly like BiJia rows.
                HGCodeData = HtmlWebCrawler.YBB();
                foreach (DataRow row in HGCodeData.Rows)
                {
                    TradeDataItem<string, string> hlc = new TradeDataItem<string, string>();
                    hlc.hscode = row["HS8"].ToString();
                    hlc.bjname = row["name"].ToString();
                    hlc.name = row["name"].ToString();
                    hlc.bicode = row["BICode"].ToString();
                    hlc.sb_ym = Convert.ToDateTime(row["CreateDate"]).Year.ToString() + Convert.ToDateTime(row["CreateDate"]).Month.ToString();
                    usdHl.Add(hlc);

                }
            }

            //网站HS数据与本地比较

            if (usdHl.Count == 0 && usdHl_import.Count == 0)
            {

            }
            else
            {
                // This merge checks every entry of both lists against the collection as it grows,
                // so each year-month and currency pair is added once, whatever the earlier
                // sections added. BiJia and YBB entries reach the collection only here.
                foreach (var usd in usdHl)
                {
                    item_hl =
                         ComboBoxCollections_HL
                         .Where(item =>
                            item.sb_ym == (usd.sb_ym) &&
                            item.bicode == usd.bicode)
                         .ToList();

                    // No existing entry has this pair, so a new one is added with the currency
                    // name looked up as above.
                    if (item_hl.Count == 0)
                    {

                        ComboBoxCollections_HL.Add(
                            new HLModelEntity()
                            {
                                sb_ym = usd.sb_ym,
                                bicode = usd.bicode,
                                biname = this.CurrencyTypeList.Where(item => item.bicode == usd.bicode).ToList()[0].biname
                            }
                            );
                    }
                }
                // Import rows are merged the same way, which also covers the China import list
                // when none of the earlier conditions applied.
                foreach (var usd_im in usdHl_import)
                {
                    item_hl =
                         ComboBoxCollections_HL
                         .Where(item =>
                            item.sb_ym == (usd_im.sb_ym) &&
                            item.bicode == usd_im.bicode)
                         .ToList();
                    if (item_hl.Count == 0)
                    {

                        ComboBoxCollections_HL.Add(
                            new HLModelEntity()
                            {
                                sb_ym = usd_im.sb_ym,
                                bicode = usd_im.bicode,
                                biname = this.CurrencyTypeList.Where(item => item.bicode == usd_im.bicode).ToList()[0].biname
                            }
                            );
                    }
                }
            }

            #region 存储新的CP

            FileStream fs;
            // FileMode.Truncate empties an existing file and throws FileNotFoundException if it is
            // missing. This runs even when nothing was downloaded, so the file is rewritten with
            // the current collection.
            fs = new FileStream(cpPath, FileMode.Truncate);//每一次应用只保存一月份的数据
            StreamWriter sw = new StreamWriter(fs, Encoding.Default);
            // Sorting by biname before serializing makes the file list entries in currency-name
            // order.
            ComboBoxCollections_HL = TypeConvert.List2ObserverColl(TypeConvert.ObserverColl2List(ComboBoxCollections_HL).OrderBy(j => j.biname).ToList());
            // The whole collection is written as one JSON line.
            sw.WriteLine(JsonConvert.SerializeObject(ComboBoxCollections_HL));


            // Closing the writer first flushes its buffered text into the stream before the stream
            // itself is closed.
            sw.Close(); sw.Dispose();
            fs.Close(); fs.Dispose();

            #endregion
            st.Stop();
            // The elapsed milliseconds cover all enabled sources together, not only the China
            // data.
            CommonFunctions.AppendTxt("【下载页】中国进出口数据获取成功 总用时[" + st.ElapsedMilliseconds + "毫秒]" + Environment.NewLine, CommonFunctions.Task_Err.DownlaodParam + IOCommon.ToDayDate + ".txt");
        }
        #endregion
    }


}
