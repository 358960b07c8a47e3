/*
 * Saves the company chosen by SelectedCompanyKey as a new row in TableName. When isWZF is set, it
 * first fills in an area code and fixed status values, may remove and reload the existing company
 * with the same nsrdj_no, and afterwards replaces that key's rows in three child tables. It works
 * through view-model state (DataEntity, KeyValue, column lists, child entities) and sets Jindu to
 * 94 whether it stops early or finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using ETRIMP_InterfaceClassLibraryLogic;
using Entities.WM.RiskControlEntities;


namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RCAddCompanyViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// SelectedCompanyKey must be a key of companyDic, or the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        private void SaveCompany(Dictionary<string, ghs> companyDic)
        {
            DataEntity = companyDic[SelectedCompanyKey];
            // A ghs_id that is empty or only whitespace ends the save before anything is written.
            if (string.IsNullOrEmpty(DataEntity.ghs_id.Trim()))
            {
                Jindu = 94;
                return;
            }

            SetSaving(true);
            if (RiskControlViewModel.Instence.isWZF)
            {
                // The area code is found by value: first by the ds_mc name, then by sj_mc if
                // nothing matched; with no match the pair's Key is the default, which
                // IsNullOrEmpty treats as missing.
                var areacode = GlobalSystemParam.AreaCodeDictionary.FirstOrDefault(b => b.Value == DataEntity.ds_mc).Key;
                if (string.IsNullOrEmpty(areacode))
                {
                    areacode = GlobalSystemParam.AreaCodeDictionary.FirstOrDefault(b => b.Value == DataEntity.sj_mc).Key;
                }
                // If neither name matches, any areacode the entity already had is kept.
                if (!string.IsNullOrEmpty(areacode))
                {
                    DataEntity.areacode = areacode;
                }
                DataEntity.ywlx = "企业微信";
                DataEntity.bljd = "不予受理";
                DataEntity.bljdStates = "已办结";
                // The existing company with this nsrdj_no is removed and the list reloaded only
                // when an area code is present.
                if (!string.IsNullOrEmpty(DataEntity.areacode))
                {
                    RemoveExistingCompany(DataEntity.nsrdj_no);
                    ReloadCompanies();
                }
            }

            Dictionary<string, object> dic = GetDataDic(DataEntity, listColNames);
            // Each save gets a new key in "N" format, 32 hex digits with no hyphens; Add throws if
            // GetDataDic already returned that column.
            KeyValue = Guid.NewGuid().ToString("N");
            dic.Add(KeyFiled, KeyValue);
            dic.Add("sqzt", "不予受理");
            // The indexer overwrites qzsj and qzfs if present, while Add on the other columns
            // throws on a duplicate.
            dic["qzsj"] = DateTime.Now;
            dic["qzfs"] = "系统发起";
            dic.Add("djxxrq", DateTime.Now.ToString("yyyy-MM-dd"));
            dic.Add("sprq", DateTime.Now.ToString("yyyy-MM-dd"));
            CurrentNsrdjNo = DataEntity.nsrdj_no;

            // view_ID is built only when empty: nsrdj_no followed by GlobalSystemParam.NsrdjNo,
            // passed through SetCryptHttpStr, then stored in both the row and the entity.
            if (RiskControlViewModel.Instence.isWZF && string.IsNullOrEmpty(DataEntity.view_ID))
            {
                var v_strResponse = DataEntity.nsrdj_no + GlobalSystemParam.NsrdjNo;
                // 加密 ，调用科技服务接口
                InterfaceClassLibrary objClassLibrary = new InterfaceClassLibrary();
                v_strResponse = objClassLibrary.SetCryptHttpStr(v_strResponse);
                dic.Add("view_ID", v_strResponse);
                DataEntity.view_ID = v_strResponse;
            }

            _bizLogic.InsertData(dic, TableName);
            // ghs_id takes the new key after the insert, so the refreshed collection holds the
            // entity under its stored key.
            DataEntity.ghs_id = KeyValue;
            RiskControlViewModel.Instence.BaseViewModel.RefreshCollection(DataEntity, string.Empty);

            if (RiskControlViewModel.Instence.isWZF)
            {
                // Single quotes are doubled because the key is joined into SQL string literals
                // below.
                var keyValue = KeyValue.Replace("'", "''");
                //添加入党信息
                if (Zfrdxx_infoEntity != null)
                {
                    // Old rows for this ghs_id are deleted before the insert, so the table then
                    // holds only the row just added for this key; _filedsInfo is reloaded for each
                    // entity type with prefix F_ before its columns are mapped.
                    var sql = "delete from ByRDXX_Gonghs where ghs_id = '" + keyValue + "'";
                    _bizLogic.ExecuteSql(sql);
                    _filedsInfo = _bizCheckScoreLogic.LoadEntitiesDictionary(Zfrdxx_infoEntity.GetType().Name, "F_");
                    dic = GetDataDic(Zfrdxx_infoEntity, listRdxxColNames);
                    dic.Add("Rdxx_id", Guid.NewGuid());
                    dic.Add("ghs_id", KeyValue);
                    _bizLogic.InsertData(dic, "ByRDXX_Gonghs");
                }
                if (Scdb_infoEntity != null)
                {
                    var sql = "delete from BySCDB_Gonghs where ghs_id = '" + keyValue + "'";
                    _bizLogic.ExecuteSql(sql);
                    _filedsInfo = _bizCheckScoreLogic.LoadEntitiesDictionary(Scdb_infoEntity.GetType().Name, "F_");
                    dic = GetDataDic(Scdb_infoEntity, listScwtColNames);
                    dic.Add("Scwt_id", Guid.NewGuid());
                    dic.Add("ghs_id", KeyValue);
                    _bizLogic.InsertData(dic, "BySCDB_Gonghs");
                }
                //隐患
                if (Wtdb_infoEntity != null)
                {
                    var sql = "delete from ByWT_Gonghs where ghs_id = '" + keyValue + "'";
                    _bizLogic.ExecuteSql(sql);
                    _filedsInfo = _bizCheckScoreLogic.LoadEntitiesDictionary(Wtdb_infoEntity.GetType().Name, "F_");
                    dic = GetDataDic(Wtdb_infoEntity, listZfwtColNames);
                    dic.Add("Wtdb_id", Guid.NewGuid());
                    dic.Add("ghs_id", KeyValue);
                    _bizLogic.InsertData(dic, "ByWT_Gonghs");
                }
            }
            Jindu = 94;
        }
    }
}
