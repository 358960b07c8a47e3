/*
 * Validates and saves commodity-code edits held in three item collections. SaveCheck passes only
 * when no item in the Kzm collection matches IsEmptyCodeAndName and no item in the Cmdy collection
 * matches IsEmptyOrZeroAmount. UpdateCmcodeData turns each bgd_no key of every item into one
 * statement string through customerDeclarationQuery.Update_kjdl_Info. It sends the whole list in a
 * single UserDefineExecute call, clears the paged collections on the dispatcher, and records the
 * outcome in SelectItemState. The three cached lookups are nulled after every save attempt,
 * whether it succeeds, fails or throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using ElraDor.Helper;
using MiroMex;
using EvmeBex;
using TelriRix.Model;
using EditNx = ElraDor.ResourceDic.Helper.ItemState;

namespace TelriRix.ViewModel
{
    public partial class ExportAgentProveConfirmVM : ObservableObject
    {
        #region Method
        /// <summary>
        /// Returns false if either check finds a match; with both collections empty it returns
        /// true.
        /// </summary>
        public bool SaveCheck()
        {
            // The count of matches must be zero; for example, one matching Kzm item gives 1 <= 0,
            // which is false.
            bool result = CollectionsKzm_Cmcode.Count(IsEmptyCodeAndName) <= 0;
            if (CollectionsCmdy_Cmcode.Count(IsEmptyOrZeroAmount) > 0)
            {
                result = false;
            }
            return result;
        }


        /// <summary>
        /// Returns true when the batch executes, or when there is nothing to write; returns false
        /// if the execute call reports failure.
        /// </summary>
        public bool UpdateCmcodeData()
        {
            bool result = false;
            string operCode = string.Empty;
            List<string> dataCollections = new List<string>();
            string tempJson = string.Empty;

            try
            {
                operCode = "update_data"; // 更新数据	
                //1预先商品归类数据更新
                if (CollectionsKzm_Cmcode.Count > 0)
                {
                    foreach (var item in CollectionsKzm_Cmcode)
                    {
                        foreach (var key in item.bgd_no.Keys)
                        {
                            // Only the part of the key before its first comma is passed; a key
                            // without a comma is passed whole.
                            dataCollections.Add(customerDeclarationQuery.Update_kjdl_Info(operCode,
                                                                                    item.sheet_no,
                                                                                    item.cus_no,
                                                                                    key.Split(',')[0],
                                                                                    String.Empty,
                                                                                    item.bgd_tm).ToString());
                        }
                    }
                }

                //2商品正式商品编码数据更新
                if (CollectionsSub_Cmcode.Count > 0)
                {
                    foreach (var item in collectionsSubCmcode)
                    {
                        foreach (var key in item.bgd_no.Keys)
                        {
                            // Builds the same per-key statement as the first block, using the same
                            // six-argument overload.
                            dataCollections.Add(customerDeclarationQuery.Update_kjdl_Info(operCode,
                                                                                    item.sheet_no,
                                                                                    item.cus_no,
                                                                                    key.Split(',')[0],
                                                                                    String.Empty,
                                                                                    item.bgd_tm).ToString());
                        }
                    }
                }

                //3商品确认商品编码数据更新
                if (CollectionsCmdy_Cmcode.Count > 0)
                {
                    string str_new_value = "new_value";
                    foreach (var item in cmdyCmcodeItems)
                    {
                        foreach (var key in item.bgd_no.Keys)
                        {
                            str_new_value = new DataOperationFunctions().ChangeSpStrForSql(str_new_value);
                            // This overload takes the item's descriptive fields. Its fourth
                            // argument joins the key's second comma segment with the value stored
                            // under that key, so key "A,B" with value "7" gives "B7". A key
                            // without a comma makes Split(',')[1] throw, which lands in the catch
                            // below.
                            dataCollections.Add(customerDeclarationQuery.Update_kjdl_Info("",
                                                                                    "",
                                                                                    str_new_value,
                                                                                   (key.Split(',')[1]) + item.bgd_no[key],
                                                                                    item.g_name,
                                                                                    item.g_model,
                                                                                    item.origin_place,
                                                                                    item.duty_rate,
                                                                                    item.origin_pref,
                                                                                    item.gds_info_url,
                                                                                    item.bgd_tm,
                                                                                    item.sheet_no).ToString());
                        }
                    }
                }

                if (dataCollections.Count > 0)
                {
                    // All statements go out in one call, so success or failure is reported for the
                    // batch as a whole.
                    result = customerDeclarationQuery.UserDefineExecute(dataCollections);
                    if (result)
                    {
                        // Invoke runs ClearPagedCollections on the dispatcher thread and blocks
                        // until it finishes, so the collections are cleared before the state is
                        // set.
                        newDispatcher.Invoke(new Action(ClearPagedCollections));

                        SelectItemState = EditNx.已处理;
                    }
                    else
                    {
                        SelectItemState = EditNx.处理失败;
                    }
                }
                else
                {
                    // When no collection yields a key, nothing is sent and the save still counts
                    // as processed.
                    SelectItemState = EditNx.已处理;
                    result = true;
                }

            }
            catch (Exception ex)
            {
                // The state is marked failed before rethrowing; the new exception carries the
                // original's full text as its message and keeps it as the inner exception.
                SelectItemState = EditNx.处理失败;
                throw new Exception(ex.ToString(), ex);
            }
            finally
            {
                // This runs on success, failure and exception alike, so these caches never outlive
                // a save attempt.
                customsInfos = null;
                declarationInfoCacheC = null;
                declarationInfoCacheB = null;
            }
            return result;
        }

        #endregion

    }
}
