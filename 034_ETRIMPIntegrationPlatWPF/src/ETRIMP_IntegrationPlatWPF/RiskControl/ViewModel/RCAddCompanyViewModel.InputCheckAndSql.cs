/*
 * Validates the company form before saving and holds helpers that turn khh entries into insert
 * SQL. CheckInput works on the owning view model reached through kMyqrTGSvio. It resets
 * ErrorEntity and runs the starred-field check, then adds one message per failed rule to
 * dataGridOneItemsSource and flags the matching ErrorEntity field. At the end it stores the
 * message count in PL9qrNrjkm3. The two builder classes need SqlList and ViewModel set before
 * AddKhhSql is called, and each call appends at most one statement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DradaZo;
using ElraDor.Helper;
using ETRIMP_Common;
using System.Windows;
using Entities.WM.RiskControlEntities;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using CaldaNia;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RCAddCompanyViewModel : AddUpdBaseVM
    {
        private sealed partial class rxjdKJuY2CMMv13063Z
        {
            /// <summary>
            /// 校验新增的进项发票风险单位
            /// </summary>
            public void CheckInput()
            {
                RCAddCompanyViewModel vm = kMyqrTGSvio;

                if (GlobalSystemParam.UserRight == CommonEnum.UserRights.Company
                    && GlobalSystemParam.CurrentAccessRulesType != CommonEnum.XTAccessRulesNumber.No)
                {
                    // For company users under an access rule, a count of five or more ends the
                    // check here with one message. This happens before ErrorEntity is reset, and
                    // PL9qrNrjkm3 is not updated.
                    int count = vm._bizCheckScoreLogic.Sel_TabCount("ghs" + ElraDor.Helper.FormParam.YesOrNoFlag, "");

                    if (count >= 5)
                    {
                        vm.dataGridOneItemsSource.Add("可以向AC_ACCOUNT_TAB表插入数据，需要保证AC_ACCOUNT_TAB至少有5条数据！");

                        return;
                    }
                }

                vm.ErrorEntity = new ghsIsErrorEntity();

                #region 验证星（*）标记的才簋
                vm.BaseAllFiledCheck(vm.DataEntity, true, vm.ErrorEntity, false, null);

                #endregion

                // An empty cpcode passes. Otherwise the trimmed value must be exactly 10
                // characters, so 9 or 11 both fail.
                if (!string.IsNullOrEmpty(vm.DataEntity.cpcode) && vm.DataEntity.cpcode.Trim().Length != 10)
                {
                    vm.dataGridOneItemsSource.Add("组织机构代码证不足10位！");
                    vm.ErrorEntity.cpcode = true;
                }

                #region 验证税号是否存在

                // Single quotes are doubled before the number goes into the query, and a null
                // number is searched as an empty string.
                string sl = "select * from " + vm.TableName + " where nsrdj_no='" + (vm.DataEntity.nsrdj_no ?? string.Empty).Replace("'", "''") + "'";
                IList<ghs> list = vm._bizLogic.QueryData<ghs>(sl);
                // Only the first hit is compared. A hit whose ghs_id equals KeyValue is the record
                // being edited, so it is not a duplicate.
                if (list.Count > 0 && !list[0].ghs_id.Equals(vm.KeyValue))
                {
                    vm.dataGridOneItemsSource.Add("该统一社会信用代码已存在");
                    vm.ErrorEntity.nsrdj_no = true;
                }

                #endregion

                // khh and acc_no must be filled together. When both are filled, the pair is added
                // to KhhCollection unless that exact pair is already there, so validation also
                // changes that collection.
                if (string.IsNullOrEmpty(vm.DataEntity.khh) && !string.IsNullOrEmpty(vm.DataEntity.acc_no))
                {
                    vm.dataGridOneItemsSource.Add("客户号未填写！");
                    vm.ErrorEntity.khh = true;
                }
                if (!string.IsNullOrEmpty(vm.DataEntity.khh) && string.IsNullOrEmpty(vm.DataEntity.acc_no))
                {
                    vm.dataGridOneItemsSource.Add("企业信用码未填写！");
                    vm.ErrorEntity.acc_no = true;
                }
                if (!string.IsNullOrEmpty(vm.DataEntity.khh) && !string.IsNullOrEmpty(vm.DataEntity.acc_no)
                    && !vm.KhhCollection.Any(k => k.acc_no == vm.DataEntity.acc_no && k.khh_mc == vm.DataEntity.khh))
                {
                    vm.KhhCollection.Add(new khh() { acc_no = vm.DataEntity.acc_no, khh_mc = vm.DataEntity.khh });
                }

                #region 邮件地址验证
                if (!string.IsNullOrEmpty(vm.DataEntity.yjdz) && !ETRIMP_Common.CommonFunctions.IsEmail(vm.DataEntity.yjdz))
                {
                    vm.dataGridOneItemsSource.Add("不是有效的邮件地址");
                    vm.ErrorEntity.yjdz = true;
                }

                #endregion

                // Counts every entry in the list, including any added before this method ran,
                // since the method never clears the list.
                PL9qrNrjkm3 = vm.dataGridOneItemsSource.Count;
            }
        }

        private sealed class KhhInsertSqlBuilder
        {
            public List<string> SqlList;

            public RCAddCompanyViewModel ViewModel;

            /// <summary>
            /// Skips items with an empty khh_mc. Otherwise it sets the item's own uuid to KeyValue
            /// and appends the item's insert SQL.
            /// </summary>
            public void AddKhhSql(khh item)
            {
                if (string.IsNullOrEmpty(item.khh_mc))
                    return;

                item.uuid = ViewModel.KeyValue;

                SqlList.Add(ViewModel._bizLogic.GetKhhInsertSql(item));
            }
        }

        private sealed class KhhSaveSqlBuilder
        {
            public List<string> SqlList;

            public RCAddCompanyViewModel ViewModel;

            /// <summary>
            /// Same steps as KhhInsertSqlBuilder.AddKhhSql.
            /// </summary>
            public void AddKhhSql(khh item)
            {
                if (string.IsNullOrEmpty(item.khh_mc))
                    return;

                item.uuid = ViewModel.KeyValue;

                SqlList.Add(ViewModel._bizLogic.GetKhhInsertSql(item));
            }
        }
    }

}
