/*
 * Four refresh methods check whether the shared declaration collection Collections_CkbgdAndJkbgd
 * holds a row with the given declaration number and code and the item number "10000". When it
 * does, they replace the contents of one target collection with a single new row built from the
 * arguments. RefreshCollection_Cmcode and RefreshCollection_Subcmcode write to
 * CollectionsKzm_Cmcode, and RefreshCollections_Cmcode and RefreshCollections_Subcmcode write to
 * CollectionsSub_Cmcode. The variants with only a code leave the selected code and name empty and
 * the quantity at zero for the user to fill in, while the variants taking cmcode2, cmname2 and tsl
 * copy those values in. GetHL fills ComboBoxCollections_HL with distinct month and currency-code
 * pairs from usdHl and looks up each currency's display name in currencyTypeList.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;

using MahApps.Metro.Controls.Dialogs;

using System.Data.OleDb;

using Microsoft.Win32;
using Interfaces=Entities;

using ElraDor.Helper;
using DalraRex.Model;
using TalviFen;
using ETRIMP_BusinessLogic;


namespace DalraRex.ViewModel
{
    /// <summary>
    /// 报核调整——表体（VIEWMODEL）
    /// </summary>
    public partial class AdjustmentViewModel : ObservableObject
    {
        /// <summary>
        /// 进口成品料件：数据自动匹配、手动添加
        /// </summary>
        /// <param name="sb_dh"></param>
        /// <param name="sb_date"></param>
        /// <param name="cmcode"></param>
        public void RefreshCollection_Cmcode(string bgd_no, string sb_type, string sb_dh, DateTime sb_date, DateTime lj_date, string cmcode)
        {
            //查找相应的进口成品报关单，并添加数据在grid表中
            bool flag = false;
            // The loop never breaks, so every row with this code and item number is visited, but
            // the outcome is simply whether any of them also has the requested declaration number.
            // The string comparisons are exact and case-sensitive.
            foreach (var item in this.Collections_CkbgdAndJkbgd.Where(a => a.cmcode == cmcode
                && a.spxh == "10000"))
            {
                if (item.bgd_no == bgd_no)
                {
                    flag = true;
                }
            }
            // When no row matches, the method returns without touching CollectionsKzm_Cmcode, so
            // whatever row an earlier call placed there stays visible.
            if (flag == true)
            {
                // Clearing before adding keeps exactly one row in the collection after a
                // successful call, and that row always describes the latest declaration checked.
                this.CollectionsKzm_Cmcode.Clear();//按照 单项库存明细报表 特殊处理。
                //添加数据--------------------------
                CustomsDeclarationForCheckCmcode _item = new CustomsDeclarationForCheckCmcode();
                _item.bgd_no = bgd_no;
                _item.cmcode_Invalid = cmcode;
                // The name comes from the first row with this declaration number, item number
                // "10000" and the requested code. FirstOrDefault returns null when no row matches, and
                // reading cmname then throws. The flag check above proves that such a row exists,
                // so this is only safe while that check stays first.
                _item.cmname_Invalid = Collections_CkbgdAndJkbgd.Where(a => a.bgd_no == bgd_no && a.cmcode == cmcode && a.spxh == "10000").FirstOrDefault().cmname;
                // Both dates are stored as eight-digit strings with no separators, as year, then
                // month, then day, each zero-padded.
                _item.lj_date = lj_date.ToString("yyyyMMdd");
                _item.sb_date = sb_date.ToString("yyyyMMdd");

                // Of the four refresh methods, only this one sets cmcode_Effective, giving it the
                // same code as cmcode_Invalid. The other three leave that field unset.
                _item.cmcode_Effective = cmcode;
                _item.cmcode_EffectiveSelected = "";
                _item.cmname_EffectiveSelected = "";
                // The selected code and name are empty strings rather than null, so bound fields
                // show blank text.
                _item.tsl_EffectiveSelected = 0;//默认为0，用户需输入
                


                this.CollectionsKzm_Cmcode.Add(_item);
            }
        }

        /// <summary>
        /// 出口成品料件：数据自动匹配、手动添加
        /// </summary>
        /// <param name="sb_dh"></param>
        /// <param name="sb_date"></param>
        /// <param name="cmcode"></param>
        public void RefreshCollection_Subcmcode(string bgd_no, string sb_type, string sb_dh, DateTime sb_date, DateTime lj_date, string cmcode, string cmcode2, string cmname2, decimal? tsl)
        {
            //查找相应的出口成品报关单，并添加数据在grid表中
            bool flag = false;
            //查询单证库
            foreach (var item in this.Collections_CkbgdAndJkbgd.Where(a => a.cmcode == cmcode
                && a.spxh == "10000"))
            {
                if (item.bgd_no == bgd_no)
                {
                    flag = true;
                }
            }
            if (flag == true)
            {
                // This method targets the same collection as RefreshCollection_Cmcode, so calling
                // either one replaces the row the other produced.
                this.CollectionsKzm_Cmcode.Clear();//按照 单项库存明细报表 特殊处理。
                //添加数据--------------------------
                CustomsDeclarationForCheckCmcode _item = new CustomsDeclarationForCheckCmcode();
                _item.bgd_no = bgd_no;
                _item.cmcode_Invalid = cmcode;
                _item.cmname_Invalid = Collections_CkbgdAndJkbgd.Where(a => a.bgd_no == bgd_no && a.cmcode == cmcode && a.spxh == "10000").FirstOrDefault().cmname;
                _item.lj_date = lj_date.ToString("yyyyMMdd");
                _item.sb_date = sb_date.ToString("yyyyMMdd");

                _item.cmcode_EffectiveSelected = cmcode2;
                _item.cmname_EffectiveSelected = cmname2;
                // A null tsl becomes 0, which matches the default used by the variants that take
                // no quantity.
                _item.tsl_EffectiveSelected = tsl ?? 0;//单耗量
                

                this.CollectionsKzm_Cmcode.Add(_item);
            }
        }
        /// <summary>
        /// 料件：数据自动匹配、手动添加
        /// </summary>
        /// <param name="sb_dh"></param>
        /// <param name="sb_date"></param>
        /// <param name="cmcode"></param>
        public void RefreshCollections_Cmcode(string bgd_no, string sb_type, string sb_dh, DateTime sb_date, DateTime lj_date, string cmcode)
        {
            //查找相应的进口料件报关单，并添加数据在grid表中
            bool flag = false;
            foreach (var item in this.Collections_CkbgdAndJkbgd.Where(a => a.cmcode == cmcode
                && a.spxh == "10000"))
            {
                if (item.bgd_no == bgd_no)
                {
                    flag = true;
                }
            }
            if (flag == true)
            {
                // Unlike the first two methods, this method and RefreshCollections_Subcmcode
                // replace the contents of CollectionsSub_Cmcode, so each pair of methods leaves
                // the other pair's collection untouched.
                this.CollectionsSub_Cmcode.Clear();//按照 单项库存明细报表 特殊处理。
                //添加数据--------------------------
                CustomsDeclarationForCheckCmcode _item = new CustomsDeclarationForCheckCmcode();
                _item.bgd_no = bgd_no;
                _item.cmcode_Invalid = cmcode;
                _item.cmname_Invalid = Collections_CkbgdAndJkbgd.Where(a=>a.bgd_no==bgd_no && a.cmcode == cmcode && a.spxh == "10000").FirstOrDefault().cmname;
                _item.lj_date = lj_date.ToString("yyyyMMdd");
                _item.sb_date = sb_date.ToString("yyyyMMdd");

                _item.cmcode_EffectiveSelected = "";
                _item.cmname_EffectiveSelected = "";
                _item.tsl_EffectiveSelected = 0;//默认为0，用户需输入

                this.CollectionsSub_Cmcode.Add(_item);
            }
        }

        /// <summary>
        /// 成品：数据自动匹配、手动添加
        /// </summary>
        /// <param name="sb_dh"></param>
        /// <param name="sb_date"></param>
        /// <param name="cmcode"></param>
        public void RefreshCollections_Subcmcode(string bgd_no, string sb_type, string sb_dh, DateTime sb_date, DateTime lj_date, string cmcode, string cmcode2, string cmname2, decimal? tsl)
        {
            bool flag = false;
            //查询单证库
            foreach (var item in this.Collections_CkbgdAndJkbgd.Where(a => a.cmcode == cmcode
                && a.spxh == "10000"))
            {
                if (item.bgd_no == bgd_no)
                {
                    flag = true;
                }
            }
            if (flag == true)
            {
                // A call that finds no matching declaration leaves CollectionsSub_Cmcode as it
                // was, because the clear only runs inside this branch.
                this.CollectionsSub_Cmcode.Clear();//按照 单项库存明细报表 特殊处理。
                //添加数据--------------------------
                CustomsDeclarationForCheckCmcode _item = new CustomsDeclarationForCheckCmcode();
                _item.bgd_no = bgd_no;
                _item.cmcode_Invalid = cmcode;
                _item.cmname_Invalid = Collections_CkbgdAndJkbgd.Where(a => a.bgd_no == bgd_no && a.cmcode == cmcode && a.spxh == "10000").FirstOrDefault().cmname;
                _item.lj_date = lj_date.ToString("yyyyMMdd");
                _item.sb_date = sb_date.ToString("yyyyMMdd");

                _item.cmcode_EffectiveSelected = cmcode2;
                _item.cmname_EffectiveSelected = cmname2;
                // The supplied code and name are copied unchanged, and only the quantity gets a
                // fallback value.
                _item.tsl_EffectiveSelected = tsl ?? 0;//单耗量

                this.CollectionsSub_Cmcode.Add(_item);
            }
        }

        /// <summary>
        /// 获取币制
        /// </summary>
        public void GetHL(List<HLModelEntity> usdHl_import, List<HLModelEntity> usdHl, List<HLModelEntity> yb_bzHl, List<HLModelEntity> yf_bzHl, List<HLModelEntity> bf_bzHl, List<HLModelEntity> zf_bzHl)
        {
            // Only the entries of usdHl are added to the combo list. Each pair of sb_ym and bicode
            // is checked against the items already present, so repeated calls, and duplicate pairs
            // within usdHl, add that pair at most once. For example, two entries sharing the same
            // month and currency code produce a single item.
            for (int i=0;i< usdHl.Count;i++)
            {
                //用来填充下拉列表
                if (!ComboBoxCollections_HL.Where(item => item.sb_ym == usdHl[i].sb_ym && item.bicode == usdHl[i].bicode).Any())
                {
                    // The display name bizhong is the sfbz_name of the first currency type whose
                    // sfbz_no equals the entry's bicode. Cast requires every element of
                    // currencyTypeList to be an Entities.CurrencyType.
                    this.ComboBoxCollections_HL.Add(
                        new HLModelEntity{ sb_ym = usdHl[i].sb_ym, bicode = usdHl[i].bicode, bizhong = this.currencyTypeList.Cast<Entities.CurrencyType>().ToList().Where(j => j.sfbz_no == usdHl[i].bicode).ToList()[0].sfbz_name }                        
                        );
                }
            } 
        }
    }

}
