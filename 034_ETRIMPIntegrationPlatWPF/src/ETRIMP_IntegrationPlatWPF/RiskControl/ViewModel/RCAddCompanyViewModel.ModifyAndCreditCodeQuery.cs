/*
 * Switches a company add/edit view model's field locks and loads the company's records by unified
 * social credit code. SetModify writes the string "false" or "true" into the READONLY entry of a
 * fixed set of basic-information and settlement-account fields in _filedsInfo. QueryInfoByTyshxydm
 * runs two lookups through _wzfBizLogic, keyed by GlobalSystemParam.Cpcode and the credit code. It
 * stores the matching wtdb_info and scdb_info records, or fresh empty ones, in the entity
 * properties with their found flags, then refreshes the company name. A thrown exception ends in a
 * dialog and a false result.
 */
using ETRIMP_Common;
using ElraDor.WPFWindow;
using DradaZo;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 添加/编辑企业材料ViewModel
    /// </summary>
    public partial class RCAddCompanyViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// 编辑状态
        /// </summary>
        /// <param name="b"></param>
        private void SetModify(bool b)
        {
            // The lock is stored as the text "false" or "true", not as a bool; a true argument
            // makes the listed fields writable.
            if (b)
            {
                #region 企业基本信息
                //统一社会信用代码  
                _filedsInfo[Fields.QYJBXX_TYSHXYDM][Fields.READONLY] = "false";

                //企业法人姓名
                _filedsInfo[Fields.QYJBXX_QYFRXM][Fields.READONLY] = "false";

                //手机号
                _filedsInfo[Fields.QYJBXX_SJH][Fields.READONLY] = "false";

                //企业法人证件号
                _filedsInfo[Fields.QYJBXX_QYFRZJH][Fields.READONLY] = "false";

                //领导姓名
                _filedsInfo[Fields.QYJBXX_LDXM][Fields.READONLY] = "false";

                //领导电话
                _filedsInfo[Fields.QYJBXX_LDDH][Fields.READONLY] = "false";

                //办事员姓名
                _filedsInfo[Fields.QYJBXX_BSYXM][Fields.READONLY] = "false";

                //办事员电话
                _filedsInfo[Fields.QYJBXX_BSYDH][Fields.READONLY] = "false";

                //邮箱
                _filedsInfo[Fields.QYJBXX_YX][Fields.READONLY] = "false";

                //企业类型
                _filedsInfo[Fields.QYJBXX_QYLX][Fields.READONLY] = "false";

                //纳税人资格
                _filedsInfo[Fields.QYJBXX_NSRZG][Fields.READONLY] = "false";
                #endregion

                #region 结算卡账户信息
                //开户行所在地
                _filedsInfo[Fields.JSKZHXX_KHHSZD][Fields.READONLY] = "false";

                //开户行
                _filedsInfo[Fields.JSKZHXX_KHH][Fields.READONLY] = "false";

                //开户银行省市
                _filedsInfo[Fields.JSKZHXX_KHYHSS][Fields.READONLY] = "false";

                //结算银行类型（他行）
                _filedsInfo[Fields.JSKZHXX_JSYHLX][Fields.READONLY] = "false";

                //银行账户名称
                _filedsInfo[Fields.JSKZHXX_YHZHMC][Fields.READONLY] = "false";
                #endregion
            }
            else
            {
                #region 企业基本信息
                //统一社会信用代码  
                _filedsInfo[Fields.QYJBXX_TYSHXYDM][Fields.READONLY] = "true";

                //企业法人姓名
                _filedsInfo[Fields.QYJBXX_QYFRXM][Fields.READONLY] = "true";

                //手机号
                _filedsInfo[Fields.QYJBXX_SJH][Fields.READONLY] = "true";

                //企业法人证件号
                _filedsInfo[Fields.QYJBXX_QYFRZJH][Fields.READONLY] = "true";

                //领导姓名
                _filedsInfo[Fields.QYJBXX_LDXM][Fields.READONLY] = "true";

                //领导电话
                _filedsInfo[Fields.QYJBXX_LDDH][Fields.READONLY] = "true";

                //办事员姓名
                _filedsInfo[Fields.QYJBXX_BSYXM][Fields.READONLY] = "true";

                //办事员电话
                _filedsInfo[Fields.QYJBXX_BSYDH][Fields.READONLY] = "true";

                //邮箱
                _filedsInfo[Fields.QYJBXX_YX][Fields.READONLY] = "true";

                //企业类型
                _filedsInfo[Fields.QYJBXX_QYLX][Fields.READONLY] = "true";

                //纳税人资格
                _filedsInfo[Fields.QYJBXX_NSRZG][Fields.READONLY] = "true";
                #endregion

                #region 结算卡账户信息
                //开户行所在地
                _filedsInfo[Fields.JSKZHXX_KHHSZD][Fields.READONLY] = "true";

                //开户行
                _filedsInfo[Fields.JSKZHXX_KHH][Fields.READONLY] = "true";

                //开户银行省市
                _filedsInfo[Fields.JSKZHXX_KHYHSS][Fields.READONLY] = "true";

                //是否他行
                _filedsInfo[Fields.JSKZHXX_KHYHLX][Fields.READONLY] = "true";

                //银行账户名称
                _filedsInfo[Fields.JSKZHXX_YHZHMC][Fields.READONLY] = "true";
                #endregion
            }
        }

        /// <summary>
        /// 根据社会信用代码查询企业网签信息
        /// [只有入驻商家有网签信息]
        /// </summary>
        /// <param name="tyshxydm"></param>
        /// <returns></returns>
        private bool QueryInfoByTyshxydm(string tyshxydm)
        {
            // The result stays false unless every step through the name update completes; the
            // early return on an "error" key also gives false.
            bool b = false;
            try
            {
                // This first lookup yields a dictionary: an "error" key marks failure, and a
                // "retinfo" entry holds wtdb_info records keyed by credit code.
                Dictionary<string, object> dic = _wzfBizLogic.QueryWzfWtdbInfo(GlobalSystemParam.Cpcode, tyshxydm);
                // Returning here skips the second lookup and the name update, so the entity
                // properties and found flags keep their previous values.
                if (dic.ContainsKey("error"))
                {
                    //出错
                    return b;
                }

                if (dic.ContainsKey("retinfo"))
                {
                    // The cast assumes "retinfo" holds exactly this dictionary type; any other
                    // type throws and lands in the catch below.
                    Dictionary<string, Entities.WM.WZFEntities.wtdb_info> dicWtdbInfos = (Dictionary<string, Entities.WM.WZFEntities.wtdb_info>)dic["retinfo"];
                    if (dicWtdbInfos.ContainsKey(tyshxydm))
                    {
                        Wtdb_infoEntity = dicWtdbInfos[tyshxydm];
                        _wtdbInfoFound = true;
                    }
                    else
                    {
                        // With no record for this code, an empty wtdb_info replaces the old one,
                        // and the contact phone falls back to the SJH value already held in
                        // Zfrdxx_infoEntity.
                        Wtdb_infoEntity = new Entities.WM.WZFEntities.wtdb_info();
                        DataEntity.qyjbxx_lxdh = Zfrdxx_infoEntity.SJH;
                        _wtdbInfoFound = false;
                    }
                }
                else
                {
                    // Without "retinfo", the zfrdxx and scdb entities are replaced with empty ones
                    // and the phone is cleared, while Wtdb_infoEntity is left as it was.
                    Zfrdxx_infoEntity = new Entities.WM.WZFEntities.zfrdxx_info();
                    Scdb_infoEntity = new Entities.WM.WZFEntities.scdb_info();
                    DataEntity.qyjbxx_lxdh = null;
                    _wtdbInfoFound = false;
                }

                // The second lookup runs whether or not the first one found a record, with the
                // same company code and credit code.
                dic = _wzfBizLogic.QueryScWtdbInfo(GlobalSystemParam.Cpcode, tyshxydm);
                // Without "retinfo" here, Scdb_infoEntity and _scdbInfoFound keep whatever they held
                // before, including the reset at the earlier branch.
                if (dic.ContainsKey("retinfo"))
                {
                    // Same cast assumption as the first lookup, here for scdb_info records.
                    Dictionary<string, Entities.WM.WZFEntities.scdb_info> dicScdbInfo = (Dictionary<string, Entities.WM.WZFEntities.scdb_info>)dic["retinfo"];
                    if (dicScdbInfo.ContainsKey(tyshxydm))
                    {
                        Scdb_infoEntity = dicScdbInfo[tyshxydm];
                        _scdbInfoFound = true;
                        // Set only on a hit and never cleared in this method, so it stays true
                        // after a later miss.
                        rTY65gNjs3F = true;
                    }
                    else
                    {
                        // A miss replaces any scdb_info from an earlier query with an empty
                        // record.
                        Scdb_infoEntity = new Entities.WM.WZFEntities.scdb_info();
                        _scdbInfoFound = false;
                    }
                }

                //获取名称
                UpdateQyNameByTyshxydm(tyshxydm);

                // Reached only when both lookups and the name update finish without throwing, even
                // if neither lookup found a record.
                b = true;
            }
            catch (Exception e)
            {

                // Any exception, including a failed cast or one thrown by the name update, is
                // shown to the user with its message instead of propagating.
                ShowMahAppsDialog(e.Message, "查询企业信息");
                b = false;
            }
            return b;
        }
    }
}
