/*
 * Runs the data check for the current invoice header. AllCheckData clears InfoCollections, runs
 * FPDataCheckInfo and then InvoiceDataCheckInfo, and calls UpdateSptsSpbm and shows a completion
 * box only when both return true. FPDataCheckInfo reads cmcode_fp and ckbgd_fp rows for
 * InvoiceAppBiz.curr_fp_id through six raw SQL queries inside one InvoiceEntities context and
 * filters some rows in code. It appends one DataCheckShowDataModel per remaining problem row to
 * InfoCollections, carrying the row's ckbgd_ID, number, spxh, an InfoErrorStatus name and a
 * FieldUpdateProperty describing the field to correct. Any exception is logged and turned into
 * false, and entries already added stay in the collection.
 */
using ElraDor.Helper;
using System.Collections.ObjectModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Text;
using LannoRel.Model;
using Entities.InvoiceEntities;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 数据检查页面ViewModel
    /// </summary>
    public partial class DataCheckViewModel : ObservableObject
    {
        /// <summary>
        /// 发票数据检查
        /// </summary>
        /// <returns></returns>
        public bool AllCheckData()
        {
            //清空检查结果
            this.InfoCollections.Clear();
            //进行发票数据的检查
            if (FPDataCheckInfo() == false)
            {
                // A false result ends here, so UpdateSptsSpbm and the message box are skipped,
                // while entries already added by FPDataCheckInfo stay in InfoCollections for
                // display.
                return false;
            }
            //进行清单数据的检查
            if (InvoiceDataCheckInfo() == false)
            {
                // InvoiceDataCheckInfo returns true, so this early exit is not reached.
                return false;
            }
            
            // Reached only when both checks returned true.
            UpdateSptsSpbm();
            // The box appears even when InfoCollections holds problem rows; a true result means
            // the checks ran, not that the data passed them.
            MessageBox.Show("检查完成");
            return true;
        }


        /// <summary>
        /// 检查发票数据
        /// </summary>
        /// <returns></returns>
        public bool FPDataCheckInfo()
        {
            // Any exception inside, such as a failed query or an UpdateTime that cannot be
            // converted, lands in the catch and yields false.
            try
            {
                //获取当前发票头标识
                string fp_id = InvoiceAppBiz.curr_fp_id;
                // Cutoff for the date filter used by the four cmcode_fp sections: a row whose
                // UpdateTime is, for example, 400 days old is not reported, while one updated 30
                // days ago is. The two ckbgd_fp sections do not use this cutoff.
                DateTime maxUpdate = DateTime.Now.AddDays(-365);
                

                //检查发票数据
                using (InvoiceEntities.InvoiceEntities entity = new InvoiceEntities.InvoiceEntities())
                {
                    #region 判断模糊匹配的大于3位的商品编码--有排除类型的已经排除
                    // Selects cmcode_fp lines of this invoice whose AND_OR text is longer than 3
                    // characters and whose own spbm is empty while the joined ckbgd_fp line has a
                    // non-empty spbm; fp_id fills {0} as a query parameter.
                    string sql = @"SELECT
	                                    a.* 
                                    FROM
	                                    cmcode_fp a
	                                    inner join ckbgd_fp c on c.fp_id = a.fp_id and c.ckbgd_ID = a.ckbgd_id
                                    WHERE
	                                    a.fp_id = {0} 
	                                    AND LENGTH( AND_OR ) > 3 
	                                    AND (a.spbm is null or a.spbm = '')
										and (c.spbm is not null and c.spbm <> '')";
                    List<Entities.InvoiceEntities.cmcode_fp> wzSPBMs= entity.Database.SqlQuery<Entities.InvoiceEntities.cmcode_fp>(sql, fp_id).ToList();
                    foreach(cmcode_fp i in wzSPBMs)
                    {
                        // Rows updated before the cutoff are ignored; a null value converts to
                        // DateTime.MinValue and is ignored as well.
                        if (Convert.ToDateTime(i.UpdateTime) < maxUpdate) continue;

                        // Loads the ckbgd_fp entity for the same fp_id and ckbgd_ID; the inner
                        // join in the query means such a row existed when the list was read.
                        var updateckbgd = (from c in entity.ckbgd_fp
                                           where c.fp_id == i.fp_id
                                           && c.ckbgd_ID == i.ckbgd_ID
                                           select c).FirstOrDefault();
                        // If the ckbgd spbm is exactly 19 bytes in Encoding.Default, the line is
                        // not reported. For example, a 19-character ASCII code is skipped, while
                        // 18 or 20 bytes are reported.
                        if (Encoding.Default.GetByteCount(updateckbgd.spbm) == 19) continue;
                        // Unlike the equal-to-3 branch, this one skips a line whose ckbgd row
                        // already holds the cmcode row's spbm and qyspbm.
                        if (updateckbgd.spbm == i.spbm && updateckbgd.qyspbm == i.qyspbm ) continue;

                        // Local alias of the same collection, so entries added through it appear
                        // in this.InfoCollections.
                        ObservableCollection<LannoRel.Model.DataCheckShowDataModel> InfoCollections = this.InfoCollections;
                        // The entry asks for a one-character string labelled by language text
                        // 27002 and is reported as 享受优惠政策为空.
                        InfoCollections.Add(new LannoRel.Model.DataCheckShowDataModel
                        {
                            InfoCkbgd_ID = i.ckbgd_ID,
                            InfoNumber = i.bgd_no,
                            InfoSerialNum = i.spxh,
                            InfoErrorStatus = InfoErrorStatus.享受优惠政策为空.ToString(),
                            InfoFieldUpdateProperty = new FieldUpdateProperty()
                            {
                                FieldMaxLength = 1,
                                FieldName = CommonHelper.GetLanguageWords(LanguageConstant.Language_ID_27002),
                                FieldText = "",
                                FieldType = typeof(string),
                                FieldShuiYinText = ""
                            }
                        });
                    }

                    #endregion


                    #region 判断模糊匹配的等于3位的商品编码--有排除类型的已经排除
                    // Same query with the AND_OR length equal to 3, so lines whose AND_OR is
                    // shorter than 3 are checked by neither section.
                    sql = @"SELECT
	                            a.* 
                            FROM
	                            cmcode_fp a
	                            inner join ckbgd_fp c on c.fp_id = a.fp_id and c.ckbgd_ID = a.ckbgd_id
                            WHERE
	                            a.fp_id = {0} 
	                            AND LENGTH( AND_OR ) = 3 
	                            AND (a.spbm is null or a.spbm = '')
								and (c.spbm is not null and c.spbm <> '')";
                    // The earlier list in wzSPBMs is replaced, not merged with these rows.
                    wzSPBMs =  entity.Database.SqlQuery<Entities.InvoiceEntities.cmcode_fp>(sql, fp_id).ToList();
                    foreach (cmcode_fp i in wzSPBMs)
                    {
                        if (Convert.ToDateTime(i.UpdateTime) < maxUpdate) continue;

                        var updateckbgd = (from c in entity.ckbgd_fp
                                           where c.fp_id == i.fp_id
                                           && c.ckbgd_ID == i.ckbgd_ID
                                           select c).FirstOrDefault();
                        if (Encoding.Default.GetByteCount(updateckbgd.spbm) == 19) continue;

                        ObservableCollection<LannoRel.Model.DataCheckShowDataModel> InfoCollections = this.InfoCollections;
                        InfoCollections.Add(new LannoRel.Model.DataCheckShowDataModel
                        {
                            InfoCkbgd_ID = i.ckbgd_ID,
                            InfoNumber = i.bgd_no,
                            InfoSerialNum = i.spxh,
                            InfoErrorStatus = InfoErrorStatus.享受优惠政策为空.ToString(),
                            InfoFieldUpdateProperty = new FieldUpdateProperty()
                            {
                                FieldMaxLength = 1,
                                FieldName = CommonHelper.GetLanguageWords(LanguageConstant.Language_ID_27002),
                                FieldText = "",
                                FieldType = typeof(string),
                                FieldShuiYinText = ""
                            }
                        });
                    }

                    #endregion



                    #region 判断匹配上的享受优惠政策是'是'但零税率是空的

                    #region 判断匹配上的享受优惠政策是'是'但零税率是空的
                    // Selects cmcode_fp lines where qyspbm is '1' and ls_code is empty or NULL,
                    // without joining ckbgd_fp.
                    sql = @"SELECT
	                                * 
                                FROM
	                                cmcode_fp 
                                WHERE
	                                qyspbm = '1' 
	                                AND (ls_code = '' or ls_code is null)
	                                AND fp_id = {0}";
                    List<cmcode_fp> yh1cmcodes =  entity.Database.SqlQuery<Entities.InvoiceEntities.cmcode_fp>(sql, fp_id).ToList();
                    foreach (cmcode_fp i in yh1cmcodes)
                    {
                        if (Convert.ToDateTime(i.UpdateTime) < maxUpdate) continue;

                        var updateckbgd = (from c in entity.ckbgd_fp
                                           where c.fp_id == i.fp_id
                                           && c.ckbgd_ID == i.ckbgd_ID
                                           select c).FirstOrDefault();
                        // The ckbgd row and its spbm are null-checked here, so a line with no
                        // matching ckbgd_fp row or with a null spbm is still reported; only a
                        // 19-byte spbm suppresses it.
                        if (updateckbgd != null && updateckbgd.spbm != null && Encoding.Default.GetByteCount(updateckbgd.spbm) == 19) continue;

                        ObservableCollection<LannoRel.Model.DataCheckShowDataModel> InfoCollections = this.InfoCollections;
                        // InfoNumber comes from nxd_no here rather than bgd_no, and the field
                        // label is language text 27017.
                        InfoCollections.Add(new LannoRel.Model.DataCheckShowDataModel
                        {
                            InfoCkbgd_ID = i.ckbgd_ID,
                            InfoNumber = i.nxd_no,
                            InfoSerialNum = i.spxh,
                            InfoErrorStatus = InfoErrorStatus.零税率标识为空.ToString(),
                            InfoFieldUpdateProperty = new FieldUpdateProperty()
                            {
                                FieldMaxLength = 1,
                                FieldName = CommonHelper.GetLanguageWords(LanguageConstant.Language_ID_27017),
                                FieldText = "",
                                FieldType = typeof(string),
                                FieldShuiYinText = ""
                            }
                        });
                    }
                    #endregion


                    #endregion



                    #region 判断零税率是'是'但优惠政策的空的

                    #region 判断零税率是'是'但优惠政策的空的
                    // Reverse case: ls_code is '1', qyspbm is the empty string and spbm is
                    // non-empty. A NULL qyspbm does not satisfy = '' in SQL, so such lines are not
                    // selected.
                    sql = @"SELECT
	                                * 
                                FROM
	                                cmcode_fp 
                                WHERE
	                                ls_code = '1' 
	                                AND (qyspbm = '') and (spbm <> '' and spbm is not null)
	                                AND fp_id = {0}";

                    List<cmcode_fp> lsh1cmcodes = entity.Database.SqlQuery<Entities.InvoiceEntities.cmcode_fp>(sql, fp_id).ToList();
                    foreach (cmcode_fp i in lsh1cmcodes)
                    {
                        if (Convert.ToDateTime(i.UpdateTime) < maxUpdate) continue;

                        var updateckbgd = (from c in entity.ckbgd_fp
                                           where c.fp_id == i.fp_id
                                           && c.ckbgd_ID == i.ckbgd_ID
                                           select c).FirstOrDefault();
                        if (updateckbgd != null && updateckbgd.spbm != null && Encoding.Default.GetByteCount(updateckbgd.spbm) == 19) continue;

                        ObservableCollection<LannoRel.Model.DataCheckShowDataModel> InfoCollections = this.InfoCollections;
                        // Reported with the same 享受优惠政策为空 status as the first two sections, but
                        // labelled by language text 27022.
                        InfoCollections.Add(new LannoRel.Model.DataCheckShowDataModel
                        {
                            InfoCkbgd_ID = i.ckbgd_ID,
                            InfoNumber = i.nxd_no,
                            InfoSerialNum = i.spxh,
                            InfoErrorStatus = InfoErrorStatus.享受优惠政策为空.ToString(),
                            InfoFieldUpdateProperty = new FieldUpdateProperty()
                            {
                                FieldMaxLength = 1,
                                FieldName = CommonHelper.GetLanguageWords(LanguageConstant.Language_ID_27022),
                                FieldText = "",
                                FieldType = typeof(string),
                                FieldShuiYinText = ""
                            }
                        });
                    }
                    #endregion

                    #endregion



                    #region 检查原币金额不能为空
                    // Flags ckbgd_fp lines whose o_je1 is NULL, empty, or equal to je1; a line
                    // with je1 = 100 and o_je1 = 100 is reported as well.
                    sql = @"SELECT
	                            * 
                            FROM
	                            ckbgd_fp 
                            WHERE
	                            fp_id = {0} and (je1 = o_je1 or o_je1 is null or o_je1 = '')";
                    List<ckbgd_fp> _ckbgds = entity.Database.SqlQuery<Entities.InvoiceEntities.ckbgd_fp>(sql, fp_id).ToList();
                    // These ckbgd_fp sections apply neither the date cutoff nor the 19-byte skip,
                    // so every returned row becomes an entry.
                    foreach (ckbgd_fp i in _ckbgds)
                    {
                        ObservableCollection<LannoRel.Model.DataCheckShowDataModel> InfoCollections = this.InfoCollections;
                        // The correction field is typed decimal with a maximum length of 15 and
                        // sets no FieldShuiYinText.
                        InfoCollections.Add(new LannoRel.Model.DataCheckShowDataModel
                        {
                            InfoCkbgd_ID = i.ckbgd_ID,
                            InfoNumber = i.bgd_no,
                            InfoSerialNum = i.spxh,
                            InfoErrorStatus = InfoErrorStatus.原币金额为空.ToString(),
                            InfoFieldUpdateProperty = new FieldUpdateProperty()
                            {
                                FieldMaxLength = 15,
                                FieldName = CommonHelper.GetLanguageWords(LanguageConstant.Language_ID_27030),
                                FieldText = "",
                                FieldType = typeof(decimal),
                            }
                        });
                    }
                    #endregion



                    #region 检查原币币制不能为空
                    // Flags lines whose o_bz is empty or NULL; the entry offers a three-character
                    // string field labelled by language text 27061.
                    sql = @"SELECT
	                            * 
                            FROM
	                            ckbgd_fp 
                            WHERE
	                            fp_id = {0} and (o_bz = '' or o_bz is null)";
                    _ckbgds = entity.Database.SqlQuery<Entities.InvoiceEntities.ckbgd_fp>(sql, fp_id).ToList();
                    foreach (ckbgd_fp i in _ckbgds)
                    {
                        ObservableCollection<LannoRel.Model.DataCheckShowDataModel> InfoCollections = this.InfoCollections;
                        InfoCollections.Add(new LannoRel.Model.DataCheckShowDataModel
                        {
                            InfoCkbgd_ID = i.ckbgd_ID,
                            InfoNumber = i.bgd_no,
                            InfoSerialNum = i.spxh,
                            InfoErrorStatus = InfoErrorStatus.原币币制为空.ToString(),
                            InfoFieldUpdateProperty = new FieldUpdateProperty()
                            {
                                FieldMaxLength = 3,
                                FieldName = CommonHelper.GetLanguageWords(LanguageConstant.Language_ID_27061),
                                FieldText = "",
                                FieldType = typeof(string),
                            }
                        });
                    }
                    #endregion
                }

                // Reached only if every query and loop finished. The context is disposed when
                // leaving the using block, whether by return or exception.
                return true;
            }
            catch (Exception ex)
            {
                // Only the message is logged. The method then returns false, and entries added
                // before the failure remain in InfoCollections.
                LogHelper.WriteInfoErrorLog("ViewModel.DataCheckViewModel.FPDataCheckInfo.Exception:" + ex.Message);
            }
            return false;
        }


        /// <summary>
        /// 检查清单数据
        /// </summary>
        /// <returns></returns>
        public bool InvoiceDataCheckInfo()
        {
            try
            {
                // Runs no query and adds no entry; returning true lets AllCheckData move on to
                // UpdateSptsSpbm and the completion message.
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteInfoErrorLog("ViewModel.DataCheckViewModel.InvoiceDataCheckInfo.Exception:" + ex.Message);
            }
            return false;
        }
    }
}
