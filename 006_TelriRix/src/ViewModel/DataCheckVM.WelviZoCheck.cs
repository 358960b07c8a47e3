/*
 * Downloads detail rows for the declaration check, turns them into a batch of statement texts and
 * runs that batch, reporting progress and outcome through ShowCheckText, CheckBgdStatus, errorCode
 * and the state that SetItemState sets. Only one path ends in Succeed: a non-empty row list whose
 * batch is non-empty and that declarationQuery.UserDefineExecute reports as executed. Every other
 * exit ends in Error with ItemState.Failed. The batch puts one head statement, built from all
 * rows' GetBgdNo2 values, before one statement per row. Every value passes through EscapeSqlValue
 * before it is formatted in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using ETRIMP_BusinessLogic;
using DetailEntities.SC;
using Entities;
using MiroMex;
using ElraDor.ResourceDic.Helper;
using TelriRix.Model;
using ElraDor.Helper;
using System.Threading;
using System.Windows;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        /// <summary>
        /// Converts the value to text, with null giving "", and replaces each occurrence of quote
        /// with escapedQuote. The StringBuilder arguments passed below are converted to their
        /// current text.
        /// </summary>
        private static string EscapeSqlValue(object value, string quote, string escapedQuote)
        {
            string text = Convert.ToString(value) ?? "";
            return text.Replace(quote, escapedQuote);
        }

        /// <summary>
        /// Application.Current.Dispatcher.Invoke runs the assignment on the UI dispatcher and waits
        /// for it, so ufomarker.StatementState has been set when this method returns.
        /// </summary>
        private void SetItemState(ItemState state)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                ufomarker.StatementState = state;
            }), new object[0]);
        }

        /// <summary>
        /// 服务校验申报完美查询结果
        /// </summary>
        public void CheckWelviZoGetBbgd()
        {
            #region MyRegion

            IsOpen_FlyBusinessRelated = false;
            CheckBgdItem = CheckBgdItem.ERP明细;
            CheckBgdStatus = Model.CheckBgdStatus.Proceed;
            ShowCheckText = (string)GetResourceString(41620);
            // The Proceed status and the step text are already set before this pause and the
            // download that follows.
            Thread.Sleep(checkSleepMilliseconds);

            var result = checkPlatformProcessing.XtaiDownLoadMXToDQ();
            // errorCode stays 0 on every exit before rows are parsed; the row-count assignment
            // further down is the only place that raises it.
            errorCode = 0;
            // ResultMsg is checked first. A result holding both ResultMsg and DataTable still ends
            // as an error, with the message appended to the resource text.
            if (result.ContainsKey("ResultMsg"))
            {
                ShowCheckText = (string)GetResourceString(41652) + result["ResultMsg"].ToString();
                CheckBgdStatus = Model.CheckBgdStatus.Error;
                SetItemState(ItemState.Failed);
                return;
            }
            if (!result.ContainsKey("DataTable"))
            {
                ShowCheckText = UcResource.AppPromptMsg_ResultNullContents;
                CheckBgdStatus = Model.CheckBgdStatus.Error;
                SetItemState(ItemState.Failed);
                return;
            }
            var dqmodel = result["DataTable"] as DQReturnEntity;
            if (dqmodel == null)
            {
                ShowCheckText = UcResource.AppPromptMsg_ResultNull;
                CheckBgdStatus = Model.CheckBgdStatus.Error;
                SetItemState(ItemState.Failed);
                return;
            }
            // A null resultList, a null or empty parsed list, an empty batch or a false execute
            // result all fall through to the shared failure at the end.
            if (dqmodel.resultList != null)
            {
                // resultList is turned into text with ToString and then parsed again as a JSON
                // array of deqckmx_info.
                var mxlist = JsonConvert.DeserializeObject<List<deqckmx_info>>(dqmodel.resultList.ToString());
                if (mxlist != null && mxlist.Count > 0)
                {
                    // The row count is set here, before execution, so errorCode keeps it even when
                    // the batch later fails.
                    errorCode = mxlist.Count;
                    StringBuilder stringBuilderHead = new StringBuilder();
                    var list = new List<string>();
                    var executeList = new List<string>();
                    // The whole BusinessTypeCode table is read once and reused for every row's
                    // code lookup.
                    var allCode = declarationQuery.QueryData<BusinessTypeCode>("SELECT * FROM BusinessTypeCode").ToList();
                    string quote = (string)GetResourceString(19204);
                    string escapedQuote = (string)GetResourceString(19210);

                    foreach (var item in mxlist)
                    {
                        stringBuilderHead.Append(string.Format((string)GetResourceString(2794), EscapeSqlValue(GetBgdNo2(item), quote, escapedQuote)));

                        // GetHwlxCode may hold several codes separated by commas. Each code is
                        // matched against ywlxcode with exact, case-sensitive Equals, and codes
                        // with no row are skipped. Each name found is appended after the text of
                        // GetResourceString(1048). For codes "A,B" with only A in the table,
                        // nameBuilder gets that text followed by A's name.
                        StringBuilder codeBuilder = new StringBuilder((string)GetHwlxCode(item) ?? "");
                        StringBuilder nameBuilder = new StringBuilder("");
                        if (codeBuilder.Length > 0)
                        {
                            string[] headEntBusTypes = codeBuilder.ToString().Split(',');
                            foreach (string headEntBusType in headEntBusTypes)
                            {
                                var code = allCode.Where(a => a.ywlxcode.Equals(headEntBusType));
                                if (code.Any())
                                {
                                    nameBuilder.Append((string)GetResourceString(1048) + GetBusinessTypeName(code.First()));
                                }
                            }
                            if (nameBuilder.Length > 0)
                            {
                                // Drops the first character of the joined names, which comes from
                                // the text placed before the first name.
                                nameBuilder.Remove(0, 1);
                            }
                        }

                        // The invoice number is cut to its first 30 characters before quotes are
                        // replaced, so the cut counts characters of the unescaped text.
                        string invoiceNo = (string)GetInvoiceNo(item);
                        list.Add(string.Format((string)GetResourceString(41782),
                            Guid.NewGuid(),
                            EscapeSqlValue(GetBgdNo2(item), quote, escapedQuote),
                            invoiceNo.Length > 30 ? invoiceNo.Substring(0, 30).Replace(quote, escapedQuote) : invoiceNo.Replace(quote, escapedQuote),
                            EscapeSqlValue(codeBuilder, quote, escapedQuote),
                            EscapeSqlValue(nameBuilder, quote, escapedQuote),
                            EscapeSqlValue(GetBtsSp(item), quote, escapedQuote),
                            EscapeSqlValue(GetYbAmount(item), quote, escapedQuote),
                            EscapeSqlValue(GetUsdRate(item), quote, escapedQuote),
                            EscapeSqlValue(GetYbRate(item), quote, escapedQuote)));
                    }

                    // The head statement exists only when rows were appended. The first character
                    // of the joined numbers is removed before formatting, and the head is placed
                    // ahead of the row statements in the list.
                    if (stringBuilderHead.Length > 0)
                    {
                        executeList.Add(string.Format((string)GetResourceString(42112), stringBuilderHead.Remove(0, 1)));
                    }
                    executeList.AddRange(list);

                    // Success needs a non-empty batch and a true result from UserDefineExecute;
                    // anything else drops to the failure below.
                    if (executeList.Count > 0 && declarationQuery.UserDefineExecute(executeList))
                    {
                        CheckBgdStatus = Model.CheckBgdStatus.Succeed;
                        SetItemState(ItemState.Succeed);
                        return;
                    }
                }
            }

            ShowCheckText = UcResource.AppPromptMsg_ResultNull;
            CheckBgdStatus = Model.CheckBgdStatus.Error;
            SetItemState(ItemState.Failed);
            #endregion

        }
    }
}
