/*
 * Parses comma-separated commodity-code records into DataCheckTdcodeModel entries and, for one
 * chosen code, either adds a display copy to the owner's tdcodeModels or copies matching
 * check-result items into one of the owner's two description dictionaries. TdcodeCheckContext
 * holds the parsed Models, the CheckResultHolder Guards and the owning DataCheckVM. ApplySelection
 * creates a fresh TdcodeCopyContext each call, and its predicates compare items against that
 * call's code. Small helper classes hold a warning shown in a message box, export lines built from
 * two declaration fields, and key/value rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MahApps.Metro.Controls;
using App.Quartets;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using Entities.CustomsDeclaration;
using TelriRix.Model;
using ElraDor.Model;


namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        #region --税率变更情况查询--
        private sealed class TdcodeCheckContext
        {
            public CheckResultHolder Guards;
            public List<DataCheckTdcodeModel> Models;
            public DataCheckVM Owner;

            /// <summary>
            /// 解析单条商品编码记录
            /// </summary>
            public void ParseTdcodeLines(string line)
            {
                // Only the whole line is trimmed, so spaces around individual fields stay in the
                // stored values.
                string[] o = line.Trim().Split(',');
                // Lines with fewer than four fields are skipped, and fields after the fourth are
                // ignored.
                if (o.Length > 3)
                {
                    // For "8501,Motor,y,N", tdcode is "8501", isSetting is true because the flag
                    // is upper-cased before comparing, and IsTaxRebate is false; any flag other
                    // than Y or y gives false.
                    Models.Add(new DataCheckTdcodeModel { tdcode = o[0].ToString(), tdname = o[1].ToString(), isSetting = (o[2].ToUpper() == "Y" ? true : false), IsTaxRebate = (o[3].ToUpper() == "Y" ? true : false) });
                }
            }

            /// <summary>
            /// 根据选中的商品编码更新列表
            /// </summary>
            public void ApplySelection(string tdcode)
            {
                TdcodeCopyContext copy = new TdcodeCopyContext();
                copy.Parent = this;
                copy.Holder = Guards;
                copy.Tdcode = tdcode;
                // Only the first parsed model with this code is used, so a duplicate code in the
                // input never reaches the later steps.
                copy.Selected = Models.Where(copy.MatchesSelectedCode).FirstOrDefault();
                if (copy.Selected == null)
                {
                    return;
                }
                // Models without the setting flag get a copy added to the display list, and the
                // dictionary steps after this are skipped.
                if (!copy.Selected.isSetting)
                {
                    // The add to tdcodeModels runs through the owner's newDispatcher rather than
                    // on the calling thread.
                    Owner.newDispatcher.Invoke(new Action(copy.AddSelectedCopy), new object[0]);
                    return;
                }
                // Tax-rebate codes fill countryDescriptions, and all other set codes fill
                // unitDescriptions, from the Guards items with the same code.
                if (copy.Selected.IsTaxRebate)
                {
                    Guards.Items.Where(copy.MatchesForLookup).ToList().ForEach(AddBgdNoToLookup);
                    return;
                }
                Guards.Items.Where(copy.MatchesForMapping).ToList().ForEach(AddBgdNoMapping);
            }

            private void AddBgdNoMapping(Quartet<string, string, string, string> item)
            {
                // The first item seen for a key wins, and later items with the same First are
                // skipped.
                if (!Owner.unitDescriptions.ContainsKey(item.First))
                {
                    Owner.unitDescriptions.Add(item.First, item.Second);
                }
            }

            private void AddBgdNoToLookup(Quartet<string, string, string, string> item)
            {
                if (!Owner.countryDescriptions.ContainsKey(item.First))
                {
                    Owner.countryDescriptions.Add(item.First, item.Second);
                }
            }

            private sealed class TdcodeCopyContext
            {
                public TdcodeCheckContext Parent;
                public CheckResultHolder Holder;
                public DataCheckTdcodeModel Selected;
                public string Tdcode;

                public bool MatchesSelectedCode(DataCheckTdcodeModel model)
                {
                    return model.tdcode == Tdcode;
                }

                public bool MatchesForMapping(Quartet<string, string, string, string> item)
                {
                    return item.tdcode == Tdcode;
                }

                public bool MatchesForLookup(Quartet<string, string, string, string> item)
                {
                    return item.tdcode == Tdcode;
                }

                /// <summary>
                /// 将选中的商品编码复制到展示列表
                /// </summary>
                public void AddSelectedCopy()
                {
                    ObservableCollection<DataCheckTdcodeModel> target = Parent.Owner.tdcodeModels;
                    // The copy always has both flags set to true, whatever the parsed model held.
                    DataCheckTdcodeModel model = new DataCheckTdcodeModel { tdcode = Selected.tdcode, tdname = Selected.tdname, isSetting = true, IsTaxRebate = true };
                    // The First value of each Guards item carrying this code goes into the copy's
                    // ckbgdIdList.
                    model.ckbgdIdList = Holder.Items.Where(MatchesForCopy).Select(q => q.First).ToList();
                    target.Add(model);
                }

                public bool MatchesForCopy(Quartet<string, string, string, string> item)
                {
                    return item.tdcode == Tdcode;
                }
            }
        }
        #endregion

        #region --报文查重--
        private sealed class CaPasswordCheck
        {
            public string Message;

            public void ShowMessage()
            {
                ETRIMP_MessageBoxWPF.Show(null, Message,
                    ETRIMP_MessageBoxCaption.Warning,
                    ETRIMP_MessageBoxIcon.Warning,
                    ETRIMP_MessageBoxButtons.OK);
            }
        }

        private sealed class CheckBatchState
        {
            public CaPasswordCheck ErrorBox;
            public List<string> Lines;

            public void AddExportLine(CustomsDeclarationForExport e)
            {
                // A declaration with bgd_no "A01" and spxh "3" gives the line "A01;3".
                Lines.Add(e.bgd_no + ";" + e.spxh);
            }
        }

        private sealed class DataCheckRow
        {
            public string Key;
            public string Value;
        }
        #endregion
    }
}
