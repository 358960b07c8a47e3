/*
 * Backs a WPF add/edit form for an invoice notice: a header record, its chosen purchase-sales
 * contract and buyer, and a list of detail lines with running totals. Initial chooses by
 * kpTzdState whether to load an existing notice (contract, buyer and lines from the database) or
 * create blank entities, and it always fills the contract picker. Detail lines are added, edited
 * or removed through a modal commodity dialog that works with the shared BottomSelectItmCollection
 * object. Every change to the lines reruns CalcAmt so the three totals follow the grid. Submit
 * validates through CheckAllValue, then rewrites the header and all lines under a fresh key in one
 * batch of SQL statements and reports the change to listeners.
 */
using Kp_TzdErrorEntity = ETRIMP_IntegrationPlatWPF.RiskControl.Model.Kp_TzdErrorEntity;
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.Helper;
using Entities.WM.RiskControlEntities;
using System.Windows;
using ElraDor.WPFWindow;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ElraDor.Interactivity;
using ElraDor.ViewModel;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.InvoiceNotification;
using DradaZo;
using System.Windows.Controls;
using ElraDor.ResourceDic.Windows;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using System.Windows.Media;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification
{
    /// <summary>
    ///  出口上市公司 开票通知书新增/修改.
    /// </summary>
    public partial class ModifyOrAddSCInvoiceNotificationJSVM : RCAddUpdBaseViewModel
    {
        public static ModifyOrAddSCInvoiceNotificationJSVM instance;

        /// <summary>
        ///  判断是否初始化完成.
        /// </summary>
        public bool _isInital { get; set; }


        #region 声明字段
        /// <summary>
        /// Total of je over all detail lines; in this class it is set only by CalcAmt, ClearSumAmt
        /// and Refresh, so it always reflects the grid rather than user input.
        /// </summary>
        private decimal sum_je;
        /// <summary>
        /// 金额合计.
        /// </summary>
        public decimal Sum_je
        {
            get { return sum_je; }
            set
            {
                sum_je = value;
                this.RaisePropertyChanged("Sum_je");
            }
        }

        private decimal sum_se;
        /// <summary>
        /// 税额合计.
        /// </summary>
        public decimal Sum_se
        {
            get { return sum_se; }
            set
            {
                sum_se = value;
                this.RaisePropertyChanged("Sum_se");
            }
        }

        /// <summary>
        /// Backs jshjXx, the sum of each line's jghj; the name passed to RaisePropertyChanged must
        /// stay "jshjXx" to match the property, not this field.
        /// </summary>
        private decimal sum_jshj;
        /// <summary>
        /// 价税合计.
        /// </summary>
        public decimal jshjXx
        {
            get { return sum_jshj; }
            set
            {
                sum_jshj = value;
                this.RaisePropertyChanged("jshjXx");
            }
        }

        private ObservableCollection<gou_gxht> nxhtCollection;
        /// <summary>
        /// 内销合同表集合
        /// </summary>
        public ObservableCollection<gou_gxht> NxhtCollection
        {
            get { return nxhtCollection; }
            set 
            { 
                nxhtCollection = value;
                this.RaisePropertyChanged("NxhtCollection");
            }
        }

        gou_gxht nxhtCollectionSelectedItem;
        /// <summary>
        /// 购销合同ComBox选中项
        /// </summary>
        public gou_gxht NxhtCollectionSelectedItem
        {
            get { return nxhtCollectionSelectedItem; }
            // Picking a contract writes its id, number and buyer id into DataEntity first, because
            // QueryContractAndBuyer builds its queries from those DataEntity fields. Clearing the
            // choice blanks the three ids but leaves nxht_DataEntity and ghs_DataEntity holding
            // the records loaded earlier.
            set
            {
                this.nxhtCollectionSelectedItem = value;
                if (null != value)
                {
                    DataEntity.gxht_id = value.gxht_id;
                    DataEntity.gxht_no = value.gxht_no;
                    DataEntity.ghs_id = value.ghs_id;
                    //对应购销合同表及购货商表.
                    QueryContractAndBuyer();
                }
                else
                {
                    DataEntity.gxht_id = string.Empty;
                    DataEntity.gxht_no = string.Empty;
                    DataEntity.ghs_id = string.Empty;
                }
                this.RaisePropertyChanged("NxhtCollectionSelectedItem");
            }
        }

        /// <summary>
        /// Header record being edited; its gxht_id, ghs_id and kp_tzd_id drive every query in this
        /// class, so it must be set before Initial in edit state and before a contract is picked.
        /// </summary>
        private kp_tzd dataEntity;
        /// <summary>
        /// 开票通知书DataEnity
        /// </summary>
        public kp_tzd DataEntity
        {
            get 
            {
                return dataEntity;
            }
            set 
            { 
                dataEntity = value;
                this.RaisePropertyChanged("DataEntity");
            }
        }


        gou_gxht nxht_dataEntity;
        /// <summary>
        /// 购销合同表
        /// </summary>
        public gou_gxht nxht_DataEntity
        {
            get { return nxht_dataEntity; }
            set 
            { 
                nxht_dataEntity = value;
                this.RaisePropertyChanged("nxht_DataEntity");
            }
        }

        gou_ghs ghs_dataEntity;
        /// <summary>
        /// 购货商表
        /// </summary>
        public gou_ghs ghs_DataEntity
        {
            get { return ghs_dataEntity; }
            set 
            { 
                ghs_dataEntity = value;
                this.RaisePropertyChanged("ghs_DataEntity");
            }
        }

        private ObservableCollection<kp_tzd_glxx> declarationsCollection;
        /// <summary>
        /// 开票通知明细集合
        /// </summary>
        public ObservableCollection<kp_tzd_glxx> DeclarationsCollection
        {
            get { return declarationsCollection; }
            set
            {
                declarationsCollection = value;
                this.RaisePropertyChanged("DeclarationsCollection");
            }
        }

        kp_tzd_glxx selectItem;
        /// <summary>
        /// DataGrid明细选中的项目
        /// </summary>
        public kp_tzd_glxx SelectItem
        {
            get { return selectItem; }
            // Copies the chosen row's values into the existing BottomSelectItmCollection object
            // instead of replacing it, so anything bound to that object keeps its reference, and
            // edits made there do not reach the row until the modify or double-click path copies
            // them back. BottomSelectItmCollection must already hold an object. Selecting null
            // leaves the last copied values in place.
            set
            {
                this.selectItem = value;
                if (value != null)
                {
                    //其中一个绑定DataGrid选中项的行进行赋值.
                    this.BottomSelectItmCollection.uuid = value.kp_tzd_id;
                    this.BottomSelectItmCollection.kp_tzd_id = value.kp_tzd_id;
                    this.BottomSelectItmCollection.cmname = value.cmname;      //品名
                    this.BottomSelectItmCollection.ggxh = value.ggxh;          //规格型号
                    this.BottomSelectItmCollection.unit = value.unit;          //计量单位
                    this.BottomSelectItmCollection.amt = value.amt;            //数量
                    this.BottomSelectItmCollection.pri = value.pri;            //价格
                    this.BottomSelectItmCollection.je = value.je;              //金额
                    this.BottomSelectItmCollection.sl = value.sl;              //税率
                    this.BottomSelectItmCollection.se = value.se;              //税额
                    this.BottomSelectItmCollection.jghj = value.jghj;              //价格合计
                }
                RaisePropertyChanged("SelectItem");
            }
        }

        /// <summary>
        /// Shared working copy of one detail line: SelectItem copies into it, the commodity
        /// dialog's view model is given it when editing, and the add and modify handlers copy out
        /// of it.
        /// </summary>
        private kp_tzd_glxx bottomSelectItmCollection;
        /// <summary>
        /// DataGrid明细选中的项目2
        /// </summary>
        public kp_tzd_glxx BottomSelectItmCollection
        {
            get { return bottomSelectItmCollection; }
            set
            {
                bottomSelectItmCollection = value;
                this.RaisePropertyChanged("BottomSelectItmCollection");
            }
        }

        /// <summary>
        /// Chooses the branch in Initial: edit reloads the existing notice from DataEntity, add
        /// creates blank entities, and any other value skips both.
        /// </summary>
        public KpTzdJsState kpTzdState { get; set; }


        private Kp_TzdErrorEntity errorEntity;
        /// <summary>
        ///  开票通知 错误提示实体
        /// </summary>
        public Kp_TzdErrorEntity ErrorEntity
        {
            get { return errorEntity; }
            set
            {
                errorEntity = value;
                this.RaisePropertyChanged("ErrorEntity");
            }
        }

        #endregion 声明字段
        #region Commands
        /// <summary>
        /// Button:BtnAdd 添加明细.
        /// </summary>
        public System.Windows.Input.ICommand BtnAddCommand
        {
            // Each read of a command property builds a new RelayCommand; the command parameter is
            // passed on as the sender, which the handler uses as the dialog owner when it is a
            // Window.
            get { return new RelayCommand<object>((b) => Execute_BtnAddClick(b)); }
        }

        /// <summary>
        /// Button:BtnDelete 删除明细.
        /// </summary>
        public System.Windows.Input.ICommand BtnDeleteCommand
        {
            get { return new RelayCommand(() => Execute_BtnDeleteClick()); }
        }

        /// <summary>
        /// Button:BtnModify 修改明细.
        /// </summary>
        public System.Windows.Input.ICommand BtnModifyCommand
        {
            get { return new RelayCommand<object>((b) => Execute_BtnModifyClick(b)); }
        }

        /// <summary>
        /// DataGrid双击事件.
        /// </summary>
        public System.Windows.Input.ICommand DataGridDoubleClickCommand
        {
            // The parameter carries the raw mouse event and the grid that raised it, and
            // DataGridDoubleClicked inspects both before opening the editor.
            get { return new RelayCommand<ExCommandParameter>(b => DataGridDoubleClicked(b)); }
        }
        #endregion Commands

        #region Initial
        /// <summary>
        ///  初始化加载.
        /// </summary>
        public override void Initial()
        {
            try
            {
                // Edit state expects DataEntity to be set before Initial runs, since both queries
                // read its ids.
                if (this.kpTzdState == KpTzdJsState.edit)
                {
                    //对应购销合同表及购货商表.
                    QueryContractAndBuyer();
                    //开票通知明细.
                    QuerySCKp_TzdData();
                }
                else if (this.kpTzdState == KpTzdJsState.add)
                {
                    //开票通知    
                    DataEntity = new kp_tzd();
                    //购销合同.
                    nxht_DataEntity = new gou_gxht();
                    //购货商.
                    ghs_DataEntity = new gou_ghs();
                }

                // Runs in both states after the branch above; the picker lists every undeleted
                // contract with the highest gxht_no first. If an earlier step throws, the catch
                // logs it and this list is never assigned.
                NxhtCollection = new ObservableCollection<gou_gxht>(this._bizLogic.QueryData<gou_gxht>("SELECT * FROM gou_gxht WHERE DELFLAG=0 ORDER BY gxht_no DESC "));
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "ModifyOrAddSCInvoiceNotificationVM.Initial");
            }
        }
        #endregion Initial

        #region Submit
        /// <summary>
        /// 保存逻辑.
        /// </summary>
        protected override void Submit()
        {
            // Read before saving so that the change event at the end carries the KeyValue the form
            // had when Submit started.
            string keyValue = this.KeyValue;
            CheckAllValue();
            // CheckAllValue refills DataGridOneItemsSource with one message per failed rule; any
            // message shows that grid and stops Submit before any SQL is built.
            if (base.DataGridOneItemsSource.Count > 0)
            {
                this.IsDataGridVisibility = true;
                return;
            }

            List<string> sqlArr = new List<string>();
            // An existing notice is replaced rather than updated: its header and all its detail
            // rows are deleted by the old kp_tzd_id and then reinserted under a new key, so this
            // delete must come first in the list. Single quotes are doubled so the id stays inside
            // its SQL string literal.
            if (!string.IsNullOrEmpty(DataEntity.kp_tzd_id))
            {
                //修改时先删除原开票通知及明细.
                sqlArr.Add("DELETE FROM kp_tzd WHERE kp_tzd_id='" + DataEntity.kp_tzd_id.Replace("'", "''") + "' DELETE FROM kp_tzd_glxx WHERE kp_tzd_id='" + DataEntity.kp_tzd_id.Replace("'", "''") + "' ");
            }

            // The "N" format gives 32 hex digits without hyphens; every statement below uses this
            // same value so the header and its lines stay linked.
            string newId = Guid.NewGuid().ToString("N");
            DataEntity.SetPrimaryKeyValue(newId);

            //开票通知.
            sqlArr.Add(this._bizLogic.GetInserttzdData(newId, DataEntity, nxht_DataEntity, ghs_DataEntity, Sum_je, Sum_se, jshjXx));
            //开票通知明细.
            foreach (kp_tzd_glxx v in DeclarationsCollection)
            {
                // Every line in the grid is written, including rows that were loaded from the
                // database, because the delete above removed all of them.
                sqlArr.Add(this._bizLogic.GetScTzd_GlxxData(newId, v));
            }

            // All statements go to UserDefineExecute as one list, and only its boolean result
            // decides between refreshing the parent view and showing an error.
            bool flag = this._bizLogic.UserDefineExecute(sqlArr);
            if (flag)
            {
                ((RCBaseViewModel)RiskControlViewModel.Instence.BaseViewModel).RefreshUI();
            }
            else
            {
                // On failure the form keeps its lines, totals and DataEntity so the user can
                // retry; the message window is shown without blocking.
                WinLowerRightMsg msgWin = new WinLowerRightMsg(true);
                LowerRightMsgViewModel msgViewModel = new LowerRightMsgViewModel();
                msgViewModel.Text = "保存失败！";
                msgViewModel.Title = "提示";
                msgViewModel.ShowState = ShowState.Error;
                msgViewModel.IsEnableClick = false;
                msgWin.DataContext = msgViewModel;
                msgWin.Show();
                return;
            }

            // After a successful save the grid and totals are emptied while DataEntity is kept;
            // the object returned by GetCopyObject is what gets recorded in ChangedDatas and sent
            // with the change event.
            Refresh();
            kp_tzd copyEntity = ETRIMP_Common.CommonFunctions.GetCopyObject<kp_tzd>(DataEntity);
            base.ChangedDatas.Add(copyEntity);
            this.RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(copyEntity, keyValue));
        }

        #endregion Submit

        /// <summary>
        /// Empties the lines and zeroes the three totals without touching DataEntity, the contract
        /// or the buyer; in this class only Submit calls it, after a successful save.
        /// </summary>
        public void Refresh()
        {
            DeclarationsCollection.Clear();
            this.Sum_je = 0.00M;
            this.Sum_se = 0.00M;
            this.jshjXx = 0.00M;
        }

        #region Button事件

        /// <summary>
        /// Button:添加明细
        /// </summary>
        /// <param name="sender"></param>
        private void Execute_BtnAddClick(object sender)
        {
            // On OK the new row is built from the values BottomSelectItmCollection holds when the
            // dialog closes; a cancelled dialog, with a false or null result, adds nothing.
            var win_ModifyOrAddCommodityInfoVM = new ModifyOrAddCommodityInfoVM();
            var win = new ModifyOrAddCommodityInfo();
            //【添加】按钮.
            win.IsAddIcoVisibility = Visibility.Visible;
            win.Owner = sender as Window;
            //赋值
            win.DataContext = win_ModifyOrAddCommodityInfoVM;
            win_ModifyOrAddCommodityInfoVM.ThisWin = win;
            var dlg = win.ShowDialog();
            if (dlg.HasValue && dlg.Value)
            {
                // A new object is added instead of BottomSelectItmCollection itself, so later
                // selections, which overwrite that shared object, cannot change the added row.
                kp_tzd_glxx kp_tzd_Glxx = new kp_tzd_glxx();
                kp_tzd_Glxx.uuid = BottomSelectItmCollection.kp_tzd_id;
                kp_tzd_Glxx.kp_tzd_id = BottomSelectItmCollection.kp_tzd_id;
                kp_tzd_Glxx.cmname = BottomSelectItmCollection.cmname;//品名
                kp_tzd_Glxx.ggxh = BottomSelectItmCollection.ggxh;//规格型号
                kp_tzd_Glxx.unit = BottomSelectItmCollection.unit;//计量单位
                kp_tzd_Glxx.amt = BottomSelectItmCollection.amt;//数量
                kp_tzd_Glxx.pri = BottomSelectItmCollection.pri;//价格
                kp_tzd_Glxx.je = BottomSelectItmCollection.je;//金额
                kp_tzd_Glxx.sl = BottomSelectItmCollection.sl;//税率
                kp_tzd_Glxx.se = BottomSelectItmCollection.se;//税额
                kp_tzd_Glxx.jghj = BottomSelectItmCollection.jghj;//价格合计
                DeclarationsCollection.Add(kp_tzd_Glxx);

                //计算明细表各项合计.
                CalcAmt();
            }
        }


        /// <summary>
        /// Button:删除明细
        /// </summary>
        private void Execute_BtnDeleteClick()
        {
            try
            {
                // Without a selection nothing is removed and the totals stay as they are.
                if (this.SelectItem == null)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选中要删除的明细。", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                    return;
                }

                //已保存的明细需从数据库中删除.
                if (!string.IsNullOrEmpty(this.SelectItem.kp_tzd_id))
                {
                    // A line whose kp_tzd_id is set is deleted from kp_tzd_glxx right away by its
                    // uuid, independently of Submit; a line with an empty kp_tzd_id is only
                    // removed from the grid.
                    _bizLogic.ExecuteSql(_bizLogic.DeleteData("kp_tzd_glxx", "1", this.SelectItem.uuid));
                }
                // Removing the row before CalcAmt keeps the totals in step with what remains;
                // removing the only line, for example, resets all three totals to zero through
                // ClearSumAmt.
                this.DeclarationsCollection.Remove(SelectItem);

                //计算明细表各项合计.
                CalcAmt();
                ClearCheckBox();
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "ModifyOrAddSCInvoiceNotificationVM.Execute_BtnDeleteClick");
            }
        }

        /// <summary>
        /// Button:修改明细
        /// </summary>
        /// <param name="sender"></param>
        private void Execute_BtnModifyClick(object sender)
        {
            // A selection with an empty cmname counts as no selection, so blank rows cannot be
            // edited through this button.
            if (SelectItem == null || string.IsNullOrEmpty(SelectItem.cmname))
            {
                ETRIMP_MessageBoxWPF.Show(null, "请选中要修改的明细。", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                return;
            }
            var win = new ModifyOrAddCommodityInfo();
            //【修改】按钮.
            win.WinState = WinModificationState.Edit;
            win.Owner = sender as Window;
            var win_ModifyOrAddCommodityInfoVM = new ModifyOrAddCommodityInfoVM();
            // The dialog's view model receives the very object SelectItem was copied into, and on
            // OK its values are copied back into the selected row field by field.
            win_ModifyOrAddCommodityInfoVM.BottomDoubleSelectItemKp_tzd = this.BottomSelectItmCollection;

            //赋值
            win.DataContext = win_ModifyOrAddCommodityInfoVM;
            win_ModifyOrAddCommodityInfoVM.ThisWin = win;
            var dlg = win.ShowDialog();
            if (dlg.HasValue && dlg.Value)
            {
                SelectItem.uuid = BottomSelectItmCollection.kp_tzd_id;
                SelectItem.kp_tzd_id = BottomSelectItmCollection.kp_tzd_id;
                SelectItem.cmname = BottomSelectItmCollection.cmname;//品名
                SelectItem.ggxh = BottomSelectItmCollection.ggxh;//规格型号
                SelectItem.unit = BottomSelectItmCollection.unit;//计量单位
                SelectItem.amt = BottomSelectItmCollection.amt;//数量
                SelectItem.pri = BottomSelectItmCollection.pri;//价格
                SelectItem.je = BottomSelectItmCollection.je;//金额
                SelectItem.sl = BottomSelectItmCollection.sl;//税率
                SelectItem.se = BottomSelectItmCollection.se;//税额
                SelectItem.jghj = BottomSelectItmCollection.jghj;//价格合计

                //计算明细表各项合计.
                CalcAmt();
            }
        }
        #endregion Button事件

        #region 查询

        /// <summary>
        ///  查询购销合同及对应购货商.
        /// </summary>
        private void QueryContractAndBuyer()
        {
            try
            {
                // Takes the newest matching contract by createdate, and only when one is found
                // loads the buyer the same way; with no match or an exception both entities keep
                // their previous values.
                ObservableCollection<gou_gxht> gxhtCollection = new ObservableCollection<gou_gxht>(this._bizLogic.QueryData<gou_gxht>("SELECT * FROM gou_gxht WHERE DELFLAG=0 AND gxht_id=" + this.DataEntity.gxht_id + @" ORDER BY createdate DESC "));
                if (gxhtCollection != null && gxhtCollection.Count > 0)
                {
                    nxht_DataEntity = gxhtCollection[0];

                    ObservableCollection<gou_ghs> ghsCollection = new ObservableCollection<gou_ghs>(this._bizLogic.QueryData<gou_ghs>("SELECT * FROM gou_ghs WHERE DELFLAG=0 AND ghs_id=" + this.DataEntity.ghs_id + @" ORDER BY createdate DESC "));
                    if (ghsCollection != null && ghsCollection.Count > 0)
                    {
                        ghs_DataEntity = ghsCollection[0];
                        // The buyer's acc_no is overwritten with the contract's, so the form shows
                        // the account from the contract rather than the one stored on the buyer.
                        ghs_DataEntity.acc_no = nxht_DataEntity.acc_no;
                    }
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "ModifyOrAddSCInvoiceNotificationVM.QueryContractAndBuyer");
            }
        }

        /// <summary>
        ///  查询开票通知对应明细.
        /// </summary>
        public void QuerySCKp_TzdData()
        {
            try
            {
                // Replaces the whole collection, with rows ordered newest createdate first, so
                // bindings see one DeclarationsCollection change. DataEntity.kp_tzd_id must be
                // non-null here; any failure is swallowed without logging, leaving the old
                // collection and totals in place.
                DeclarationsCollection = new ObservableCollection<kp_tzd_glxx>(this._bizLogic.QueryData<kp_tzd_glxx>("SELECT * FROM kp_tzd_glxx WHERE DELFLAG=0 AND kp_tzd_id='" + this.DataEntity.kp_tzd_id.Replace("'", "''") + @"' ORDER BY createdate DESC "));

                //计算明细表各项合计.
                CalcAmt();
            }
            catch
            {

            }
        }
        #endregion

        #region 计算.
        /// <summary>
        /// 计算合计数值（总金额，总税额，总价税）
        /// </summary>
        public void CalcAmt()
        {
            // Sums je, se and jghj over all lines: lines with je 100 and 50, se 13 and 6.5 and
            // jghj 113 and 56.5 give Sum_je 150, Sum_se 19.5 and jshjXx 169.5. A null or empty
            // collection zeroes all three instead.
            if (DeclarationsCollection == null || DeclarationsCollection.Count <= 0)
            {
                ClearSumAmt();
                return;
            }
            Sum_je = DeclarationsCollection.Sum(b => b.je);//总金额.
            Sum_se = DeclarationsCollection.Sum(b => b.se);//总税金.
            jshjXx = DeclarationsCollection.Sum(b => b.jghj);//总价税.
        }

        private void ClearSumAmt()
        {
            // new decimal(0.00) converts from a double and yields zero, the same result as the
            // 0.00M literals in Refresh.
            Sum_je = new decimal(0.00);
            Sum_se = new decimal(0.00);
            jshjXx = new decimal(0.00);
        }
        #endregion

        #region 验证.

        /// <summary>
        /// 校验所有必填项是否已经填写.
        /// </summary>
        protected override void CheckAllValue()
        {
            // A fresh ErrorEntity and a cleared message list on each run keep flags and messages
            // from an earlier attempt from lingering; every rule below runs and adds its own
            // message rather than stopping at the first.
            this.ErrorEntity = new Kp_TzdErrorEntity();
            base.DataGridOneItemsSource.Clear();

            //开票通知书编号
            if (string.IsNullOrEmpty(this.DataEntity.kp_tzd_no))
            {
                this.ErrorEntity.kp_tzd_no = true;
                base.DataGridOneItemsSource.Add("请输入开票通知号");
            }
            else
            {
                //开票通知书编号不能重复.
                object count = this._bizLogic.GetSclareData("SELECT COUNT(1) FROM kp_tzd WHERE DELFLAG=0 AND UPPER(kp_tzd_no)='" + this.DataEntity.kp_tzd_no.ToUpper().Replace("'", "''") + "' AND kp_tzd_id<>'" + this.DataEntity.kp_tzd_id + "'");
                // The query upper-cases both sides, so "ab1" clashes with an existing "AB1",
                // ignores rows whose DELFLAG is not 0, and excludes the current record by
                // kp_tzd_id so resaving a notice under its own number passes; a null or zero count
                // means the number is free.
                if (count != null && Convert.ToInt32(count.ToString()) > 0)
                {
                    this.ErrorEntity.kp_tzd_no = true;
                    base.DataGridOneItemsSource.Add("开票通知号已存在");
                }
            }

            //通知日期不能大于当前日期.
            DateTime? time = this.DataEntity.kptzdrq;
            // The date is compared with DateTime.Now including the time of day, so any value later
            // than this moment, such as tomorrow, is rejected.
            if (time == null)
            {
                this.ErrorEntity.kptzdrq = true;
                base.DataGridOneItemsSource.Add("请输入通知日期");
            }
            else if (DateTime.Compare(time.Value, DateTime.Now) > 0)
            {
                this.ErrorEntity.kptzdrq = true;
                base.DataGridOneItemsSource.Add("通知日期不能大于当前日期");
            }

            //外销合同id
            if (string.IsNullOrEmpty(this.DataEntity.gxht_no))
            {
                // Only gxht_no is checked; it is filled from the contract picker through
                // NxhtCollectionSelectedItem.
                this.ErrorEntity.gxht_no = true;
                base.DataGridOneItemsSource.Add("请选择购销合同");
            }
        }
        #endregion 验证.

        #region 选中项
        /// <summary>
        /// 对DataGrid中双击的明细进行修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="isDoubleClick"></param>
        void EditSelectItem(object sender, bool isDoubleClick)
        {
            // Same flow as Execute_BtnModifyClick, except that it only requires a selection, not a
            // non-empty cmname, and isDoubleClick is not read.
            if (SelectItem == null)
            {
                return;
            }
            var win = new ModifyOrAddCommodityInfo();
            win.WinState = WinModificationState.Edit;
            win.WinState = WinModificationState.Edit;
            win.Owner = sender as Window;
            ModifyOrAddCommodityInfoVM win_ModifyOrAddCommodityInfoVM = new ModifyOrAddCommodityInfoVM();
            win_ModifyOrAddCommodityInfoVM.BottomDoubleSelectItemKp_tzd = this.BottomSelectItmCollection;

            //赋值
            win.DataContext = win_ModifyOrAddCommodityInfoVM;
            win_ModifyOrAddCommodityInfoVM.ThisWin = win;
            var dlg = win.ShowDialog();
            if (dlg.HasValue && dlg.Value)
            {
                SelectItem.uuid = BottomSelectItmCollection.kp_tzd_id;
                SelectItem.kp_tzd_id = BottomSelectItmCollection.kp_tzd_id;
                SelectItem.cmname = BottomSelectItmCollection.cmname;//品名
                SelectItem.ggxh = BottomSelectItmCollection.ggxh;//规格型号
                SelectItem.unit = BottomSelectItmCollection.unit;//计量单位
                SelectItem.amt = BottomSelectItmCollection.amt;//数量
                SelectItem.pri = BottomSelectItmCollection.pri;//价格
                SelectItem.je = BottomSelectItmCollection.je;//金额
                SelectItem.sl = BottomSelectItmCollection.sl;//税率
                SelectItem.se = BottomSelectItmCollection.se;//税额
                SelectItem.jghj = BottomSelectItmCollection.jghj;//价格合计

                //修改之后重新计算数据
                CalcAmt();
            }
        }


        /// <summary>
        /// 双击DataGrid中一行对明细进行修改
        /// </summary>
        /// <param name="a"></param>
        void DataGridDoubleClicked(ExCommandParameter a)
        {
            try
            {
                // Only the left button opens the editor; a double click with any other button
                // returns here.
                System.Windows.Input.MouseButtonEventArgs e = a.EventArgs as System.Windows.Input.MouseButtonEventArgs;
                if (e.ChangedButton != System.Windows.Input.MouseButton.Left)
                {
                    return;
                }
                var dependencyObject = e.OriginalSource as DependencyObject;
                // Walks up the visual tree from the clicked element: reaching a CheckBox first
                // means the click was on a check box in a row and nothing opens; reaching a
                // DataGridRow opens the editor if the grid has a selection; reaching the root
                // without either, as for a column header, does nothing.
                while (null != dependencyObject)
                {
                    if (dependencyObject is CheckBox)
                    {
                        return;
                    }

                    if (dependencyObject is DataGridRow)
                    {
                        //选中项为空时不进行操作.
                        if (((DataGrid)a.Sender).SelectedItem != null)
                        {
                            // a.Parameter becomes the dialog owner when it is a Window; otherwise
                            // the owner is null.
                            EditSelectItem(a.Parameter, true);
                        }
                        return;
                    }

                    dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "CommercialInvoiceInfoVM.DataGridDoubleClicked");
            }
        }

        #endregion
    }
}
