/*
 * Handles page commands for the foreign trade check page. One command checks the third column of
 * each row in YPxqavXQixg against the enterprise list for DateOfIssue and Batch, shows the entry
 * numbers with no match in a modal detail window, and then sets the final state of status balls 7
 * and 9. A second command opens the same window on ckfphEmptyList. A helper builds update
 * statements for declaration heads from their matching trade orders. The commands share
 * _ballColorEnum, which must hold a color before the ball-7 command runs, and that command reads
 * hhcbjcResult, which must already be filled.
 */
using DetailEntities.WM;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAutotrophyViewModel : ETRIMP_IntegrationPlatWPF.Model.CheckDataBase
    {
        /// <summary>
        /// 点击1
        /// </summary>
        public void HhcbCkxqPageCommand()
        {
            // This stays empty unless an exception is caught, so on success the finally block
            // gives ball 7 an empty item list.
            var _ballEntity = new ObservableCollection<BallInformationDataBase>();
            try
            {
                IList<ExportDetailDeclarationEntity> Entrys = reportCheckLogic.GetQksmTableData<ExportDetailDeclarationEntity>(DateOfIssue, Batch);//获取企业清单
                // The as casts yield null for a non-DataTable element, and reading Rows then
                // throws into the outer catch, which turns ball 7 red.
                var paList = (hhcbjcResult[2] as DataTable).Rows.Count;
                var ccfxList = (hhcbjcResult[3] as DataTable).Rows.Count;
                List<ExportDetailDeclarationEntity> ccsbList = new List<ExportDetailDeclarationEntity>();
                // Each row's column 2 is treated as an entry number, and only numbers with no
                // match in Entrys are kept. For example, rows A and B against a list holding only
                // A leave just B in ccsbList.
                foreach (DataRow item in YPxqavXQixg.Rows)
                {
                    var Data = new ExportDetailDeclarationEntity();
                    // With no enterprise list at all, every row is reported as unmatched, and the
                    // Where call below is never reached on null.
                    if (Entrys == null || Entrys.Count() == 0)
                    {
                        Data = new ExportDetailDeclarationEntity();
                        Data.EntryNumber = item[2].ToString();
                        ccsbList.Add(Data);
                        continue;
                    }
                    // This is a linear scan for each row. Duplicate unmatched rows each add their
                    // own entry.
                    if (Entrys.Where(i => i.EntryNumber == item[2].ToString()).Any()) { continue; }
                    else
                    {
                        Data = new ExportDetailDeclarationEntity();
                        Data.EntryNumber = item[2].ToString();
                        ccsbList.Add(Data);
                    }
                }
                // The window opens only when at least one entry number is unmatched.
                if (ccsbList != null && ccsbList.Count() > 0)
                {
                    // Invoke runs the window creation and the modal ShowDialog on the application
                    // dispatcher thread and blocks this method until the dialog closes.
                    var ores = System.Windows.Application.Current.Dispatcher;
                    ores.Invoke(new Action(() =>
                   {
                       try
                       {
                           var win = new WinExportViewDetails();
                           var winModel = win.DataContext as WinExportDetialViewModel;
                           // The grid is bound straight to the unmatched list, and Btn1 is hidden
                           // for this view.
                           winModel.WinDataList.ItemsSource = ccsbList;
                           winModel.Btn1.Visibility = System.Windows.Visibility.Collapsed;
                           winModel.Batch = Batch;
                           winModel.DateOfIssue = DateOfIssue;
                           win.ShowDialog();
                       }
                       catch (Exception ex) { }
                   }));
                }
            }
            catch (Exception e)
            {
                // On any failure ball 7 turns red, and its items are replaced by a single red
                // entry whose caption is CatchErrorMsg and whose value is empty.
                _ballColorEnum = this.SetBallColor(BallEntity7, BallColorEnum.Red); InteractiveText(e, "获取跨境电商进口电子订单暂存出现异常");//单证未完成则预警变红
                _ballEntity.Clear();
                _ballEntity.Add(CreateBallInformation(CatchErrorMsg, "", BallColorEnum.Red));
            }
            finally
            {
                // This runs on both paths. On success _ballColorEnum keeps whatever value it held
                // before this method was called.
                BallEntity7.ItemsSource = _ballEntity;
                this.ChangeBallActionAndColor(BallEntity7, ActionEnum.Finish, _ballColorEnum);
                this.Captions = this.SetCaption(_ballColorEnum.ToString(), 0);
                // A red ball 7 resets the shared loading progress to 0 with its start message.
                if (BallEntity7.Temp == BallColorEnum.Red.ToString())
                {
                    IntegrationPlatViewModel.instance.InfoV = 0; //绑定项目起始loading百分比
                    IntegrationPlatViewModel.instance.InfoMsg = "正在初始化...";
                }
                // The count is queried whatever happened above. An exception here leaves the
                // method, because it is raised inside finally.
                var declarationCount = reportCheckLogic.GetCustomsDeclarationCount(DateOfIssue, Batch);
                if (BallEntity9 != null)
                {
                    // This writes the count with its unit suffix into the second item, so
                    // ItemsSource needs at least two items.
                    BallEntity9.ItemsSource[1].Value = declarationCount + "张";
                    // Ball 9 keeps its own red or orange Temp state, and any other state becomes
                    // green. This overwrites _ballColorEnum after the caption was already set from
                    // ball 7's color.
                    if (BallEntity9.Temp == BallColorEnum.Red.ToString())
                    {
                        this._ballColorEnum = SetBallColor(BallEntity9, BallColorEnum.Red);//单证未完成则预警变红
                    }
                    else if (BallEntity9.Temp == BallColorEnum.Orange.ToString())
                    {
                        this._ballColorEnum = SetBallColor(BallEntity9, BallColorEnum.Orange);//完成则预警无变化(开发结束之后数据比对预警变红)
                    }
                    else { this._ballColorEnum = SetBallColor(BallEntity9, BallColorEnum.Green); }
                    this.ChangeBallActionAndColor(BallEntity9, ActionEnum.Finish, _ballColorEnum);
                }
            }
        }

        /// <summary>
        /// 点击2
        /// </summary>
        public void InvoicePageCommand()
        {
            // The dialog is created directly and owned by the main window, so this must be called
            // on the UI thread. It is modal, so the method returns only after the window closes.
            WinExportViewDetails win = new WinExportViewDetails();
            win.Owner = System.Windows.Application.Current.MainWindow;
            var winModel = win.DataContext as WinExportDetialViewModel;
            winModel.Batch = Batch;
            winModel.DateOfIssue = DateOfIssue;
            winModel.BgdList = ckfphEmptyList;
            winModel.btnPP.Visibility = System.Windows.Visibility.Collapsed;
            win.ShowDialog();
        }

        /// <summary>
        /// 数据库查询异常的数据赋值
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="value"></param>
        /// <param name="color"></param>
        /// <param name="remark"></param>
        /// <returns></returns>
        BallInformationDataBase CreateBallInformation(string caption, string value, BallColorEnum color, string remark = null)
        {
            BallInformationDataBase f = new BallInformationDataBase();
            f.Caption = caption;
            f.Value = value;
            // The color is stored by its enum name, which is the same form compared against Temp
            // elsewhere.
            f.ColorName = color.ToString();
            f.Remark = remark;
            return f;
        }
        /// <summary>
        /// 获取海关预录入报关单,判断是否有发票的获取
        /// </summary>
        void SyncDeclarationOrderNumbers()
        {
            try
            {
                // Generated statements collect here and run as one batch at the end, and only when
                // there is at least one.
                List<string> sqlList = new List<string>();
                List<string> Tablelist = new List<string>() {
                "XE_EDEC_HEAD"//--QP报文报关单表头数据
                };
                string Functions = "ALL";
                string sql = string.Empty;
                foreach (string item in Tablelist)
                {
                    // Single quotes in DateOfIssue and Batch are doubled so the values stay inside
                    // the SQL string literals. Dates are compared as yyyy-MM-dd text.
                    if (Equals(item, "XP_INVENTORY_HEAD"))
                    { sql = $"select t.GUID,t.MESSAGEID from {item} t where t.guid in (select s.undeclare_mark from t_record s where(to_char(s.creatime, 'yyyy-mm-dd') = '{DateOfIssue?.Replace("'", "''")}' or('{Batch?.Replace("'", "''")}' = '全部' and to_char(s.creatime, 'yyyy-MM-dd') < = '{DateOfIssue?.Replace("'", "''")}'))) "; }
                    else
                        sql = $"select t.GUID,t.MESSAGEID from {item} t where to_char(t.creatime,'yyyy-MM-dd') = '{DateOfIssue?.Replace("'", "''")}'";
                    using (DataSet isData = reportCheckLogic.SelectIndexTable(item, sql))//添加发票信息
                    {
                        if (isData != null)
                        {
                            if (isData.Tables.Count > 0)
                            {
                                if (isData.Tables[0].Rows.Count > 0)
                                {
                                    if (Equals(item, "XP_INVENTORY_HEAD"))
                                    {
                                        // The added column holds the key passed to Interpolation:
                                        // the GUID itself for inventory heads, otherwise the order
                                        // number looked up below.
                                        isData.Tables[0].Columns.Add("declcusnObject-mark");
                                    }
                                    else isData.Tables[0].Columns.Add("ORDERNO");
                                    string SQQLL = "";
                                    SQQLL = $"select t.invt_no from t_invtOrder t where t.GUID =";
                                    foreach (DataRow dataRow in
                                    isData.Tables[0].Rows)
                                    {
                                        if (Equals(item, "XP_INVENTORY_HEAD"))
                                        { dataRow["declcusnObject-mark"] = dataRow["GUID"]; }
                                        else
                                        {
                                            // JoinStr appends the quoted GUID to the query prefix.
                                            // If t_invtOrder has no row for it, Rows[0] throws,
                                            // the outer catch runs, and none of the collected
                                            // statements are executed.
                                            SQQLL = reportCheckLogic.JoinStr(SQQLL, $"'{dataRow["GUID"].ToString().Replace("'", "''")}'");//根据交易订单的GUID查找vk 提运单号
                                            dataRow["ORDERNO"] = reportCheckLogic.SelectIndexTable("T_INVTORDER", SQQLL).Tables[0].Rows[0]["invt_no"].ToString();
                                        }
                                        // Each statement is built from the table name, Functions,
                                        // a MESSAGEID condition and the row's key column.
                                        sqlList.Add(reportCheckLogic.Interpolation(item, Functions, "MESSAGEID='" +
                                        dataRow["MESSAGEID"].ToString().Replace("'", "''") + "'", dataRow[item == "XP_INVENTORY_HEAD" ?
                                        "declcusnObject-mark" : "ORDERNO"].ToString()));
                                        // The prefix is reset so that the next row's GUID is not
                                        // appended to this row's query.
                                        SQQLL = $"select t.invt_no from t_invtOrder t where t.GUID =";
                                    };
                                }
                            }
                        }
                    }
                };
                if (sqlList.Count() > 0) { reportCheckLogic.ExcuteSql(sqlList); }
            }
            catch (Exception e) { InteractiveText(e); }
        }
    }
}
