/*
 * Backs the add/update form for a purchase detail declaration record. The constructor sets the
 * table and key, and fills in defaults when no row exists yet for the key. PropertyChange reacts
 * to edits. A cmcode change starts a background lookup that rewrites matching fields, re-checks
 * them and rebuilds the disabled-property list. An amt or se change recalculates totals through
 * CalculateDjsj. That method is a switch whose cases jump with goto into the ldlp_no case, so most
 * edit paths finish by setting ywlxcode from the byte length of cmname.
 */
using DetailEntities.WM;
using ElraDor.WPFWindow;
using ElraDor.Helper;
using System;
using System.Text;
using ETRIMP_Common;
using System.Data;
using TorvoNix;
using System.Collections.ObjectModel;
using System.Reflection;
using Entities;
using System.Windows;
using System.Threading.Tasks;
using ETRIMP_DetailCollectingApp.Model;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class AddUpdPurchaseDetailViewModel : AddUpdBaseVM
    {
        public AddUpdPurchaseDetailViewModel()
            : base()
        {
            // The entity name and table name are the same string, and KeyValue is the ID of the
            // key object the base class gives for this entity type.
            this.EntityName = this.TableName = "PurchaseDetailDeclarationEntity";
            this.KeyValue = base.GetKeyObject<PurchaseDetailDeclarationEntity>().ID;
            this.KeyFiled = "ID";

            #region 校验内部操作的值是否符合条件
            // No row for the key means the record is new, so defaults are filled in.
            if (new DataBizLogic().SelectCmdySameDgd(this.TableName, this.KeyFiled, this.KeyValue).Rows.Count == 0)
            {
                PurchaseDetailDeclarationEntity pdde = new PurchaseDetailDeclarationEntity();
                pdde.kpdate = DateTime.Now;
                pdde.sz = "142";
                // The format yyyyMM gives the year followed by a two-digit month.
                pdde.sb_ym = DateTime.Now.ToString("yyyyMM");
                pdde.tsjh_ID = Guid.NewGuid().ToString();
                // Only sz, sb_ym and tsjh_ID are named in this call; kpdate is not among them.
                base.ResetDataEntiyValue(pdde, "sz", "sb_ym", "tsjh_ID");
            }
            #endregion
        }
        protected override void PropertyChange(string propertyName)
        {
            if (propertyName == "cmcode")
            {
                // The code copies cmcode before the task starts so the lookup result can be
                // compared with the entity's value afterwards.
                string filterExpression = ((PurchaseDetailDeclarationEntity)this.DataEntity).cmcode;

                Task taskGetCmcodeInfo = Task.Factory.StartNew(delegate
                {
                    string beanAttrNames, outputNames;
                    DataTable dtCmcodeInfo = new DetailCollectionBizLogic().FilterCmcodeInfo("field_name,name_c,field_type,calculate", "FilterCMCode", "1", filterExpression, out beanAttrNames, out outputNames);
                    // Results apply only if the entity still exists and its cmcode has not changed
                    // since the task began, so a lookup started by an earlier edit is ignored; an
                    // empty result is also ignored.
                    if ((this.DataEntity != null && filterExpression != null && filterExpression.Equals(((PurchaseDetailDeclarationEntity)this.DataEntity).cmcode)) && dtCmcodeInfo.Rows.Count > 0)
                    {
                        // The code saves sl before tsl and se are zeroed, because the tsl branch
                        // multiplies by it and the se branch divides by it.
                        decimal tsl = ((PurchaseDetailDeclarationEntity)this.DataEntity).sl;
                        ((PurchaseDetailDeclarationEntity)this.DataEntity).tsl = 0;
                        ((PurchaseDetailDeclarationEntity)this.DataEntity).se = 0;
                        Type type = typeof(PurchaseDetailDeclarationEntity);
                        ((ObservableCollection<string>)this.AddUpdDisableProperty).Clear();
                        // Each public member of the entity type, except id, is matched
                        // case-insensitively against the field_name of each returned row; the
                        // break below stops at the first match.
                        foreach (MemberInfo member in type.GetMembers())
                        {
                            if (member.Name.ToLower() == "id") continue;
                            foreach (DataRow row in dtCmcodeInfo.Rows)
                            {
                                string outField = ((string)row["field_name"]).ToLower();
                                if (member.Name.ToLower() == outField)
                                {
                                    decimal curr_value = Convert.ToDecimal(type.GetProperty(member.Name).GetValue(this.DataEntity, null));
                                    decimal com_value = Convert.ToDecimal(row["calculate"]);
                                    // Fields other than tsl and se are written back with their
                                    // current value unchanged.
                                    decimal dest_value = curr_value;

                                    if (outField == "tsl")
                                    {
                                        dest_value = curr_value * tsl; //计算出总税额
                                    }
                                    else if (outField == "se")
                                    {
                                        dest_value = curr_value / tsl; //计算出进项税额

                                        string column = "MBCODE";
                                        int rate = 14;
                                        // Rounding uses 14 digits unless zyfp_no equals "41" and
                                        // the lookup returns a row; in that case the first row's
                                        // TSL value sets the digit count.
                                        DataTable dt = type.GetProperty("zyfp_no").GetValue(this.DataEntity, null).Equals("41") ? new BIZFactory().GetFunBiz("wM180").SelectDataFromCmdy("mbfs", column, column + ",TSL", "1") : null;
                                        if (dt != null && dt.Rows.Count > 0 && dt.Rows[0]["TSL"] != null)
                                        {
                                            rate = CommonFunctions.ToInteger(dt.Rows[0]["TSL"]);
                                        }
                                        dest_value = CommonFunctions.RoundDecimal(dest_value, rate); //根据专用发票税额计算税额
                                    }

                                    // The value is written back by reflection. If CheckValue keeps
                                    // the field enabled, CalculateDjsj runs with the lowercased
                                    // field name; otherwise the field name goes into the disabled
                                    // list.
                                    type.GetProperty(member.Name).SetValue(this.DataEntity, dest_value, null);
                                    bool isEnable = base.CheckValue(this.DataEntity, member.Name, false, this.DataEntity as ObservableObject, true);
                                    if (isEnable)
                                    {
                                        CalculateDjsj(outField);
                                    }
                                    if (!isEnable)
                                        ((ObservableCollection<string>)this.AddUpdDisableProperty).Add(member.Name);
                                    break;
                                }
                            }
                        }
                    }

                });
            }
            if (propertyName == "amt" || propertyName == "se")
            {
                // A zero amt forces tsl to zero before the ts_amt recalculation.
                if (((PurchaseDetailDeclarationEntity)this.DataEntity).amt.Equals(0)) ((PurchaseDetailDeclarationEntity)this.DataEntity).tsl = 0;

                CalculateDjsj("ts_amt");
            }
            
        }

        #region 校验出单价
        private int GetByteLength(string str)
        {
            // The byte count depends on the platform's default encoding, so a character that needs
            // several bytes counts as more than one.
            Encoding encoding = Encoding.Default;
            return encoding.GetByteCount(str);
        }
        protected void CalculateDjsj(string editField)
        {
            PurchaseDetailDeclarationEntity currentEntity = ((PurchaseDetailDeclarationEntity)this.DataEntity);
            // The code rounds amt to two places unless the ts_amt case replaces this with
            // DIGITBIT.
            int point = 2;
            switch (editField)
            {
                case "ghfns_no":
                    break;
                case "amt":
                    {
                        // Tax is amount times rate, e.g. amt 100 and tsl 0.13 give se 13.
                        currentEntity.se = currentEntity.amt * currentEntity.tsl;
                        goto case "ldlp_no";
                    }
                case "cmcode":
                    {
                        // Single quotes are doubled before cmcode goes into the filter text. The
                        // trimmed result's first space-separated token is used as the template
                        // code.
                        string tempFilter = new DataBizLogic().SelectCmdyFromTableName("TCmdyRate", "MBCODE", "1", "INPUTCODE='" + (currentEntity.cmcode ?? string.Empty).Replace("'", "''") + "'").Trim();
                        if (tempFilter != string.Empty)
                        {
                            int spaceIndex = tempFilter.IndexOf(" ");
                            string mbCode = spaceIndex < 0 ? tempFilter : tempFilter.Substring(0, spaceIndex);
                            DataTable tempDt = new BIZFactory().GetFunBiz("wM170").SelectDataFromCmdy("TMBCode", "TSL", "TSL,MBCJZL", "MBCODE='" + mbCode.Replace("'", "''") + "'");
                            if (tempDt.Rows.Count > 0)
                                currentEntity.tsl = CommonFunctions.ToDecimal(tempDt.Rows[0]["TSL"]);
                            goto case "ldlp_no";
                        }
                        else
                        {
                            // With no template found, the user is told, and cmname, cmcode and tsl
                            // are cleared before the chain continues.
                            MyMessageBox.Show("查询不到该商品编码对应某种类的商品模板！");
                            currentEntity.cmname = currentEntity.cmcode = string.Empty;
                            currentEntity.tsl = 0;
                            goto case "ldlp_no";
                        }
                    }
                case "ts_amt":
                    // Nothing changes when amt is not positive and ts_amt is negative.
                    if (currentEntity.amt <= 0 && currentEntity.ts_amt < 0) return;
                    // The code splits ts_amt into amt and se, e.g. ts_amt 113 with se 13 and two
                    // digits gives amt 100, then se is recomputed as 113 − 100 = 13 rounded to two
                    // places.
                    currentEntity.amt = currentEntity.ts_amt - currentEntity.se;
                    point = CommonFunctions.ToInteger(new DataBizLogic().SelectDataFromCmdy("TCmdyType", "BASEFIELD", "DIGITBIT", "TABLENAME='TCMDYBASE'").Rows[0]["DIGITBIT"]);
                    currentEntity.amt = CommonFunctions.RoundDecimal(currentEntity.amt, point);
                    currentEntity.se = currentEntity.ts_amt - currentEntity.amt;
                    currentEntity.se = CommonFunctions.RoundDecimal(currentEntity.se, 2);
                    goto case "ldlp_no";
                case "sb_pc":
                    // sb_pc is cleared and the invoice check skipped when sb_pc is null or
                    // ghfns_no is not 15 characters long.
                    if (currentEntity.sb_pc == null || currentEntity.ghfns_no.Length != 15)
                    {
                        currentEntity.sb_pc = "";
                        goto case "ldlp_no";
                    }
                    decimal[] rtnTSL = new BIZFactory().GetFunBiz("wm180").Check_PC(currentEntity.ghfns_no, currentEntity.sb_ym, currentEntity.zyfp_no, currentEntity.zysp_no,//gh（nsrsb）,qssj,zy(zyfp_dm),（zyspdm)
                                                                              currentEntity.sb_pc);//dqxzdm
                    // A zero in the second element of Check_PC's result means the invoice was not
                    // found. A tsl above that value is rejected. Either way sb_pc is cleared.
                    if (rtnTSL[1] == 0)
                    {
                        MyMessageBox.Show("查询进项库不到该票！");
                        currentEntity.sb_pc = string.Empty;
                    }
                    else
                    {
                        if (currentEntity.tsl > rtnTSL[1])
                        {
                            MyMessageBox.Show("税额大于该票的税额");
                            currentEntity.sb_pc = string.Empty;
                        }
                    }
                    goto case "ldlp_no";
                case "sb_ym"://申报月份
                    // When Check_SSQ returns 1, only an information message is shown; sb_ym keeps
                    // its value.
                    if (new BIZFactory().GetFunBiz("wm180").Check_SSQ(currentEntity.ghfns_no, currentEntity.sb_ym,
                           currentEntity.zyfp_no, currentEntity.mbcode, currentEntity.ldlp_no, "") == 1)
                    {
                        MyMessageBox.Show("日期不能小于系统期初启用日期！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    goto case "ldlp_no";
                case "ldlp_no":
                    int i = GetByteLength(currentEntity.cmname);
                    // A cmname under four bytes sets ywlxcode to "41", e.g. three single-byte
                    // characters; four or more bytes set "31".
                    if (i < 4)
                    {
                        currentEntity.ywlxcode = "41";
                    }
                    else
                    {
                        currentEntity.ywlxcode = "31";
                    }
                    // The tsl and se cases do nothing more, so the chain ends at the break.
                    goto case "tsl";
                case "tsl":
                    goto case "se";
                case "se":
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
