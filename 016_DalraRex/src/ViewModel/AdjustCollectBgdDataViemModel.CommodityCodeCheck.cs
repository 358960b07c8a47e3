/*
 * Groups customs declaration body rows by commodity code and month into CollectionsCmdy_Cmcode
 * entries. Each entry holds a dictionary that maps declaration keys to spxh values. Restriction
 * entries are built into CollectionsKzm_Cmcode. The current window is then closed, and the
 * collected state is passed to a new inquiry window's AdjustTwoViewModel, which is shown modally.
 * These collections and bgdNoBuilder are shared fields of the partial class, so they must be
 * filled before queryJumpAdjustItmeData reads them.
 */
using DalraRex.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DalraRex.ViewModel
{
    public partial class AdjustCollectBgdDataViemModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 选择表体数据
        /// </summary>
        /// <param name="cmdy"></param>
        /// <param name="bgd_no"></param>
        private void checkData(IList<CkbgdAndJkbgdEntity> cmdy, ref Dictionary<string, string> bgd_no)
        {
            // Matching uses cmcode plus lj_date formatted as yyyyMM, so rows with the same code
            // from different days of one month fall into the same entry.
            for (int i = 0; i < cmdy.Count; i++)
            {
                var cmcodeData = CollectionsCmdy_Cmcode.Where(c => c.cmcode_Invalid == cmdy[i].cmcode && c.lj_date == cmdy[i].lj_date.ToString("yyyyMM"));

                // For an existing entry, the key is ckbgd_ID and bgd_no joined by a comma. It is
                // added to the first match only when that match's dictionary is non-null and lacks
                // the key, so a repeated row is skipped rather than making Dictionary.Add throw.
                if (cmcodeData.Any())
                {
                    //去除重复
                    if (cmcodeData.First().bgd_no == null || cmcodeData.First().bgd_no.ContainsKey(cmdy[i].ckbgd_ID + "," + cmdy[i].bgd_no))
                    {
                        continue;
                    }

                    cmcodeData.First().bgd_no.Add(cmdy[i].ckbgd_ID + "," + cmdy[i].bgd_no, cmdy[i].spxh);
                    continue;
                }

                // With no match, a new dictionary is created and assigned through the ref
                // parameter. After the loop, the caller's variable refers to the dictionary of the
                // last entry created.
                bgd_no = new Dictionary<string, string>();

                bgd_no.Add(cmdy[i].ckbgd_ID + "," + cmdy.ToArray()[i].bgd_no, cmdy[i].spxh);

                // The effective selection fields start empty and zero, to be chosen later in the
                // inquiry view.
                CollectionsCmdy_Cmcode.Add(new CustomsDeclarationForCheckCmcode
                {
                    bgd_no = bgd_no,
                    cmcode_Invalid = cmdy[i].cmcode,
                    cmname_Invalid = cmdy[i].cmname,
                    lj_date = cmdy[i].lj_date.ToString("yyyyMM"),
                    sb_date = string.IsNullOrEmpty(cmdy[i].sb_date.ToString("yyyyMM")) ? cmdy[i].lj_date.ToString("yyyyMM") : cmdy[i].sb_date.ToString("yyyyMM"),
                    cmcode_EffectiveSelected = "",
                    cmname_EffectiveSelected = "",
                    tsl_EffectiveSelected = 0
                });
            }
        }

        /// <summary>
        /// 归并类别限制是否已存在
        /// </summary>
        /// <param name="item"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        private bool isSameKzmCmcode(CustomsDeclarationForCheckCmcode item, CkbgdAndJkbgdEntity dt)
        {
            // Uses the same code-and-month key as checkData, so both collections group rows alike.
            return item.cmcode_Invalid == dt.cmcode && item.lj_date == dt.lj_date.ToString("yyyyMM");
        }

        /// <summary>
        /// 添加归并类别限制
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="cmcode"></param>
        /// <param name="bgd_no"></param>
        private void addKzmCmcode(CkbgdAndJkbgdEntity dt, Dictionary<string, string[]> cmcode, Dictionary<string, string> bgd_no)
        {
            // The passed dictionaries are stored by reference, and sb_date is formatted directly
            // with no fallback to lj_date.
            CollectionsKzm_Cmcode.Add(new CustomsDeclarationForCheckCmcode
            {
                bgd_no = bgd_no,
                cmcode_Invalid = dt.cmcode,
                cmname_Invalid = dt.cmname,
                lj_date = dt.lj_date.ToString("yyyyMM"),
                sb_date = dt.sb_date.ToString("yyyyMM"),
                cmcode_Effective = cmcode,
                cmcode_EffectiveSelected = "",
                cmname_EffectiveSelected = "",
                tsl_EffectiveSelected = 0
            });
        }

        /// <summary>
        /// 实例化管理视图查询数据
        /// </summary>
        /// <param name="window"></param>
        private void queryJumpAdjustItmeData(Window window)
        {
            // The adjustment window is closed before the inquiry window is created.
            window.Close();

            //打开界面
            WPF_StatisticalInquiry inquiryWindow = new WPF_StatisticalInquiry();
            // The owner is the first application window reporting IsActive, or null if none is
            // active.
            inquiryWindow.Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(i => i.IsActive);
            ((AdjustTwoViewModel)inquiryWindow.DataContext).bgdStr = bgdNoBuilder.Remove(bgdNoBuilder.Length - 1, 1).ToString();
            ((AdjustTwoViewModel)inquiryWindow.DataContext).DataCollectionOne = DataCollection;
            ((AdjustTwoViewModel)inquiryWindow.DataContext).ExportBgd_noList = exportBgdNoList;
            ((AdjustTwoViewModel)inquiryWindow.DataContext).ImportBgd_noList = importBgdNoList;
            ((AdjustTwoViewModel)inquiryWindow.DataContext).CollectionsCmdy_Cmcode = CollectionsCmdy_Cmcode;
            ((AdjustTwoViewModel)inquiryWindow.DataContext).CollectionsSub_Cmcode = CollectionsSub_Cmcode;
            ((AdjustTwoViewModel)inquiryWindow.DataContext).CollectionsKzm_Cmcode = CollectionsKzm_Cmcode;
            ((AdjustTwoViewModel)inquiryWindow.DataContext).collections_Cmcode = Collections_Cmcode;
            ((AdjustTwoViewModel)inquiryWindow.DataContext).ComboBoxCollections_HL = ComboBoxCollections_HL;
            ((AdjustTwoViewModel)inquiryWindow.DataContext).DateTime = checkDate;
            ((AdjustTwoViewModel)inquiryWindow.DataContext).ckeck = ckeck;

            ((AdjustTwoViewModel)inquiryWindow.DataContext).SelectData();

            // SelectData runs only after every property is assigned, so it queries with the
            // handed-over state. ShowDialog then blocks until the inquiry window closes.
            inquiryWindow.ShowDialog();
        }
    }
}
