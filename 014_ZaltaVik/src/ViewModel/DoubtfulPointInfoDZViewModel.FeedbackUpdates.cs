/*
 * Writes imported data into local tables. Update_vfp turns every row of a table into an insert,
 * adds column-adding statements for four fp tables, and runs them all as one batch.
 * Upd_fk_rdxx_xml reads one XML file, cleans it with DataColumn_Replace and DataColumn_Trim, and
 * merges its first row into the first fp_bg_sbbgb row. It then saves that row through Update, and
 * any exception is reported through OnError with a false result.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using OnlineDeclarationAppAppBizLogic;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;

namespace ZaltaVik.ViewModel
{
	public partial class DoubtfulPointInfoDZViewModel : ObservableObject
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Update_vfp(DataTable dt, string TabName, ref bool bTran)
		{
			// Every row is inserted whatever its RowState, unlike in Update, after
			// SetValueByTypeForFp has run on it. The column list comes from GetCurrentUserCN(dt)
			// and the values from GetRowValues, so the two lists have to line up column for
			// column.
			List<string> Sqls = new List<string>();
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				string text = string.Empty;
				DataRow dataRow = dt.Rows[i];
				SetValueByTypeForFp(dataRow);
				string text4 = text;
				string[] array = new string[8];
				array[0] = text4;
				array[1] = " insert into ";
				array[2] = TabName;
				array[3] = " (";
				array[4] = tfi2wXBUYY.GetCurrentUserCN(dt);
				array[5] = ") values (";
				array[6] = tfi2wXBUYY.GetRowValues(dataRow);
				array[7] = ")";
				text = string.Concat(array);
				Sqls.Add(text);
			}
			// The column check looks at dt, not the stored table. The alter statement sits after
			// the inserts in the same list, so the inserts run before HTZSDDZ is added.
			if ((TabName == "fp_js_bgd" || TabName == "fp_sbbgb_bz") && !dt.Columns.Contains("HTZSDDZ"))
			{
				string text3 = string.Empty;
				text3 = text3 + " alter table " + TabName + " add HTZSDDZ varchar(200)";
				Sqls.Add(text3);
			}
			// For fp_bg_sbbgb and fp_ck_lw, one list entry holds three statements: add JSHTZMC,
			// then set both JSHTZMC and JSHTZDZ to empty strings in every row of the table.
			if ((TabName == "fp_bg_sbbgb" || TabName == "fp_ck_lw") && !dt.Columns.Contains("JSHTZMC"))
			{
				string sql_delById = string.Empty;
				sql_delById = sql_delById + " alter table " + TabName + " add JSHTZMC varchar(200)";
				sql_delById = sql_delById + " update " + TabName + " set JSHTZMC = ''";
				sql_delById = sql_delById + " update " + TabName + " set JSHTZDZ = ''";
				Sqls.Add(sql_delById);
			}
			// bTran carries the batch result, and QueryText runs only when it is true.
			bTran = tfi2wXBUYY.Get_Sql_Query(Sqls);
			if (bTran)
			{
				QueryText(dt);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Upd_fk_rdxx_xml(string xmlPath, bool rdxx_flag)
		{
			string text11;
			string text12;
			DateTime rKRQ;
			try
			{
				DataSet dataSet = new DataSet();
				DataTable dataTable = new DataTable();
				bool flag2 = false;
				// xmlPath is joined to the file name directly, so it must end with a separator.
				// The stream is closed in finally even when ReadXml fails.
				FileStream fileStream = new FileStream(xmlPath + "白名单证书银行统计表.xml", FileMode.Open);
				try
				{
					dataSet.ReadXml(fileStream);
				}
				finally
				{
					if (fileStream != null)
					{
						((IDisposable)fileStream).Dispose();
					}
				}
				DataSet dataSet2 = new DataSet();
				try
				{
					// Only the table named 白名单证书银行统计表.xsd is copied into dataSet2. Nothing more
					// happens unless it has at least one row, and only its first row r is used
					// after that.
					dataSet2.Merge(dataSet.Tables["白名单证书银行统计表.xsd"]);
					if (dataSet2 != null && dataSet2.Tables.Count != 0 && dataSet2.Tables[0].Rows.Count != 0)
					{
						foreach (DataColumn item in dataSet2.Tables[0].Columns)
						{
							// Columns are renamed through ChangeText before any name checks, so
							// the REMARK, FILENAME, IMPORTTIME and YYMM tests below see the
							// renamed names.
							item.ColumnName = ChangeText(item.ColumnName);
						}
						DataColumn_Replace(dataSet2.Tables[0]);
						DataRow r = dataSet2.Tables[0].Rows[0];
						// The merge runs only when REMARK, FILENAME or IMPORTTIME exists and is
						// blank in r; otherwise flag2 stays false. REMARK and FILENAME are then
						// renamed BZ and WJMC, and YYMM and a DateTime IMPORTTIME are added when
						// missing, so the loop below always meets both.
						if ((r.Table.Columns.Contains("REMARK") && r["REMARK"].ToString().Trim() == "") || (r.Table.Columns.Contains("FILENAME") && r["FILENAME"].ToString().Trim() == "") || (r.Table.Columns.Contains("IMPORTTIME") && r["IMPORTTIME"].ToString().Trim() == ""))
						{
							if (r.Table.Columns.Contains("REMARK")) r.Table.Columns["REMARK"].ColumnName = "BZ";
							if (r.Table.Columns.Contains("FILENAME")) r.Table.Columns["FILENAME"].ColumnName = "WJMC";
							if (!r.Table.Columns.Contains("YYMM"))
							{
								r.Table.Columns.Add(new DataColumn("YYMM"));
							}
							if (!r.Table.Columns.Contains("IMPORTTIME"))
							{
								r.Table.Columns.Add(new DataColumn("IMPORTTIME", typeof(DateTime)));
							}
							DataColumn_Trim(dataSet2.Tables[0]);
							DataSet dataSet3 = tfi2wXBUYY.Gk_XMLData_Query("fp_bg_sbbgb", "");
							try
							{
								// An empty fp_bg_sbbgb gets a new row stamped with today's
								// COLLECTION_DATE. Being Added, that row becomes an insert in
								// Update, while an existing first row becomes an update.
								if (dataSet3 != null && dataSet3.Tables.Count != 0)
								{
									if (dataSet3.Tables[0].Rows.Count > 0)
									{
										dataTable = dataSet3.Tables[0];
									}
									else
									{
										dataTable = dataSet3.Tables[0];
										DataRow newRow = dataTable.NewRow();
										newRow["COLLECTION_DATE"] = DateTime.Now.ToString("yyyy-MM-dd");
										dataTable.Rows.Add(newRow);
									}
									foreach (DataColumn item2 in dataSet2.Tables[0].Columns)
									{
										if (item2.ColumnName == "YYMM")
										{
											// YYMM is filled only when the stored value is blank.
											// A six-character incoming value wins. Otherwise YYMM
											// comes from fp_sbxx, or from ck_sbxx when the version
											// type is CK, and if that is not six characters
											// either, Sql_ExeScalar is called with today's date.
											// For example, an incoming four-character YYMM goes on
											// to the lookup.
											if (dataTable.Rows[0][item2.ColumnName].ToString() == "")
											{
												if (r[item2.ColumnName].ToString().Trim().Length == 6)
												{
													dataTable.Rows[0][item2.ColumnName] = r[item2.ColumnName].ToString().Trim();
												}
												else
												{
													text12 = "";
													if (GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.CK)
													{
														text12 = tfi2wXBUYY.Get_FieldDynamicLengthIsZero("fp_sbxx", "YYMM", "");
													}
													else
													{
														text12 = tfi2wXBUYY.Get_FieldDynamicLengthIsZero("ck_sbxx", "YYMM", "");
													}
													if (text12.Length != 6)
													{
														rKRQ = DateTime.Now;
														text12 = tfi2wXBUYY.Sql_ExeScalar(rKRQ.ToString("yyyy-MM-dd"), -1);
													}
													dataTable.Rows[0][item2.ColumnName] = text12;
												}
											}
										}
										else if (item2.ColumnName == "IMPORTTIME")
										{
											// IMPORTTIME also fills only a blank stored value: the
											// incoming text first, else the largest IMPORTTIME
											// already in fp_bg_sbbgb, else the current time.
											if (dataTable.Rows[0][item2.ColumnName].ToString() == "")
											{
												if (r[item2.ColumnName].ToString().Trim().Length > 0)
												{
													dataTable.Rows[0][item2.ColumnName] = r[item2.ColumnName].ToString().Trim();
												}
												else
												{
													text11 = tfi2wXBUYY.Get_FieldMaxValue("IMPORTTIME", "fp_bg_sbbgb", new string[] { "1=1" });
													if (text11.Length <= 0)
													{
														rKRQ = DateTime.Now;
														text11 = rKRQ.ToString("yyyy-MM-dd HH:mm:ss");
													}
													dataTable.Rows[0][item2.ColumnName] = text11;
												}
											}
										}
										else if (r[item2.ColumnName].ToString() == "")
										{
											if (dataTable.Columns.Contains(item2.ColumnName))
											{
												if (dataTable.Columns[item2.ColumnName].DataType == typeof(DateTime))
												{
													dataTable.Rows[0][item2.ColumnName] = new DateTime(1900, 1, 1);
												}
												else
												{
													dataTable.Rows[0][item2.ColumnName] = r[item2.ColumnName];
												}
											}
										}
										else if (dataTable.Columns.Contains(item2.ColumnName))
										{
											if (dataTable.Columns[item2.ColumnName].DataType == typeof(string))
											{
												dataTable.Rows[0][item2.ColumnName] = r[item2.ColumnName].ToString().Trim();
											}
											else
											{
												dataTable.Rows[0][item2.ColumnName] = r[item2.ColumnName];
											}
										}
									}
									// Both user ids are set to admin before saving, and flag2
									// receives Update's batch result.
									dataTable.Rows[0]["CREATE_USERID"] = "admin";
									dataTable.Rows[0]["LAST_USERID"] = "admin";
									Update(dataTable.Rows[0].Table, "fp_bg_sbbgb", ref flag2);
									tfi2wXBUYY.Dosomething("fpbgsbbgb成功");
								}
							}
							finally
							{
								if (dataSet3 != null)
								{
									((IDisposable)dataSet3).Dispose();
								}
							}
						}
					}
				}
				finally
				{
					if (dataSet2 != null)
					{
						((IDisposable)dataSet2).Dispose();
					}
				}
				// false also comes back when an earlier check skips the save, so a false result
				// does not always mean an error was logged.
				return flag2;
			}
			catch (Exception ex)
			{
				OnError(ex, "白名单证书银行统计表-更新入库");
				return false;
			}
		}
	}
}
