/*
 * Reads local audit-feedback and code-dictionary data through dataOperate, and copies remote
 * cloud-declaration records into the local ycsblshInfo table. GetYcsblshInfoYSOnline fetches the
 * remote list either through GetYsbList or by paging the YSB_LIST interface. It turns each record
 * into a YcsblshInfo and asks GetYcsbYSOnlineSql for an insert or update statement. It runs all
 * statements in one ExcuteSql call and then answers the caller from the local table through
 * GetYcsblshInfoYSOnCondition. The t_tycode lookups read single values or code lists from
 * dictionary rows whose D column is 'Y'.
 */
using Entities.EVBEVELEntities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using EvmeBex;
using System.Collections;
using Entities;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Reflection;
using CaldaNia;
using Entities.YCSBEntities;
using DetailEntities;
using DetailEntities.SC;



namespace OnlineDeclarationAppAppBizLogic
{
	public partial class DeclarationProgressBizLogic
	{
		#region 获取稽查反馈状态数据
		/// <summary>
		/// 获取稽查反馈数据
		/// </summary>
		public IList<T> ReadWMAuditingFeedbackDataList<T>()
		{
			// Rows come back ordered by yhid; the SC variant below orders by gb_jm.
			string sql = "Select * From wmsx_jcfk order by yhid";
			return dataOperate.QueryData<T>(sql);
		}

		public IList<T> ReadSCAuditingFeedbackDataList<T>()
		{
			string sql = "Select * From scsx_jcfk order by gb_jm";
			return dataOperate.QueryData<T>(sql);
		}

		/// <summary>
		/// Appends one row to designateTable per list item, copying each public property of
		/// list[0]'s runtime type into the column of the same name. Properties with no matching
		/// column are skipped, and an empty list leaves the table unchanged. DateTime properties
		/// are written again as yyyy-MM-dd text, so their column must accept a string. A DateTime?
		/// property has the type name Nullable`1 and is copied unformatted.
		/// </summary>
		public DataTable ToDesignateTable<T>(IList<T> list, DataTable designateTable)
		{
			if (list.Count > 0)
			{
				PropertyInfo[] propertys = list[0].GetType().GetProperties();
				for (int i = 0; i < list.Count; i++)
				{
					DataRow newRow = designateTable.NewRow();
					foreach (PropertyInfo pi in propertys)
					{
						if (designateTable.Columns.Contains(pi.Name))
						{
							object value = pi.GetValue(list[i], null);
							newRow[pi.Name] = value;
						}
						if (designateTable.Columns.Contains(pi.Name) && pi.PropertyType.Name == "DateTime")
						{
							DateTime date = Convert.ToDateTime(pi.GetValue(list[i], null));
							newRow[pi.Name] = date.ToString("yyyy-MM-dd");
						}
					}
					designateTable.Rows.Add(newRow);
				}
			}
			return designateTable;
		}
		#endregion

		#region (申报)业务对照申报数据本地获取

		public IList<YdCode> GetYdcodeShydfk()
		{
			string sql = "";
			// DeclareSwjg reads one dictionary. Every other system type reads two dictionaries
			// joined with UNION ALL, so a code present in both appears twice.
			if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.DeclareSwjg)
			{
				sql = "select [code] as ydcode, name as ytcode,v from [t_tycode] where dic_id = 'WM_DM138' and D='Y'";
			}
			else
			{
				sql = "SELECT [code] as ydcode, name as ytcode,v from [T_TYCODE] where dic_id = 'PUBLIC_DM097' and D='Y' UNION ALL SELECT [code] as ydcode, name as ytcode,v from [T_TYCODE] where dic_id = 'PUBLIC_DM054' and D='Y' ";
			}
			return dataOperate.QueryData<YdCode>(sql);
		}

