/*
 * Deletes the entries selected in SelectedDC and then removes or resets records tied to them,
 * choosing the work by comparing MenuTag with looked-up texts. Every branch reads the keys of
 * SelectedDC, escapes each one with EscapeSql and joins them into one string that is pasted into
 * SQL text or passed to _bizLogic. The main deletion is done by base.DeleteData or, on one menu,
 * by ResetSbsjDeclaretList alone. Follow-up statements are collected in a list and run together
 * through UserDefineExecute, and the returned Flag sums the results of these calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System;
using static ETRIMP_Common.CommonEnum;
using System.Windows;
using MahApps.Metro.Controls;
using Entities;
using System.Text;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class CustomerViewModel : RCBaseViewModel
    {
        /// <summary>
        /// Hidden-string lookup by number, through the provider that returns string.Empty.
        /// </summary>
        private static string LookupText(int id)
        {
            return StringResources.HiddenStrings.Get(id);
        }

        protected override int DeleteData()
        {
            int Flag = 0;
            if (MenuTag == LookupText(86536))
            {
                // Only the first entry's DWMC is read, so this path expects at least one selected
                // entry whose Value is a ghs.
                var md = SelectedDC.FirstOrDefault();
                Entities.WM.RiskControlEntities.ghs zw = md.Value as Entities.WM.RiskControlEntities.ghs;

                StringBuilder sb = new StringBuilder();
                sb.Append(LookupText(234958) + EscapeSql(zw.DWMC) + LookupText(40536));
                foreach (var itemM in SelectedDC)
                {
                    sb.Append(LookupText(18356) + EscapeSql(itemM.Key) + LookupText(34632));
                }
                // Drops the final character left by the last key's trailing text before the
                // closing text is appended.
                sb.Remove(sb.Length - 1, 1);
                sb.Append(LookupText(21020));

                Flag = _bizLogic.ResetSbsjDeclaretList(sb.ToString());
            }
            else if (RiskControlViewModel.Instence.isWZF && (MenuTag == LookupText(233934) || MenuTag == LookupText(43126)))//未声报
            {
                // Cast throws if any selected value is not a ghs, so this branch expects every
                // value to be one.
                List<Entities.WM.RiskControlEntities.ghs> ghsList = SelectedDC.Values.Cast<Entities.WM.RiskControlEntities.ghs>().ToList();
                var apfz = _bizLogic.NoticeWebQyChange(ghsList, GhsOperateFlag.Delete);

                // Without a Msg key in the reply nothing is deleted and 0 is returned, since Flag
                // still holds its initial value.
                if (!apfz.ContainsKey("Msg"))
                {
                    return Flag;
                }

                if (MenuTag == LookupText(233934))
                {
                    List<string> sqls33 = new List<string>(); //存放要执行的操作SQL
                    StringBuilder sb33 = new StringBuilder();
                    foreach (var itemM in SelectedDC)
                    {
                        sb33.Append(LookupText(70764) + EscapeSql(itemM.Key) + LookupText(18356));
                    }
                    // Each key adds leading and trailing text, and removing index 0 drops the
                    // first character of the leading text; with no selection the builder is empty
                    // and Remove throws.
                    sb33.Remove(0, 1);

                    var md = SelectedDC.FirstOrDefault();
                    Entities.WM.RiskControlEntities.ghs zw = md.Value as Entities.WM.RiskControlEntities.ghs;

                    sqls33.Add(LookupText(235024) + EscapeSql(zw.DWMC) + LookupText(40536) + sb33.ToString() + LookupText(17720));
                    _bizLogic.UserDefineExecute(sqls33);
                }
                else
                {
                    // On the other tag of this branch the base class deletes the rows and Flag
                    // takes its result, while the first tag leaves Flag at 0.
                    Flag = base.DeleteData();
                }

                List<string> sqls = new List<string>(); //存放要执行的操作SQL
                StringBuilder sbW = new StringBuilder();
                foreach (var itemM in SelectedDC)
                {
                    sbW.Append(LookupText(70764) + EscapeSql(itemM.Key) + LookupText(18356));
                }
                sbW.Remove(0, 1);

                sqls.Add(_bizLogic.GetDeleteSql(LookupText(133042), LookupText(51820), sbW.ToString()));
                sqls.Add(_bizLogic.GetDeleteSql(LookupText(124414), LookupText(72544), sbW.ToString()));
                // isWZF was already required to enter this branch, so both extra statements are
                // added here.
                if (RiskControlViewModel.Instence.isWZF)//未声报
                {
                    sqls.Add(LookupText(235088) + sbW.ToString() + LookupText(17720));
                    sqls.Add(LookupText(235182) + sbW.ToString() + LookupText(17720));
                }
                _bizLogic.UserDefineExecute(sqls);

                if (sbW.Length > 0)
                {
                    // Adds the reset result to whatever base.DeleteData returned, or to 0 on the
                    // first tag.
                    Flag += _bizLogic.ResetGhsDeclaretList(sbW.ToString());
                }
            }
            else
            {
                // The base deletion runs before any related-record cleanup below; the two tags of
                // the previous branch only reach here when isWZF is false.
                Flag = base.DeleteData();

                if (MenuTag == LookupText(42854) || MenuTag == LookupText(43126) || MenuTag == LookupText(42900) || MenuTag == LookupText(233934))
                {
                    List<string> sqls = new List<string>(); //存放要执行的操作SQL
                    StringBuilder sb = new StringBuilder();
                    foreach (var itemM in SelectedDC)
                    {
                        sb.Append(LookupText(70764) + EscapeSql(itemM.Key) + LookupText(18356));
                    }
                    sb.Remove(0, 1);

                    sqls.Add(_bizLogic.GetDeleteSql(LookupText(133042), LookupText(51820), sb.ToString()));
                    sqls.Add(_bizLogic.GetDeleteSql(LookupText(124414), LookupText(72544), sb.ToString()));
                    if (RiskControlViewModel.Instence.isWZF)//未声报
                    {
                        sqls.Add(LookupText(235088) + sb.ToString() + LookupText(17720));
                        sqls.Add(LookupText(235182) + sb.ToString() + LookupText(17720));
                    }
                    _bizLogic.UserDefineExecute(sqls);
                }
                else if (MenuTag == LookupText(86396) || MenuTag == LookupText(42940))
                {
                    List<string> sqls = new List<string>(); //存放要执行的操作SQL
                    StringBuilder sb = new StringBuilder();
                    foreach (var itemM in SelectedDC)
                    {
                        sb.Append(LookupText(70764) + EscapeSql(itemM.Key) + LookupText(18356));
                    }
                    sb.Remove(0, 1);

                    // Same as the first group except that the first table text differs and no
                    // extra statements are added.
                    sqls.Add(_bizLogic.GetDeleteSql(LookupText(117624), LookupText(51820), sb.ToString()));
                    sqls.Add(_bizLogic.GetDeleteSql(LookupText(124414), LookupText(72544), sb.ToString()));
                    _bizLogic.UserDefineExecute(sqls);
                }
                else if (MenuTag == LookupText(79464))
                {
                    List<string> sqls = new List<string>(); //存放要执行的操作SQL
                    StringBuilder sb = new StringBuilder();
                    foreach (var itemM in SelectedDC)
                    {
                        sb.Append(LookupText(70764) + EscapeSql(itemM.Key) + LookupText(18356));
                    }
                    sb.Remove(0, 1);

                    // Only the second of the usual two delete statements runs for this tag.
                    sqls.Add(_bizLogic.GetDeleteSql(LookupText(124414), LookupText(72544), sb.ToString()));
                    _bizLogic.UserDefineExecute(sqls);
                }

                // This tag set differs from the first group: it includes LookupText(86396) and
                // leaves out LookupText(42900), so those two menus differ in whether
                // ResetGhsDeclaretList runs.
                if (MenuTag == LookupText(42854) || MenuTag == LookupText(43126) || MenuTag == LookupText(86396) || MenuTag == LookupText(233934))
                {
                    StringBuilder sbwidrq = new StringBuilder();
                    foreach (var TempDcOld in SelectedDC)
                    {
                        sbwidrq.Append(LookupText(70764) + EscapeSql(TempDcOld.Key) + LookupText(18356));
                    }
                    // The Length check skips the reset when nothing is selected, so Remove is
                    // never called on an empty builder.
                    if (sbwidrq.Length > 0)
                    {
                        Flag += _bizLogic.ResetGhsDeclaretList(sbwidrq.Remove(0, 1).ToString());
                    }
                }
            }
            return Flag;
        }

        private static string EscapeSql(string value)
        {
            // Doubles each single quote so a value can sit inside a quoted SQL literal, e.g. a'b
            // becomes a''b; null stays null, which string concatenation then treats as empty.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
