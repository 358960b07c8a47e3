/*
 * Builds and runs the SQL behind a contract-record export, plus reads, inserts and updates for
 * acceptance records in Declare_acceptance. It also unwraps the JSON that the risk-control
 * interface returns, and drives cloud-backup calls: a credential check, then upload, download or
 * delete. Every value placed in SQL text first goes through EscapeSqlLiteral. Each cloud file call
 * maps the access key in the dto from CheckCloudAccess and the given file name to a cloud object
 * name. Failures are logged and come back as null, -89 or an empty list rather than as exceptions.
 */
using Entities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP_InterfaceClassLibraryLogic;
using Common = ElraDor.Model.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Linq;

namespace DradaZo
{
    /// <summary>
    /// 风控数据接收处理
    /// </summary>
    public partial class RiskControlBizLogic
    {
        #region 查询语句

        /// <summary>
        /// 获取合同备案信息
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public DataSet GetContractRecordDocumentExportDs(Dictionary<string, string> condition)
        {
            // Most queries filter on condition["HTBA_SBBH"]. BillMainInfo, BillInfo, SBFJInfo and
            // DECLARE_SBFJInfoSql are read from their own keys, so the dictionary must hold all
            // five keys or the indexer throws KeyNotFoundException.
            string HTBA_HEADInfoSql = string.Format(@"select s.* from Declare_HTBA_H s where s.HTBA_SBBH = '{0}'", EscapeSqlLiteral(condition["HTBA_SBBH"]));
            string HTBA_BODYInfoSql = string.Format(@"select s.* from Declare_HTBA_B s where s.HTBA_SBBH = '{0}'", EscapeSqlLiteral(condition["HTBA_SBBH"]));
            string kvp_close_OUTGOINGSql = string.Format(@"select(select geo_1.gen_getkvp(dd.declare_ccbm)) † from Declare_BaseInfo dd where dd.HTBA_YDSBBH = '{0}'", EscapeSqlLiteral(condition["HTBA_SBBH"]));

            // Rows whose RECORD_REASON is '99' or '14' are left out of the bill header. The bill
            // list query below applies the same filter.
            string BillMainInfoSql = string.Format(@"select d.* from Declare_BaseInfo d where d.HTBA_YDSBBH = '{0}' and d.RECORD_REASON not in ('99', '14')", EscapeSqlLiteral(condition["BillMainInfo"]));

            // The left join keeps a header that has no list lines, as one row of nulls.
            string BillInfoSql = string.Format(@"select l.* from Declare_BaseInfo d 
                                                left join Declare_BaseInfo_List l on d.declare_id = l.contract_id 
                                                where d.HTBA_YDSBBH = '{0}' and d.RECORD_REASON not in ('99', '14')", EscapeSqlLiteral(condition["BillInfo"]));

            string HTBA_BaoZhengJinInfoSql = string.Format(@"select s.* from Declare_HTBA_BaoZhengJin s where s.HTBA_YDSBBH = '{0}'", EscapeSqlLiteral(condition["HTBA_SBBH"]));
            
            string ExportRecordSql = string.Format(@"select e.* from export_record e where e.recordID = '{0}'", EscapeSqlLiteral(condition["HTBA_SBBH"]));

            string HBLB_YWH_H8Sql = string.Format(@"select s.* from Declare_HTBA_H s where s.HTBA_YDSBBH = '{0}'", EscapeSqlLiteral(condition["HTBA_SBBH"]));

            string HBLB_YWH_B8Sql = string.Format(@"select s.* from Declare_HTBA_B s where s.HTBA_YDSBBH = '{0}'", EscapeSqlLiteral(condition["HTBA_SBBH"]));

            string HBTJInfoSql = string.Format(@"SELECT s.HBTJ_ID,s.HBTJ_SBBH,s.HBTJ_TYPE,s.HBTJ_GOODS_CODE,s.HBTJ_OPERATOR_CODE,s.HBTJ_BEGIN_DATE,s.HBTJ_END_DATE,s.HBTJ_REJECT_TIMES,
                                        s.HBTJ_DJ,s.YSHJ,s.SBR,s.SBRQ,s.HBTJ_CODE,s.BGRQ_SB,s.HBTJ_NUMBER,s.HBTJ_ACCEPTANCE_DATE,s.HBTJ_GZ,
                                        s.HBTJ_GX,s.HBTJ_YUNJI,s.HBTJ_STATUS from Declare_HBTJ s where s.HTBA_SBBH = '{0}'", EscapeSqlLiteral(condition["HTBA_SBBH"]));

            string SBFJInfoSql = string.Format(@"select s.* from Declare_AttachmentData_HTBA s where s.SB_REF_ID = '{0}'", EscapeSqlLiteral(condition["SBFJInfo"]));

            string DECLARE_SBFJInfoSql = string.Format(@"select s.* from Declare_AttachmentData s where s.SB_ID = '{0}'", EscapeSqlLiteral(condition["DECLARE_SBFJInfoSql"]));

            // With the default empty string, the concatenated batch simply has no thirteenth query
            // outside the HT system type.
            string HT_ParamInfoSql = string.Empty;
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.HT)
            {
                HT_ParamInfoSql = string.Format(@"select s.* from Declare_HT_Param s");
            }
            // The batch runs in one Query call, and the tables are then named by index. This works
            // only if each statement yields one table in the order they are concatenated, so any
            // new or reordered query must be matched in the naming below. Table 9 comes from
            // kvp_close_OUTGOINGSql, which is the tenth statement in the string.
            DataSet rtn = dataOperate.Query(HTBA_HEADInfoSql + HTBA_BODYInfoSql + BillMainInfoSql + BillInfoSql + HTBA_BaoZhengJinInfoSql + ExportRecordSql + HBLB_YWH_H8Sql + HBLB_YWH_B8Sql + HBTJInfoSql + kvp_close_OUTGOINGSql + SBFJInfoSql + DECLARE_SBFJInfoSql + HT_ParamInfoSql);
            rtn.Tables[0].TableName = "HTBA_HEADInfo";
            rtn.Tables[1].TableName = "HTBA_BODYInfo";
            rtn.Tables[2].TableName = "BillMainInfo";
            rtn.Tables[3].TableName = "BillInfo";
            rtn.Tables[4].TableName = "HTBA_BaoZhengJinInfo";
            rtn.Tables[5].TableName = "ExportRecord";
            rtn.Tables[6].TableName = "HBLB_YWH_H8";
            rtn.Tables[7].TableName = "HBLB_YWH_B8";
            rtn.Tables[8].TableName = "HBTJInfo";
            rtn.Tables[9].TableName = "KVP_GOODS_CODE";
            rtn.Tables[10].TableName = "SBFJInfo";
            rtn.Tables[11].TableName = "DECLARE_SBFJInfoSql";
            // This must stay the same condition as the one that added HT_ParamInfoSql. Otherwise
            // Tables[12] does not exist.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.HT)
            {
                rtn.Tables[12].TableName = "HT_ParamInfo";
            }

            return rtn;
        }
        #endregion

        #region 风控系统返回数据接口


        /// <summary>
        /// 委托获取风控系统返回数据接口
        /// </summary>
        /// <param name="isQy"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public List<RiskInfo> GetRiskInfo(bool isQy, List<string> list)
        {
            try
            {
                // The response must be a JSON object with a boolean-like "success". When that is
                // true, "aRespone" holds a JSON string whose "modelList" is the array of risk
                // records.
                string result = interfaceClassLibrary.GetRiskInfo(isQy, list);
                JObject jsonobj = JObject.Parse(result);
                if (Convert.ToBoolean(jsonobj["success"].ToString()))
                {
                    JObject json = JObject.Parse(jsonobj["aRespone"].ToString());
                    List<RiskInfo> riskInfos = JsonConvert.DeserializeObject<List<RiskInfo>>(json["modelList"].ToString());
                    return riskInfos;
                }
                else
                {
                    // Callers get null both for a reported failure and for any exception, so they
                    // cannot tell an error from success:false. A successful call with an empty
                    // modelList gives an empty list instead.
                    return null;

                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "获取风控系统返回数据接口");
                return null;
            }
        }
        #endregion

        #region 验收信息获取

        /// <summary>
        /// Returns true when at least one Declare_acceptance row has this Declare_id. Callers can
        /// use it to choose between GetYXInsertSql and GetYXUpdateSql.
        /// </summary>
        public bool GetIsHaveYXInfo(string hsValue)
        {
            string sql = string.Format("Declare_id = '{0}' ", EscapeSqlLiteral(hsValue));
            return dataOperate.GetDataCount("Declare_acceptance", sql) > 0;

        }

        /// <summary>
        /// Only builds the statement; the caller runs it. The fixed keys N_OUT_OF_NO, decl_port and
        /// alr_out_i_p_r_date fill the columns, and the value under hsKey becomes Declare_id. A
        /// missing key throws, and so does a null value, because ToString is called on it.
        /// </summary>
        public string GetYXInsertSql(Dictionary<string, object> _dicData, string hsKey)
        {

            string insertSql = @"insert into Declare_acceptance(acceptance_id,N_OUT_OF_NO,decl_port,alr_out_i_p_r_date,Declare_id) values(「{0}」,「{1}」,
                        「{2}」,「{3}」,「{4}」)";
            // Each call makes a new acceptance_id as a hyphenated 36-character GUID ("D" format),
            // so calling it twice for one Declare_id gives two distinct rows.
            insertSql = string.Format(insertSql, Guid.NewGuid().ToString("D"), EscapeSqlLiteral(_dicData["N_OUT_OF_NO"].ToString()),
                EscapeSqlLiteral(_dicData["decl_port"].ToString()), EscapeSqlLiteral(_dicData["alr_out_i_p_r_date"].ToString()), EscapeSqlLiteral(_dicData[hsKey].ToString()));
            return insertSql;
        }

