/*
 * Runs the zero-tax-rate declaration check for the status ball BallEntity7 and fills that ball's
 * detail list. The ball is first shown running in green. Unless this is a zero declaration, the
 * day's zero-rate rows are loaded through sqm64OQ4LTr.ZeroTaxRateDataCheckCreate, their serial
 * numbers are appended to the shared infoCollections, and the ball turns red if no table or any
 * rows came back. A green result lists eight per-system success lines and, when a CO04 control
 * entry exists, may turn orange and offer a resend command; a red result shows the gathered error
 * text and a logistics-view command. Cancellation is checked between stages, and a final red ball
 * cancels the shared CancellationToken.
 */
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using ElraDor.Helper;
using System.Windows;
using ElraDor;
using WelveLio;
using System.Windows.Forms;
using CylaVio;
using Newtonsoft.Json;
using ETRIMP_InterfaceClassLibraryLogic;
using CaldaNia;
using Newtonsoft.Json.Linq;
using Microsoft.Reporting.WinForms;
using DetailEntities;
using Entities.PlatFormEntities;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ProduceAutotrophyViewModel : CheckDataBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZeroTaxRateCheck(CancellationTokenSource CancellationTokenNew)
        {
            // Built locally and only handed to BallEntity7.ItemsSource at the end of the try or in
            // the catch, so an early cancel return leaves the ball's previous list in place.
            ObservableCollection<BallInformationDataBase> collection = new ObservableCollection<BallInformationDataBase>();
            try
            {
                ChangeBallActionAndColor(BallEntity7, ActionEnum.Go, BallColorEnum.Green);
                System.Threading.Thread.Sleep(1000);
                StringBuilder stringBuilder = new StringBuilder();
                string declaraTime = string.Empty;
                // Starts green; later steps only move it to red or orange, and the branch after
                // the fetch reads this field to choose what to show.
                _ballColorEnum = SetBallColor(BallEntity7, BallColorEnum.Green);
                if (CheckCancel(CancellationTokenNew)) return;
                // Called with infoCollections before this check appends anything to it.
                NumberToRepeat(infoCollections);
                if (!isZeroDeclaration)
                {
                    DataTable informationTable;
                    // todayNotDeclared runs first when IsNoReport is set, but the fetch below
                    // still runs either way.
                    if (IsNoReport)
                    {
                        todayNotDeclared();
                    }
                    informationTable = sqm64OQ4LTr.ZeroTaxRateDataCheckCreate(DateOfIssue);
                    try
                    {
                        // A null table is the only case that writes this message; the message
                        // waits in stringBuilder for the red branch further down.
                        if (informationTable == null)//当日没有抓取数据
                        {
                            ErrorMsg(stringBuilder, "目前没有抓取到当日的零税率申报数据");
                            _ballColorEnum = SetBallColor(BallEntity7, BallColorEnum.Red);
                        }
                        else
                        {
                            // An empty table adds nothing and leaves the ball green; any row at
                            // all leads to the red colour set after this block.
                            if (informationTable.Rows.Count > 0)
                            {
                                foreach (DataRow dataRow in informationTable.Rows)
                                {
                                    SerialNumberToRepeatEntity SerialNumberRepat = new SerialNumberToRepeatEntity();
                                    // Enum.Parse throws if the InfoType text names no member of
                                    // InfoTableNames; the inner finally still disposes the table
                                    // and the outer catch turns the ball red.
                                    SerialNumberRepat.InfoType = (InfoTableNames)Enum.Parse(typeof(InfoTableNames), dataRow["InfoType"].ToString());
                                    SerialNumberRepat.DetailSerialNumber = dataRow["SerialNumber"].ToString();
                                    SerialNumberRepat.BillNo = dataRow["BillNo"].ToString();
                                    SerialNumberRepat.Serialnumbersub = dataRow["Serialnumbersub"].ToString();
                                    infoCollections.Add(SerialNumberRepat);
                                }
                                // Only the first row's DeclareTime is kept; it is passed with the
                                // red entry and stays empty when the table was null.
                                declaraTime = informationTable.Rows[0]["DeclareTime"].ToString();
                                // Both tests scan the whole infoCollections, including entries
                                // added before this check, so both messages can be written in one
                                // run.
                                if (infoCollections.Where(w => w.InfoType == InfoTableNames.私人物品携运出口申报单).Count() > 0)
                                {
                                    ErrorMsg(stringBuilder, "成功抓取到所有类型的零税率申报[其中包含私人物品未确认的数据]");
                                }
                                if (infoCollections.Where(w => w.InfoType != InfoTableNames.私人物品携运出口申报单).Count() > 0)
                                {
                                    ErrorMsg(stringBuilder, "成功抓取到所有类型的零税率申报[其中包含私奔物品未转关的数据]");

                                }
                                // Deferred query: it runs again on each ToList call. Rows of the
                                // given InfoType are grouped on Billno plus Serialnumbersub, so
                                // three rows sharing one pair yield a single entry.
                                var SNTR =
                                    from P in informationTable.AsEnumerable()
                                    where P.Field<InfoTableNames>("InfoType") == InfoTableNames.免税店抓取进仓数据
                                    group P by new { SerialNumber = P.Field<string>("Billno"), Serialnumbersub= P.Field<string>("Serialnumbersub") } into g
                                    select new
                                    {
                                        SerialNumber = g.Key.SerialNumber,
                                        Serialnumbersub = g.Key.Serialnumbersub
                                    };

                                if (SNTR.ToList().Count > 0)
                                {
                                    var dynamiclist = SNTR.ToList();
                                    // These entries carry only BillNo and Serialnumbersub;
                                    // InfoType and DetailSerialNumber keep their default values.
                                    dynamiclist.ForEach(p => infoCollections.Add(new SerialNumberToRepeatEntity()
                                    {
                                        BillNo = p.SerialNumber,
                                        Serialnumbersub= p.Serialnumbersub,

                                    }));
                                }
                                // The ball turns red for any non-empty table, whatever InfoType
                                // values it held.
                                _ballColorEnum = SetBallColor(BallEntity7, BallColorEnum.Red);
                            }
                        }
                    }
                    finally
                    {
                        #region  因为IDisposable,因此释放资源
                        // Runs even when row parsing throws, so the table is released before the
                        // exception reaches the outer catch.
                        if (informationTable != null)
                        {
                            informationTable.Dispose();
                        }
                        #endregion
                    }
                }
                // The outer finally still runs after this return, but its own cancel check skips
                // finishing the ball.
                if (CheckCancel(CancellationTokenNew)) return;

                if (_ballColorEnum == BallColorEnum.Green)
                {
                    // For a zero declaration no query runs and each line shows fixed text;
                    // otherwise each line queries CheckTenthBillData for one storage system on
                    // DateOfIssue.
                    collection.Add(NewBallInformationData("5年以上无操作类企业状态核查正常", !isZeroDeclaration ? GreeSuccess(reportCheckLogic.CheckTenthBillData(DateOfIssue, "存储系统02").ToString()) : "零申报无数据", BallColorEnum.Green, null));
                    collection.Add(NewBallInformationData("上月零税率申报（含退税）比对情况正常", !isZeroDeclaration ? GreeSuccess(reportCheckLogic.CheckTenthBillData(DateOfIssue, "存储系统05").ToString()) : "零申报无数据", BallColorEnum.Green, null));
                    collection.Add(NewBallInformationData("零税率进销差异检查正常", !isZeroDeclaration ? GreeSuccess(reportCheckLogic.CheckTenthBillData(DateOfIssue, "存储系统06").ToString()) : "零申报无数据", BallColorEnum.Green, null));
                    collection.Add(NewBallInformationData("零税率清单核注正常", !isZeroDeclaration ? GreeSuccess(reportCheckLogic.CheckTenthBillData(DateOfIssue, "存储系统07").ToString()) : "零申报无数据", BallColorEnum.Green, null));
                    collection.Add(NewBallInformationData("异常零税申报单证检查正常", !isZeroDeclaration ? GreeSuccess(reportCheckLogic.CheckTenthBillData(DateOfIssue, "存储系统08").ToString()) : "零申报无数据", BallColorEnum.Green, null));
                    collection.Add(NewBallInformationData("批量零税率总份数比对正常", !isZeroDeclaration ? GreeSuccess(reportCheckLogic.CheckTenthBillData(DateOfIssue, "存储系统09").ToString()) : "零申报无数据", BallColorEnum.Green, null));
                    collection.Add(NewBallInformationData("批量零税率进销差异检查正常", !isZeroDeclaration ? GreeSuccess(reportCheckLogic.CheckTenthBillData(DateOfIssue, "存储系统03").ToString()) : "零申报无数据", BallColorEnum.Green, null));
                    collection.Add(NewBallInformationData("批量零税率免税店情况检查正常", !isZeroDeclaration ? GreeSuccess(reportCheckLogic.CheckTenthBillData(DateOfIssue, "存储系统04").ToString()) : "零申报无数据", BallColorEnum.Green, null));
                    // Only the first CO04 entry is used; its Begindate and Enddate, passed through
                    // LRate, bound the three queries below.
                    if (ETRIMP_Common.GlobalSystemParam.SysinfKZList != null && ETRIMP_Common.GlobalSystemParam.SysinfKZList.Where(k => k.ControlTypeCode == "CO04").Count() > 0)
                    {
                        var SysinfKZList = ETRIMP_Common.GlobalSystemParam.SysinfKZList.Where(k => k.ControlTypeCode == "CO04");
                        DateTime start = LRate(SysinfKZList.First().Begindate), end = LRate(SysinfKZList.First().Enddate);
                        int A = 0, B = 0, C = 0;
                        // The parameter string is built as "@DateOfIssue" + DateOfIssue + "@TD" +
                        // start + "@TD1" + end + "END", with both dates in yyyy-MM-dd form; A
                        // becomes the number of rows returned.
                        List<SerialNumberToRepeatEntity> listTen = new List<SerialNumberToRepeatEntity>(reportCheckLogic.QueryFieldTable<SerialNumberToRepeatEntity>("存储系统02", "SelectDeclareTen", "@DateOfIssue" + DateOfIssue + "@TD" + start.ToString("yyyy-MM-dd") + "@TD1" + end.ToString("yyyy-MM-dd") + "END"));
                        if (listTen != null && listTen.Count() > 0)
                        {
                            A = listTen.Count();
                        }
                        List<SerialNumberToRepeatEntity> listTenMore = new List<SerialNumberToRepeatEntity>(reportCheckLogic.QueryFieldTable<SerialNumberToRepeatEntity>("存储系统08", "SelectDeclareTenMore", "@DateOfIssue" + DateOfIssue + "@TD" + start.ToString("yyyy-MM-dd") + "@TD1" + end.ToString("yyyy-MM-dd") + "END"));
                        if (listTenMore != null && listTenMore.Count() > 0)
                        {
                            B = listTenMore.Count();
                        }
                        List<SerialNumberToRepeatEntity> listBILL = new List<SerialNumberToRepeatEntity>(reportCheckLogic.QueryFieldTable<SerialNumberToRepeatEntity>("存储系统03", "SelectDeclareTenMore", "@DateOfIssue" + DateOfIssue + "@TD" + start.ToString("yyyy-MM-dd") + "@TD1" + end.ToString("yyyy-MM-dd") + "END"));
                        if (listBILL != null && listBILL.Count() > 0)
                        {
                            C = listBILL.Count();
                        }
                        // Any hit in the three queries counts: for example A=0, B=2 and C=0 give
                        // 2, so the ball turns orange and the free-field line is put first, ahead
                        // of the eight success lines.
                        if (A + B + C > 0)
                        {
                            _ballColorEnum = SetBallColor(BallEntity7, BallColorEnum.Orange);
                            collection.Insert(0, NewBallInformationData("自由位填写数据抓取", "", BallColorEnum.Orange, null));
                            BallEntity7.BallCommandVisibility = Visibility.Visible;
                            BallEntity7.BallCommandContent = "自由位填写报文重新下发";
                            // The command is only stored here and runs when the ball's button is
                            // clicked; each click builds a new message with a fresh Guid in its
                            // ID.
                            BallEntity7.BallCommandClick = new RelayCommand(() =>
                            {
                                FreePositionMessaging free = new FreePositionMessaging();
                                APIGate.APIServerClient client = new APIGate.APIServerClient();
                                InslogRepositoryEntity entity = new InslogRepositoryEntity
                                {
                                    ID = $"{ApplicationName.XMWJK}|202907200000018|00001|{Guid.NewGuid().ToString()}",
                                    EnterpriseID = "QYID01",
                                    SystemID = "XMWJK",
                                    ModelID = "202907200000018",
                                    MessageType = "U05",
                                    OriMessage = free.sendtiendata(),
                                    StoreTime = DateTime.Now,
                                    Status = "0",
                                    WorkTypeID = "D02",
                                    SourceTarget = "ZEYSRepository",
                                    SourceTargetAddress = "204",
                                    DestinationTarget = "DUGeneration",
                                    DestinationTargetAddress = "UHFGTWCC",
                                    RouteType = "0",
                                    Version = "1.0.1"
                                };
                                // The entity is sent as JSON under the TRS key; the success alert
                                // below is shown only if this call returns without throwing.
                                client.APIServerAction(new APIGate.APIServerActionEnum?(APIGate.APIServerActionEnum.执行业务服务), "TRS", JsonConvert.SerializeObject(entity));
                                ETRIMP_ControlLibrary.Helper.NotifierHelper.TipWindowManager.ShowAlarmMessage("抓取自由位数据报文MQ发送成功");
                            });
                        }
                    }
                }
                else
                {
                    // stringBuilder holds whatever ErrorMsg wrote above; after a null table that
                    // is the no-data message, and after a non-empty table it holds the capture
                    // messages.
                    collection.Add(NewBallInformationData(stringBuilder.ToString(), "", BallColorEnum.Red, declaraTime));
                    BallEntity7.BallCommandVisibility = Visibility.Visible;
                    BallEntity7.BallCommandContent = "企业E链通查看物流信息";
                    // The E-link setting is read when the button is clicked, not when the check
                    // runs, so turning it on later takes effect without re-running the check.
                    BallEntity7.BallCommandClick = new RelayCommand(() => {if (ETRIMP_Common.GlobalSystemParam.GetSysinfKZ(EnterpriseKZEnumType.E链通开启及ip端口配置) == null)System.Windows.MessageBox.Show("该功能暂未开启，请先联系U3系统管理员开通此功能", "警告");    else{HADUOSHtml html = new HADUOSHtml();html.ShowDialog();}});
                }
                BallEntity7.ItemsSource = collection;
            }
            catch (Exception ex)
            {
                // Any exception in the check ends here: the ball turns red, the error is logged,
                // and the list is cleared and left with one line holding CatchErrorMsg.
                _ballColorEnum = SetBallColor(BallEntity7, BallColorEnum.Red);
                SendMonitorLog(ex, "交易执行情况-零税结果");
                ErrorCollectionClear(collection);
                collection.Add(NewBallInformationData(CatchErrorMsg, "", BallColorEnum.Red, null));
                BallEntity7.ItemsSource = collection;
            }
            finally
            {
                // Skipped after a cancel, so a cancelled check never marks the ball finished or
                // updates Captions.
                if (!CheckCancel(CancellationTokenNew))
                {
                    ChangeBallActionAndColor(BallEntity7, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);
                    // A red ball cancels the shared CancellationToken field, which is not the
                    // token passed in. It also resets the overall progress and caption so the
                    // whole run ends as failed.
                    if (DescriptionHelper.GetDescription(BallEntity7) == BallColorEnum.Red.ToString())
                    {
                        CancellationToken.Cancel();
                        IntegrationPlatViewModel.instance.InformationProc = 0.0;
                        IntegrationPlatViewModel.instance.Captions = "核查失败";
                    }
                }
            }
        }
    }
}