		public IList<YdCode> GetDZcodeShydfk()
		{
			// Only code 6 is returned.
			string sql = "SELECT [code] as ydcode, name as ytcode from [t_tycode] where dic_id = 'DZSWJBXX_DM002' and D='Y' and code='6' order by ydcode ";
			return dataOperate.QueryData<YdCode>(sql);
		}
		public IList<xxbq_fk> GetXxbqFkInfo()
		{
			// Every row carries a constant cxwt column next to the table's own columns.
			string sql = "Select *,'序号' as cxwt From xxqr_jcfk order by yhid";
			return dataOperate.QueryData<xxbq_fk>(sql);
		}

		#endregion


		#region 异常申报记录查询

		/// <summary>
		/// 获取核定方式
		/// </summary>
		public string GetJsMode()
		{
			// The second lookup overrides the first whenever it finds a value. If both exist, the
			// WM_DM118 value is returned; if only the first exists, its value is kept; if neither
			// exists, the result is an empty string.
			object obj = dataOperate.QueryValue("select v from t_tycode where dic_id='WM_DM132' AND D='Y' AND  code='0YS'");

			string jsMode = "";
			if (obj != null)
			{
				jsMode = obj.ToString();
			}
			obj = dataOperate.QueryValue("select v from t_tycode where dic_id='WM_DM118' AND D='Y' AND  code='301'");
			if (obj != null)
			{
				jsMode = obj.ToString();
			}
			return jsMode;
		}

		/// <summary>
		/// Follows the same override rule as GetJsMode: the WM_DM044 value wins when present.
		/// </summary>
		public string GetFlglcd()
		{
			string flglcd = "";
			object obj = dataOperate.QueryValue("select v from t_tycode where dic_id='WM_DM130' AND D='Y' AND  code='3'");
			if (obj != null)
			{
				flglcd = obj.ToString();
			}
			obj = dataOperate.QueryValue("select v from t_tycode where dic_id='WM_DM044' AND D='Y' AND  code='02'");
			if (obj != null)
			{
				flglcd = obj.ToString();
			}
			return flglcd;
		}


		/// <summary>
		/// Returns null, not an empty string, when the code is missing.
		/// </summary>
		public string GetJlMode()
		{
			string sql = string.Format("select v from t_tycode where dic_id='DZSWJBXX_DM021' AND D='Y' AND  code='0'");
			object obj = dataOperate.QueryValue(sql);
			if (obj != null)
			{
				return obj.ToString();
			}
			return null;
		}

		#endregion