        /// <summary>
        /// Same statement as the object overload, for callers whose values are already strings.
        /// </summary>
        public string GetYXInsertSql(Dictionary<string, string> _dicData, string hsKey)
        {

            string insertSql = @"insert into Declare_acceptance(acceptance_id,N_OUT_OF_NO,decl_port,alr_out_i_p_r_date,Declare_id) values(「{0}」,「{1}」,
                        「{2}」,「{3}」,「{4}」)";
            insertSql = string.Format(insertSql, Guid.NewGuid().ToString("D"), EscapeSqlLiteral(_dicData["N_OUT_OF_NO"].ToString()),
                EscapeSqlLiteral(_dicData["decl_port"].ToString()), EscapeSqlLiteral(_dicData["alr_out_i_p_r_date"].ToString()), EscapeSqlLiteral(_dicData[hsKey].ToString()));
            return insertSql;
        }

        /// <summary>
        /// Executes the delete at once instead of returning SQL, and returns ExecuteSql's result.
        /// It removes every acceptance row with that Declare_id.
        /// </summary>
        public int GetYXDeleteSql(string hsValue)
        {
            string deleteSql = string.Format(@"delete from Declare_acceptance where Declare_id = '{0}'", EscapeSqlLiteral(hsValue));
            return dataOperate.ExecuteSql(deleteSql);

        }

