/*
 * Checks a list of VAT invoices against a COM component and stores the details it returns.
 * HXFpInitialize initializes the component with account values from GlobalSystemParam, logs in,
 * and then calls QueryDzFpDetails. QueryDzFpDetails skips invoices already in the vatInvoice table
 * and queries each remaining one through DoWithTimeout on a fresh InvoiceHXDownLoad instance. That
 * instance's Do delegate points at the shared component's QueryFpMx, so each wait is capped at 180
 * seconds. Successful results are flattened into a DataTable and turned into SQL, and all
 * statements run in one batch at the end, with progress logged to a per-day file.
 */
using ETRIMP_Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Entities.YCSBEntities;
using Entities.InvoiceEntities;
using Entities;
namespace SeldaLix
{
    public  class InvoiceHXDownLoad
    {
        /// <summary>
        /// Starts signaled. DoWithTimeout resets it before each call, and the completion callback
        /// sets it whether the call succeeded or threw.
        /// </summary>
        private readonly ManualResetEvent resetEvent;
        /// <summary>
        /// Preset to true before each call so that a timeout and an exception both report true;
        /// only a completed EndInvoke clears it.
        /// </summary>
        private bool exceptionOccured;
        /// <summary>
        /// Holds the uint returned by the last completed Do call; it is written from the callback
        /// thread, not the caller's.
        /// </summary>
        private uint result;
        public InvoiceHXDownLoad.DoHandler Do = null;
        /// <summary>
        /// Matches component methods that take one JSON string and return a uint status code, where
        /// 0 is treated as success.
        /// </summary>
        public delegate uint DoHandler(string res);
        GalviLor.ValsaBexOcx galviLor;
        string path;
         [MethodImpl(MethodImplOptions.NoInlining)]
        public InvoiceHXDownLoad()
        {
            resetEvent = new ManualResetEvent(true);

            // Creates the COM component from its CLSID; each constructed instance creates its own.
            galviLor = (GalviLor.ValsaBexOcx)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("6F97B093-7690-470B-BA76-434699DCE3EE")));
            // The log file sits in the LogFile folder under the application base directory and is
            // named by the construction date in yyyy-MM-dd form.
            path =AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "LogFile\\" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt";
        }
         [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DoWithTimeout(TimeSpan timeSpan, string res)
        {
            if (Do == null)
                return false;
            resetEvent.Reset();
            this.exceptionOccured = true;
            // BeginInvoke runs Do asynchronously, and the lambda is the completion callback that
            // collects the return code and signals resetEvent.
            Do.BeginInvoke(res, (AsyncCallback)(o =>
            {
                try
                {
                    this.result = this.Do.EndInvoke(o);
                    this.exceptionOccured = false;
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, "调用参考");
                    this.exceptionOccured = true;
                }
                finally
                {
                    this.resetEvent.Set();
                }
            }), (object)null);
            // WaitOne returns false when the time span passes without the callback's Set, so a
            // still-running call is reported as failed here.
            if (!this.resetEvent.WaitOne(timeSpan, false))
            {
                this.exceptionOccured = true;
            }
            // True means a timeout or exception; false means Do completed and result is valid.
            return this.exceptionOccured;
        }
         [MethodImpl(MethodImplOptions.NoInlining)]
        public void DoSomething()
        {
            // Blocks the calling thread for two seconds.
            Thread.Sleep(new TimeSpan(0, 0, 0, 2));
        }
        /// <summary>
        /// 初始化调用接口
        /// </summary>
        /// <returns></returns>
         [MethodImpl(MethodImplOptions.NoInlining)]
        public string HXFpInitialize(List<VatInvoice> list)
        {
            InitInfo initInfo = new InitInfo();
            initInfo.taxNo = ETRIMP_Common.GlobalSystemParam.skpShxy_no;
            // The same tax number is used for both taxNo and authTaxNo.
            initInfo.authTaxNo = ETRIMP_Common.GlobalSystemParam.skpShxy_no;
            initInfo.appKey = ETRIMP_Common.GlobalSystemParam.client_id;
            initInfo.encKey = ETRIMP_Common.GlobalSystemParam.app_secret;
            initInfo.accToken = ETRIMP_Common.GlobalSystemParam.app_accessToken;

            string param = JsonConvert.SerializeObject(initInfo);
            // A nonzero code stops the sequence, and the component's last message becomes the
            // method's return value instead of a summary.
            uint retCode = galviLor.Initialize(param);
            if (retCode != 0)
            {
                CommonFunctions.WriterLog(DateTime.Now + "商户平台初始化错误：" + initInfo.taxNo, path);
                return this.galviLor.GetLastMsg();
            }
            //设置登录数据
            SKPInfo skpInfo = new SKPInfo();
            skpInfo.taxNo = ETRIMP_Common.GlobalSystemParam.skpShxy_no;
            skpInfo.area = ETRIMP_Common.GlobalSystemParam.HYTheAreaCode;
            skpInfo.password = ETRIMP_Common.GlobalSystemParam.skpPwd;

            param = JsonConvert.SerializeObject(skpInfo);
            // Login is attempted only after initialization returned 0.
            retCode = this.galviLor.Login(param);
            if (retCode != 0)
            {
                CommonFunctions.WriterLog(DateTime.Now + "商户平台登录错误：" + skpInfo.taxNo, path);
                return this.galviLor.GetLastMsg();
            }
            return QueryDzFpDetails(list);
        }

        /// <summary>
        /// 针对数据库票种核对处理
        /// </summary>
        /// <returns></returns>
         [MethodImpl(MethodImplOptions.NoInlining)]
        public string QueryDzFpDetails(List<VatInvoice> list)
        {
            int iNum = 0;
            int iElse = 0;
            InvoiceDataLogic logic = new InvoiceDataLogic();
            List<VatInvoice> listInvoieErr = new List<VatInvoice>();
            List<VatInvoice> listInvoieInit = new List<VatInvoice>();
            StringBuilder sbBuilder = new StringBuilder();
            foreach (VatInvoice item in list)
            {
                // The lookup key is invoice code followed by invoice number, with single quotes
                // doubled; code 1100 and number 0001 yield '11000001', followed by a comma.
                sbBuilder.Append(string.Format("'{0}',", (item.fp_dm + item.fp_no).Replace("'", "''")));
            }
            // The trailing comma is removed before building the IN list; an empty input list skips
            // the query and leaves listInvoieInit empty.
            if(sbBuilder.Length>0)
                listInvoieInit = new List<VatInvoice>(logic.QueryData<VatInvoice>("","select * from vatInvoice where fp_dm+fp_no in (" +sbBuilder.Remove(sbBuilder.Length-1,1).ToString()+
                    ")"));
            List<string> alreadyInitList = new List<string>();
            if (listInvoieInit != null && listInvoieInit.Count() > 0)
            {
                foreach (VatInvoice item in listInvoieInit)
                {
                    alreadyInitList.Add(item.fp_dm + item.fp_no);
                }
            }
            List<string> listSql = new List<string>();
            foreach (VatInvoice item in list)
            {
                try
                {
                    // Invoices already stored are skipped and counted in neither iNum nor iElse.
                    if (alreadyInitList.Contains(item.fp_dm + item.fp_no))
                        continue;
                    //构建查验明细请求参数
                    FPMXInfo fpmxInfo = new FPMXInfo();
                    fpmxInfo.invoiceCode = item.fp_dm;
                    fpmxInfo.invoiceNum = item.fp_no;
                    fpmxInfo.invoiceDate = item.kprq.ToString("yyyyMMdd");
                    fpmxInfo.taxNum = GlobalSystemParam.skpShxy_no;
                    fpmxInfo.noTaxAmount = item.je.ToString();
                    var req=fpmxInfo; //校验信息
		             string param = JsonConvert.SerializeObject(req); //JSON序列化
                    // A separate caller per invoice keeps this call's resetEvent and result apart
                    // from the outer instance.
                    var caller = new InvoiceHXDownLoad();
                    var timeSpan = new TimeSpan(0, 0, 0, 180, 0);
                    caller.Do = this.galviLor.QueryFpMx;
                    var timeout = caller.DoWithTimeout(timeSpan, param);
                    // The shared component must be idle before the next invoice is queried.
                    if (timeout)
                        caller.resetEvent.WaitOne();
                    // After a timeout this may hold the late call's code; the timeout check below
                    // is what rejects that case.
                    uint ret = caller.result;
                    // Success needs both a 0 status and completion within the time span.
                    if (ret == 0 && !timeout)
                    {
                        var strResult =galviLor.GetResult();
                        CommonFunctions.WriterLog(DateTime.Now +"发票：" + item.fp_dm + item.fp_no + " 查验核对成功,返回结果为：" + iNum.ToString(), path);
                        if (string.IsNullOrEmpty(strResult) || strResult.Length < 10)
                            CommonFunctions.WriterLog(DateTime.Now + "查验信息错误，返回结果为：" + strResult, path);
                        // The result is read as a JSON object whose items array becomes the table
                        // rows; each remaining top-level key is copied onto every row as a string
                        // column.
                        var dictObj = JsonConvert.DeserializeObject<Dictionary<string, object>>(strResult);
                        DataTable dst_w = JsonConvert.DeserializeObject<DataTable>(dictObj["items"].ToString());
                        dictObj.Remove("items");
                        foreach (var kv in dictObj)
                        {
                            int mark = 0;
                            // On a name clash the item's own value moves to a tax_ column and the
                            // top-level value takes its place; with je 100 in the row and je 113
                            // at the top level, tax_je becomes 100 and je becomes 113.
                            if (!dst_w.Columns.Contains(kv.Key))
                            {
                                dst_w.Columns.Add(kv.Key, typeof(string));
                                mark = 0;
                            }
                            else
                            {
                                dst_w.Columns.Add("tax_" + kv.Key, typeof(string));
                                mark = 1;
                            }

                            foreach (DataRow dr in dst_w.Rows)
                            {
                                if (mark == 0)
                                {
                                    dr[kv.Key] = (object)kv.Value; ;
                                }
                                else if(mark==1)
                                {
                                    dr["tax_" + kv.Key] = dr[kv.Key];
                                    dr[kv.Key] = (object)kv.Value;
                                }
                            }
                        }
                        // Statements from each successful invoice accumulate in listSql and are
                        // not executed until the loop ends.
                        if(listSql.Count>0)
                            listSql = listSql.Concat(logic.ProcessFpMxDt(dst_w)).ToList();
                        else
                            listSql = logic.ProcessFpMxDt(dst_w);
                        iNum++;
                        continue;
                    }
                    else
                    {
                        // Reached on a nonzero status or a timeout; the component's last message
                        // and the status code are recorded for this invoice.
                        string err_msg = galviLor.GetLastMsg();
                        listInvoieErr.Add(new Entities.InvoiceEntities.VatInvoice() { fp_dm = item.fp_dm, fp_no = item.fp_no,
                        details="，错误信息为:"+err_msg+"，返回值为:"+ret});
                      iElse++;
                      CommonFunctions.WriterLog(DateTime.Now + "发票：" + item.fp_dm + item.fp_no + " 查询接口失败,返回结果为：" + err_msg, path);
                    }
                }
                catch (Exception e) {
                    // An exception for one invoice, such as a parse failure, counts as a failure
                    // and the loop moves on to the next invoice.
                    iElse++;
                    CommonFunctions.WriteExceptionLog(e, "查询发票错误");
                }
            }
            if (listSql.Count() > 0)
            {
                CommonFunctions.WriteExceptionLog(new Exception("写入国信发票信息"), DateTime.Now.ToString());
                CommonFunctions.WriteExceptionLog(new Exception("写入国信发票sql文件信息"), DateTime.Now.ToString());
                // All collected SQL runs in one call, and nothing is written when no invoice
                // succeeded.
                int iSql = logic.ExcuteSql(listSql);
                CommonFunctions.WriteExceptionLog(new Exception(iSql.ToString()), DateTime.Now.ToString());
            }

            // The summary reports the input count, the successes in iNum, and the failures and
            // exceptions in iElse.
            return "本次写入国信发票共" + list.Count + "条,成功写入" + iNum + ",失败和已存在共" + iElse + "条记录";
        }
    }
}