		#region 云报查询
		/// <summary>
		/// ysbType "1" and "2" each select their own business type and default table name; any
		/// other value falls back to the third pair.
		/// </summary>
		public IList<YcsblshInfo> GetYcsblshInfoYSOnline(string condition, string groupby, int pageSize, int currentIndex, out int recordOut, string[] orderby, string sbym, string ysbType)
		{
			string uid = GlobalSystemParam.Cpcode;
			// Set just before throwing a message that came from the remote side, so the catch
			// rethrows that message instead of the generic one.
			bool isETaxThrowEx = false;//是否时局错误
			try
			{
				Dictionary<string, string> dicItem = CommonFunctions.GetEnumItemValue(typeof(CommonEnum.YcsbYwlxLCIDEnum));
				string ywlx = "";
				string itemTypeDefault = "";
				if ("1".Equals(ysbType))
				{
					ywlx = CommonEnum.YcsbYwlxEnum.YcsbYwlx0.ToString();
					itemTypeDefault = "LCID00300201";
				}
				else if ("2".Equals(ysbType))
				{
					ywlx = CommonEnum.YcsbYwlxEnum.YcsbYwlx10.ToString();
					itemTypeDefault = "LCID006";
				}
				else
				{
					ywlx = CommonEnum.YcsbYwlxEnum.YcsbYwlx1.ToString();
					itemTypeDefault = "LCID00210202";
				}
				List<string> sqlList = new List<string>();
				if (GlobalSystemParam.IsETaxDeclare)
				{
					string rtMsg = string.Empty;
                    // In e-tax mode GetYsbList supplies the statements, and any non-empty rtMsg
                    // stops the sync.
                    sqlList = GetYsbList(sbym, dicItem, ysbType,out rtMsg);
					if (!string.IsNullOrEmpty(rtMsg))
					{
						isETaxThrowEx = true;
						throw new Exception(rtMsg);
					}
				}
				else
				{
					// Pages of 100 are requested until the reported total is below the start of
					// the next page. With PAGE_TOTAL_NUM 250, pages 0, 1 and 2 are fetched, and
					// the check 250 >= 300 ends the loop. The starting value 1 only makes the
					// first request run, and a total of 0 stops after page 0.
					int pageTotalNum = 100;
					int pageCurIndex = 0;
					int lastRecordCount = 1;
					while ((lastRecordCount >= pageTotalNum * pageCurIndex))
					{
						JObject joObjectInvoker = null;
						#region 申报信息表数据同步
						joObjectInvoker = YCSBInterfaceLogic.YSB_LIST(uid, sbym, ysbType, pageTotalNum.ToString(), pageCurIndex.ToString());
						if (joObjectInvoker != null)
						{
							JObject joObjectInvoker1 = JObject.Parse(joObjectInvoker["invoker"].ToString());
							JObject joObject = JObject.Parse(joObjectInvoker1["RTN"].ToString());
							//状态
							RtnStatusInfo RtnStatus = JsonConvert.DeserializeObject<RtnStatusInfo>(joObject["STATUS"].ToString());
							//数据项
							RtnDataInfo rtnData = JsonConvert.DeserializeObject<RtnDataInfo>(joObject["DATA"].ToString());
							// Only RTN_CODE 0000 counts as success; any other code ends the loop
							// by throwing.
							if (RtnStatus.RTN_CODE.Equals("0000"))
							{
								pageCurIndex++;
								lastRecordCount = Convert.ToInt32(rtnData.PAGE_TOTAL_NUM);
								JObject joinfoObject = JObject.Parse(joObjectInvoker1["SJJH"].ToString());
								if (joinfoObject["info"] != null)
								{
									JArray jsoninfo = JArray.Parse(joinfoObject["info"].ToString());
									if (jsoninfo.Count > 0)
									{
										foreach (var jsonitem in jsoninfo)
										{
											YcsblshInfo item = new YcsblshInfo();
											item.GUID = jsonitem["READID"].ToString();
											item.sb_pc = jsonitem["B_SBPCH"].ToString();
											item.sb_ym = jsonitem["B_SBYF"].ToString();
											item.shzt = jsonitem["SHZT"].ToString();
											item.shyy = jsonitem["SHYY"].ToString();
											item.filename = jsonitem["FILENAME"].ToString();
											// UPLOADTIME must parse as a date. Otherwise the
											// conversion throws, and the catch replaces the error
											// with the generic message.
											item.AddTime = Convert.ToDateTime(jsonitem["UPLOADTIME"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
											item.tabType = jsonitem["ZB"].ToString();
											string tabName = "";
											// A ZB value missing from the LCID enum map falls back
											// to the default table name chosen from ysbType.
											if (dicItem.TryGetValue(item.tabType, out tabName))
											{
												//表类型对应的申报信息表名称
												item.tabName = tabName;
											}
											else
											{
												item.tabName = itemTypeDefault;
											}

											item.ywlx = ywlx;
											item.uid = uid;
											// An empty string means no insert or update is needed,
											// so nothing is queued.
											String sql = GetYcsbYSOnlineSql(item);
											if (!string.IsNullOrEmpty(sql))
											{
												sqlList.Add(sql);
											}
										}
									}
								}
							}
							else
							{
								lastRecordCount = -1;
								string rtMsg = "";
								CommonFunctions.WriterTestLog("接口返回数据:" + RtnStatus.RTN_MSG);
								// Either of the two configured error texts maps to a fixed
								// ledger-system message. Other messages have the remote-call
								// prefixes stripped and 由于 put in front.
								if (RtnStatus.RTN_MSG.Contains(GlobalSystemParam.YcsbError1) || RtnStatus.RTN_MSG.Contains(GlobalSystemParam.YcsbError2))
								{
									//台账系统异常
									rtMsg = "由于云南省电子办税服务平台-云报获取台账系统异常暂无法获取数据，请稍后再试。";
								}
								else
								{
									rtMsg = RtnStatus.RTN_MSG.Replace("ERROR--有序调用远程WCF对象", "");
									rtMsg = rtMsg.Replace("IInterfaceService.callRemoteDataService异常:", "");
									rtMsg = "由于" + rtMsg;
								}
								isETaxThrowEx = true;
								throw new Exception(rtMsg);
							}
						}
						else
						{
							throw new Exception("由于云南省电子办税服务平台-云报接口程序返回空数据值，请检查接口配置或参数是否正确。");
						}
						#endregion
					}
				}
				if (sqlList != null && sqlList.Count > 0)
				{
					// Queued statements run only after every page has been read, so a failure on a
					// later page leaves the local table unchanged.
					dataOperate.ExcuteSql(sqlList);
				}
			}
			catch (Exception ex)
			{
				CommonFunctions.WriteExceptionLog(ex, "测试输出:GetYcsblshInfoYSOnline");
				// Errors from the remote side, the empty-data case and errors raised with the
				// e-tax flag keep their message; anything else becomes the empty-data message.
				if (ex.Message.Contains("云报接口程序返回空数据值") || ex.Message.Contains("由于云南省电子办税服务平台-云报第三方系统") || (isETaxThrowEx != false || ex.Message.Contains("由于云报系统接口获取数据异常，暂无法查询指定数据，业务直接发起!")))
				{
					throw ex;
				}
				else
				{
					throw new Exception("由于云南省电子办税服务平台-云报接口程序返回空数据值，请检查接口配置或参数是否正确。");
				}
			}
			// The result is read from the local table using the caller's condition, paging and
			// ordering, not taken from the remote response.
			return GetYcsblshInfoYSOnCondition(condition, null, pageSize, currentIndex, out recordOut, orderby);
		}

		/// <summary>
		/// 获取单个云报审批流程数据SQL
		/// </summary>
		public string GetYcsbYSOnlineSql(YcsblshInfo item)
		{
			// Returns insert SQL when no stored record exists for item. Returns update SQL when
			// the stored record differs and is still in one of the two pending states, and an
			// empty string otherwise.
			string sql = "";
			string readid = string.Empty;
			IList<YcsblshInfo> ls_item = new List<YcsblshInfo>();
			// This local DataOperate hides the class member of the same name within this method.
			DataOperate dataOperate = new DataOperate();
			readid = "";
			string querySql = Format(GetYcsblshInfo(item, readid, " and uid=''"), item, GlobalSystemParam.Cpcode);
			ls_item = dataOperate.DataTableToList<YcsblshInfo>(dataOperate.SqlQuery(querySql, GetYcsblshInfoValues(item, readid, GlobalSystemParam.Cpcode)).Tables[0]);
			if (ls_item == null || ls_item.Count <= 0)//没有数据
			{
				sql = Insert_ycsb_YSB_Query(item.ywlx, item.GUID, item.sb_ym, item.tabType, item.tabName, item.sb_pc, item.shzt, item.shyy, item.filename, item.AddTime, item.uid, item.formatid);

			}
			else if (!ls_item[0].Equals(item))
			{
				// Records whose stored shzt is 正在处理 or 未处理 are updated, keyed by the stored GUID.
				// Any other status keeps the stored record and the method returns an empty string.
				if (ls_item[0].shzt == "正在处理" || ls_item[0].shzt == "未处理")
				{
					sql = Update_ycsblshInfoByID(item, CommonEnum.OnlineUpdateType.BySBPCH, ls_item[0].GUID);
				}
			}
			return sql;
		}

		#endregion
	}
}