        /// <summary>
        /// Updates every row matching the Declare_id taken from hsKey, with the same three fixed
        /// keys as the insert.
        /// </summary>
        public string GetYXUpdateSql(Dictionary<string, object> _dicData, string hsKey)
        {

            string updateSql = @"update Declare_acceptance set N_OUT_OF_NO = 「{0}」,decl_port = 「{1}」,
                        alr_out_i_p_r_date = 「{2}」 where Declare_id = 「{3}」 ";
            updateSql = string.Format(updateSql, EscapeSqlLiteral(_dicData["N_OUT_OF_NO"].ToString()),
                EscapeSqlLiteral(_dicData["decl_port"].ToString()), EscapeSqlLiteral(_dicData["alr_out_i_p_r_date"].ToString()), EscapeSqlLiteral(_dicData[hsKey].ToString())
               );
            return updateSql;
        }


        /// <summary>
        /// String-valued twin of the update above.
        /// </summary>
        public string GetYXUpdateSql(Dictionary<string, string> _dicData, string hsKey)
        {

            string updateSql = @"update Declare_acceptance set N_OUT_OF_NO = 「{0}」,decl_port = 「{1}」,
                        alr_out_i_p_r_date = 「{2}」 where Declare_id = 「{3}」 ";
            updateSql = string.Format(updateSql, EscapeSqlLiteral(_dicData["N_OUT_OF_NO"].ToString()),
                EscapeSqlLiteral(_dicData["decl_port"].ToString()), EscapeSqlLiteral(_dicData["alr_out_i_p_r_date"].ToString()), EscapeSqlLiteral(_dicData[hsKey].ToString())
               );
            return updateSql;
        }
        /// <summary>
        /// 验收信息接收查询
        /// </summary>
        /// <returns></returns>
        public IList<T> QueryYxDataList<T>(List<string> ListID)
        {
            string condition = string.Empty;
            System.Text.StringBuilder stringBuilderID = new System.Text.StringBuilder();

            // Each id is escaped and quoted with a trailing comma, and TrimEnd then drops the last
            // comma. For example, ["A", "B'C"] gives N_OUT_OF_NO in('A','B''C'). A null list
            // throws here.
            for (int i = 0; i < ListID.Count; i++)
            {
                stringBuilderID.AppendFormat("'{0}',", EscapeSqlLiteral(ListID[i]));
            }
            // An empty list would produce "in()", so " 1!=1 " is used instead to return no rows.
            if (stringBuilderID.Length > 0)
                condition = string.Format(" N_OUT_OF_NO in({0})", stringBuilderID.ToString().TrimEnd(','));
            else
                condition = @" 1!=1 ";

            // The condition names no table, so which table is read depends on how QueryData maps
            // T.
            return dataOperate.QueryData<T>(condition);
        }

