/*
 * Saves, reads and deletes exchange-rate records through DataOperate, taking table names, field
 * names, SQL templates and messages from index positions in MbsGlobalClass lists. SelectionActions
 * resolves the caller's user ID once, then for each row counts existing records matching its
 * fields 3, 8 and 12. It then updates that match, updates the record keyed by the old values, or
 * inserts a new one. Text built into SQL strings has its single quotes doubled by SqlText or the
 * same inline replace.
 */
using EvmeBex;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess_ExchangeRate
{
    /// <summary>
    /// 版本: REL_ETRIMP_0700_003
    /// 新增-ExchangeRate
    /// </summary>
    public class ExchangeRateDataAccess
    {
        /// <summary>
        /// 操作汇率主题记录
        /// </summary>
        /// <param name="rateList">要操作的数据列表</param>
        /// <param name="logUserName">用户登录名</param>
        /// <param name="errText">异常信息</param>
        /// <param name="isUpd">是否为修改操作(Ture:修改操作,Flase:新增操作)</param>
        /// <param name="sb_ym_old">申报年月(修改操作时所使用)</param>
        /// <param name="bicode_old">申报币种代码(修改操作时所使用)</param>
        /// <returns>成功操作的条目数</returns>
        public int SelectionActions( List< Dictionary<string, object>> rateList, string logUserName ,out string errText ,bool isUpd ,string sb_ym_old, string bicode_old )
        {
            errText="" ;
            int result = 0 ;
            string tableName=MbsGlobalClass.TableNameList[0] ;
            DataOperate dataOperate=new DataOperate() ;
            // Looked up once before the loop and written into every row, so all rows in one call
            // carry the same user ID.
            string user_ID=QueryUserIdFromUserInfoByName(logUserName) ;

            foreach (Dictionary<string, object> rateOne in rateList)
            { 
                // The row's fields 3, 8 and 12 are quote-escaped and formatted, in that order,
                // into select template 0 to count existing records.
                var queryResult=dataOperate.GetDataAmount(tableName, string.Format(MbsGlobalClass.SqlSelectTable_R[0], SqlText(rateOne[MbsGlobalClass.FieldName_R[3]]), SqlText(rateOne[MbsGlobalClass.FieldName_R[8]]), SqlText(rateOne[MbsGlobalClass.FieldName_R[12]]) )) ;

                // This changes the caller's dictionaries in place, and Dictionary.Add throws if a
                // row already holds this key.
                rateOne.Add(MbsGlobalClass.FieldName_R[22] , user_ID) ;

                if (queryResult>0)
                {
                    // In update mode, a match whose fields 3 and 8 differ from the old values is
                    // some other record. Example: editing old key "A" into "B" while a "B" record
                    // exists sets message 2 and stops, leaving earlier rows already written.
                    if (isUpd && !(Convert.ToString(rateOne[MbsGlobalClass.FieldName_R[3]]) == bicode_old && Convert.ToString(rateOne[MbsGlobalClass.FieldName_R[8]]) == sb_ym_old))
                    {
                        errText=MbsGlobalClass.ModMsg_new[2] ;
                        break ;
                    }
                    // Field 12 is taken out of the values to set but kept as the third where
                    // condition.
                    object hlFlag=rateOne[MbsGlobalClass.FieldName_R[12]] ;
                    rateOne.Remove(MbsGlobalClass.FieldName_R[12]) ;
                    // Field 25 gets the current time in the SQL time format.
                    rateOne.Add(MbsGlobalClass.FieldName_R[25], DateTime.Now.ToString(MbsGlobalClass.TimeFormatSql));
                    result += dataOperate.Update(tableName,  rateOne, new Tuple<string, QueryCondition, object>[]{
                            new Tuple<string, QueryCondition, object>(MbsGlobalClass.FieldName_R[3],QueryCondition.Equal,rateOne[MbsGlobalClass.FieldName_R[3]]),
                            new Tuple<string, QueryCondition, object>( MbsGlobalClass.FieldName_R[8], QueryCondition.Equal, rateOne[MbsGlobalClass.FieldName_R[8]]),
                            new Tuple<string, QueryCondition, object>( MbsGlobalClass.FieldName_R[12], QueryCondition.Equal, hlFlag)
                    }) ;
                }
                else if(isUpd)
                {
                    // No match in update mode: the record is found by the old fields 3 and 8 only,
                    // so field 12 is neither set nor used to filter.
                    rateOne.Remove(MbsGlobalClass.FieldName_R[12]) ;
                    rateOne.Add(MbsGlobalClass.FieldName_R[25], DateTime.Now.ToString(MbsGlobalClass.TimeFormatSql));
                    result += dataOperate.Update(tableName,  rateOne, new Tuple<string, QueryCondition, object>[]{
                            new Tuple<string, QueryCondition, object>(MbsGlobalClass.FieldName_R[3],QueryCondition.Equal, bicode_old),
                            new Tuple<string, QueryCondition, object>( MbsGlobalClass.FieldName_R[8], QueryCondition.Equal, sb_ym_old)
                    }) ;
                }
                else
                {
                    // Inserts also set field 23, so new rows carry the user ID in both 22 and 23.
                    rateOne.Add(MbsGlobalClass.FieldName_R[23],user_ID);
                    result+=dataOperate.Insert(tableName,rateOne) ;
                }
            }

            // Sum of the counts DataOperate returned. After a break it covers only the rows before
            // the conflict.
            return result ;
        }

        /// <summary>
        /// 根据用户登录名查询出相应的user_ID
        /// </summary>
        /// <param name="userLogName">登录名</param>
        /// <returns></returns>
        public string QueryUserIdFromUserInfoByName(string userLogName)
        {
            // A null login name is treated as empty, and quotes are doubled before the name is
            // placed inside the where clause.
            return new DataOperate().GetDataScalar("userinfo", "user_ID", "user_LogName" + "='" + (userLogName ?? "").Replace("'", "''") + "'").ToString() ;
        }

        private static string SqlText(object value)
        {
            // Convert.ToString turns a null object into an empty string, so missing values become
            // '' rather than NULL.
            return Convert.ToString(value).Replace("'", "''") ;
        }

        /// <summary>
        /// 查询汇率信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public List<T> QueryHlCodeInfo<T>(string tableName)
        {
            return new DataOperate().Query<T>( tableName).ToList() ;
        }
        public List<T> QueryHlCodeInfo<T>(string tableName,string condition )
        {
            // The condition is appended verbatim after " where ", so the caller must escape any
            // values in it.
            return new DataOperate().Query<T>(tableName," where "+ condition).ToList() ;
        }

        /// <summary>
        /// 删除数据记录
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="bicode"></param>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public int DeleteHlCode(string tableName,string bicode,string sb_ym )
        {
            // Deletes by fields 3 and 8 only, removing every record with that currency and period
            // whatever its field 12.
            return new DataOperate().Delete(tableName, new Tuple<string ,QueryCondition,object > [] {
                new Tuple<string, QueryCondition, object>( MbsGlobalClass.FieldName_R[3],QueryCondition.Equal,bicode),
                new Tuple<string, QueryCondition, object>( MbsGlobalClass.FieldName_R[8],QueryCondition.Equal,sb_ym)
            }) ;
        }
    }
}