        #endregion

        #region 核注单验收接收

        /// <summary>
        /// 验收信息接收查询
        /// </summary>
        /// <returns></returns>
        public IList<T> QueryHzdYxDataList<T>(List<string> ListID)
        {
            string condition = string.Empty;
            System.Text.StringBuilder stringBuilderID = new System.Text.StringBuilder();

            for (int i = 0; i < ListID.Count; i++)
            {
                stringBuilderID.AppendFormat("'{0}',", EscapeSqlLiteral(ListID[i]));
            }
            if (stringBuilderID.Length > 0)
                condition = string.Format(" yszxd_no in({0})", stringBuilderID.ToString().TrimEnd(','));
            else
                condition = @" 1!=1 ";
            return dataOperate.QueryData<T>(condition);
        }
        #endregion

        #region 云备份相关

        /// <summary>
        /// 检查云备份凭证有效期
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<object> CheckCloudAccess(FjType type,out OSSAccessDto dto)
        {
            List<object> listObj = new List<object>();
            dto = null;
            RCUserInfoDto model = new RCUserInfoDto();
            // The request identifies the caller by the system's SHXY_NO, and FOLDER is the enum
            // member's name, e.g. "Xxx" for FjType.Xxx.
            model.SHXY_NO = ETRIMP_Common.SysInformation.SysInfo.Shxy_no;
            model.FOLDER = type.ToString();
            try
            {
                //2.生成url
                string url = cloudBackup.GetHttpUrl(model, "/api?method=yfdzj.rcUserInfo.get");
                //3.发请求,获取请求结果
                int result = 0;
                //查询凭证是否有效
                string response = string.Empty;
                result = interfaceClassLibrary.GetHttpResponse(url, out response);

                //4.解析参数
                if (result == 0)
                {
                    if (!string.IsNullOrEmpty(response))
                    {
                        // If the body deserializes to null, dto.code throws. The catch then adds
                        // -89, and dto stays null.
                        dto= cloudBackup.JsonDeserialize<OSSAccessDto>(response);
                        listObj.Add(dto.code);
                        listObj.Add(dto.message);
                    }
                    else
                    {
                        listObj.Add(-89);
                    }
                }
            }
            catch (Exception ex)
            {
                listObj.Add(-89);
                // The -89 is already in the list, so the log line records the same code the caller
                // receives.
                CommonFunctions.WriteExceptionLog(ex, string.Format("检查云备份凭证权限异常:{0}", -89));
            }
            return listObj;
        }


        /// <summary>
        /// 上传文件到云盘
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public int UpLoadFileToCloud(OSSAccessDto dto,string filePath,string cloudFileName)
        {
            int result = 0;
            try
            {
                // The object name is derived from the user's access key, the given name and
                // Common.Defaultfolder. The same three inputs must be used later to download or
                // delete that object.
                result = cloudBackup.PutObjectFromFile(dto, filePath, CloudBackupLogic.GenCloudFileName(dto.dto.userAccessKey,cloudFileName,Common.Defaultfolder));
            }
            catch (Exception ex)
            {
                result = -89;
                CommonFunctions.WriteExceptionLog(ex, string.Format("上传文件到云盘异常:{0}", result));
            }
            return result;
        }

        /// <summary>
        /// 从云盘上下载文件
        /// </summary>
        /// <param name="dto"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public int DownLoadFileFromCloud(OSSAccessDto dto, string filePath,string cloudFileName)
        {
            int result = 0;
            try
            {
                result = cloudBackup.GetObjectToFile(dto, filePath, CloudBackupLogic.GenCloudFileName(dto.dto.userAccessKey, cloudFileName, Common.Defaultfolder));
            }
            catch (Exception ex)
            {
                result = -89;
                CommonFunctions.WriteExceptionLog(ex, string.Format("上传文件到云盘异常:{0}", result));
            }
            return result;
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="dto"></param>
        /// <param name="cloudFileName"></param>
        /// <returns></returns>
        public int DeleteFileFromCloud(OSSAccessDto dto,string cloudFileName)
        {
            int result = 0;
            try
            {
                result = cloudBackup.DeleteObject(dto, CloudBackupLogic.GenCloudFileName(dto.dto.userAccessKey, cloudFileName, Common.Defaultfolder));
            }
            catch (Exception ex)
            {
                result = -89;
                CommonFunctions.WriteExceptionLog(ex, string.Format("删除云盘文件异常:{0}", result));
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Doubles each single quote so the value fits inside a '...' SQL literal, e.g. O'Brien
        /// becomes O''Brien. Null is passed through, and string.Format then writes it as an empty
        /// string.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
