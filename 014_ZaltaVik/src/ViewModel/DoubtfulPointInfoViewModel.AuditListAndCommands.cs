/*
 * Loads audit feedback records and a multi-table audit result set for a view model, and keeps a
 * dictionary of selected feedback rows (SelectedDC, keyed by FKID) in step with the check boxes on
 * two tabs. The feedback readers fill shfkList and set Information to its first item.
 * ReadAuditFeedBackQksm then reads Information.PC, so a feedback list must be loaded before the
 * result set can be requested. The result set is fetched on a background task and stored in Ds.
 * Selection methods work only on the list of the tab given by TabSelectedIndex (1 or 2); other
 * indices leave the selection untouched.
 */
using ElraDor.Interactivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ElraDor.Helper;
using Entities.YCSBEntities;
using OnlineDeclarationAppAppBizLogic;
using ETRIMP_Common;
using System.Data;
using System.Windows.Input;
using DetailEntities.SC;
using System.Windows;

namespace ZaltaVik.ViewModel
{
    public partial class DoubtfulPointInfoViewModel : ObservableObject
    {
        #region 属性
        /// <summary>
        /// 成果库信息
        /// </summary>
        private DataSet Ds
        {
            // Plain field wrapper with no change notification. ReadAuditFeedBackQksm assigns it
            // from a worker thread.
            get { return _ds; }
            set { _ds = value; }
        }

        /// <summary>
        /// 检查反馈信息是否全选
        /// </summary>
        public RelayCommand CheckAll
        {
            get
            {
                // Each read of a command property builds a new RelayCommand instance.
                return new RelayCommand(() =>
               {
                   IfAllSelectYGM();
               });
            }
        }

        /// <summary>
        /// 查询审计反馈库
        /// </summary>
        public ICommand btnQksmVerifyDirectory
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // The IsWM flag decides between loading the result set in the background and
                    // reloading the SC feedback list synchronously.
                    if (SysInformation.IsWM)
                    {
                        ReadAuditFeedBackQksm();
                    }
                    else
                    {
                        ReadSCAuditingFeedbacK();
                    }
                });
            }
        }

        public ICommand btnQksmVerifyDirectory2
        {
            get
            {
                return new RelayCommand(() =>
                {
                    if (SysInformation.IsWM)
                    {
                        ReadAuditFeedBackQksm();
                    }
                    else
                    {
                        ReadWMAuditingFeedbacK();
                    }
                });
            }
        }

        /// <summary>
        /// 取消查找，点选回退窗口部分
        /// </summary>
        public ICommand CancelQksmCommand
        {
            get
            {
                // The command parameter is the dialog window. It is closed before the reload
                // starts, so the reload runs after the dialog is gone.
                return new RelayCommand<Window>((window) =>
                {
                    window.Close();
                    CancelQksm();
                });
            }
        }

        public ICommand YDCLCommand
        {
            get
            {
                // The window parameter is not used. The command only starts the background load of
                // the result set.
                return new RelayCommand<Window>((window) =>
                {
                    ReadAuditFeedBackQksm();
                });
            }
        }
        #endregion

        /// <summary>
        /// 初始化省市名称
        /// </summary>
        private void initNameDic()
        {
            // Each returned value is a row-like record indexed by column name. Its CITYNO becomes
            // the key and its PROVINCENAME the value.
            var tempNameDic = new DeclarationProgressBizLogic().LoadEntitiesDictionary("T_YCSB_SC_PROVINCE", "PROVINCENAME");

            // An existing dictionary is cleared and reused instead of replaced, so anything
            // holding a reference to it sees the refreshed contents.
            if (provinceNamesByCity == null)
            {
                provinceNamesByCity = new Dictionary<string, string>();
            }
            else
            {
                provinceNamesByCity.Clear();
            }
            if (tempNameDic != null)
            {
                foreach (var item in tempNameDic.Values.Where(x => x != null).Where(x => x != null))
                {
                    // Dictionary.Add throws ArgumentException when two records share a CITYNO.
                    // Nothing here catches it.
                    provinceNamesByCity.Add(item["CITYNO"], item["PROVINCENAME"]);
                }
            }
        }

        /// <summary>
        /// 取消查找后重新读取审计反馈库
        /// </summary>
        private void CancelQksm()
        {
            // The SysInformation.drzt flag is reset before the reload is queued.
            // ReadAuditFeedBackQksm starts its own task as well, so the work runs two task hops
            // away from the caller.
            ETRIMP_Common.SysInformation.drzt = false;
            Task.Factory.StartNew(() =>
            {
                ReadAuditFeedBackQksm();
            });
        }

        /// <summary>
        /// 按申报系统版本读取审计反馈记录列表
        /// </summary>
        public void ReadAuditDataList()
        {
            // Any version type other than SC takes the WM path.
            if (GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.SC)
            {
                ReadWMAuditingFeedbacK();
            }
            else
            {
                ReadSCAuditingFeedbacK();
            }
        }

        /// <summary>
        /// 读取审计反馈记录列表-生产版本
        /// </summary>
        public void ReadSCAuditingFeedbacK()
        {
            // The feedback read runs on the calling thread. Only the assignment to shfkList is
            // marshalled to the UI dispatcher.
            var feedBacks = informationCheckScore.YcsbReadSCfk<shyd_fk>(ycsblshInfo.YCID);
            // Dispatcher.Invoke blocks until the assignment has run, so the numbering loop below
            // sees the new list.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                shfkList = feedBacks;
            }), new object[0]);
            // Rows are numbered from 1 in list order. For example, three feedback rows get 1, 2
            // and 3 through SetFeedBackInfo.
            int num = 0;
            foreach (var item in shfkList)
            {
                num++;
                SetFeedBackInfo(item, num);
            }
            if (shfkList != null && shfkList.Count > 0)
            {
                // The first row becomes both the grid selection and Information. Information.PC is
                // what ReadAuditFeedBackQksm later uses for its lookup. allAuditFeedback refers to
                // the same list object as shfkList.
                FeedBackDataSelectItem = shfkList[0];
                Information = FeedBackDataSelectItem;
                allAuditFeedback = shfkList;
            }
        }
        /// <summary>
        /// 读取审计反馈记录列表-WM版本
        /// </summary>
        public void ReadWMAuditingFeedbacK()
        {
            // Same flow as ReadSCAuditingFeedbacK, but the rows come from YcsbReadWMfk.
            var feedBacks = informationCheckScore.YcsbReadWMfk<shyd_fk>(ycsblshInfo.YCID);
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                shfkList = feedBacks;
            }), new object[0]);
            int num = 0;
            foreach (var item in shfkList)
            {
                num++;
                SetFeedBackInfo(item, num);
            }
            if (shfkList != null && shfkList.Count > 0)
            {
                FeedBackDataSelectItem = shfkList[0];
                Information = FeedBackDataSelectItem;
                allAuditFeedback = shfkList;
            }
        }

        public void ReadAuditFeedBackQksm()
        {
            Task.Factory.StartNew(() =>
           {
               // The lookup key is the project code plus the period before the selected feedback's
               // PC. For example, PC "2019" sends "2018". int.Parse throws for a non-numeric PC,
               // and that exception stays inside the task.
               var projCode = ycsblshInfo.XMDM;
               string[] projects = new string[2];
               projects[0] = projCode;
               projects[1] = $"{int.Parse(Information.PC) - 1}";
               var ds1 = informationCheckScore.GetAuditFeedBack(projects); //成果库信息（28套表）。

               // Column names are converted on every table before the tables themselves are
               // renamed.
               for (int i = 0; i < ds1.Tables.Count; i++)
               {
                   ChangeNameToChinese(ds1.Tables[i]);
               }
               // Tables are named by position, so this code expects at least 28 tables in the
               // fixed order returned by GetAuditFeedBack. With fewer, the indexer throws inside
               // the task and Ds keeps its previous value.
               ds1.Tables[0].TableName = "2015上报审计数据";
               ds1.Tables[1].TableName = "审计反馈工资数据";
               ds1.Tables[2].TableName = "审计反馈社保基金数据";
               ds1.Tables[3].TableName = "审计反馈财政社会保障数据";
               ds1.Tables[4].TableName = "审计反馈福利水平数据";
               ds1.Tables[5].TableName = "审计反馈危机点补录加值数据";
               ds1.Tables[6].TableName = "审计反馈危机点补录值明细数据";
               ds1.Tables[7].TableName = "审计反馈纯模型法福利水平数据，ModelType为primal数据";
               ds1.Tables[8].TableName = "审计反馈纯模型法福利水平数据，ModelType为LowerC数据";
               ds1.Tables[9].TableName = "审计反馈纯模型法福利水平数据，ModelType为HigherC数据";
               ds1.Tables[10].TableName = "审计反馈纯模型法福利水平数据，ModelType为LowerB数据";
               ds1.Tables[11].TableName = "审计反馈纯模型法福利水平数据，ModelType为HigherB数据";
               ds1.Tables[12].TableName = "审计反馈纯模型法福利水平数据，ModelType为Medical数据";
               ds1.Tables[13].TableName = "审计反馈因素法福利水平数据，ModelType为primal数据";
               ds1.Tables[14].TableName = "审计反馈因素法福利水平数据，ModelType为C数据";
               ds1.Tables[15].TableName = "审计反馈因素法福利水平数据，ModelType为B数据";
               ds1.Tables[16].TableName = "审计反馈因素法福利水平数据，ModelType为Medical数据";
               ds1.Tables[17].TableName = "审计反馈因素法福利水平数据，ModelType为PublicHousing数据";
               ds1.Tables[18].TableName = "审计反馈四大类对应的因素类型数据";
               ds1.Tables[19].TableName = "审计反馈储蓄填报指标信息";
               ds1.Tables[20].TableName = "审计反馈储蓄计算结果信息";
               ds1.Tables[21].TableName = "审计反馈储蓄计算图形表数据";
               ds1.Tables[22].TableName = "审计反馈储蓄中模型法养老金收入支出缺口数据(年)";
               ds1.Tables[23].TableName = "审计反馈储蓄中模型法养老金收入支出缺口数据(时点)";
               ds1.Tables[24].TableName = "审计反馈储蓄中因素法膨胀率三种情景养老金累计结余占比数据";
               ds1.Tables[25].TableName = "审计反馈储蓄中因素法低工资增长率三种情景养老金累计结余占比数据";
               ds1.Tables[26].TableName = "审计反馈储蓄中因素法高工资增长率三种情景养老金累计结余占比数据";
               ds1.Tables[27].TableName = "审计反馈各项结余信息";


               // Ds is replaced only after every rename succeeds.
               this.Ds = ds1;
           });
        }

        /// <summary>
        /// 选中 选项
        /// </summary>
        /// <param name="bl"></param>
        public void IfAllSelectMethod(bool bl)
        {
            try
            {
                //清空选中项
                SelectedDC.Clear();

                if (this.TabSelectedIndex == 1)
                {
                    if (bl == true)
                    {
                        // Add throws on a repeated FKID within the list. ShowException reports it,
                        // and rows added before the repeat stay selected.
                        foreach (var item in ColumnsQksmData)
                        {
                            SelectedDC.Add(item.FKID, item);
                        }

                    }
                    // With bl true every row is already present after the loop above, so this pass
                    // skips them all. With bl false it only removes keys from the just-cleared
                    // dictionary. The net result is an empty selection, or every row of the tab
                    // when bl is true.
                    ColumnsQksmData.ToList().ForEach(item =>
                     {
                         if (SelectedDC.Keys.Contains(item.FKID))
                         {
                             return;
                         }
                         if (bl == true)
                         {
                             SelectedDC[item.FKID] = item;
                             return;
                         }
                         SelectedDC.Remove(item.FKID);
                     });
                }
                else if (this.TabSelectedIndex == 2)
                {
                    // Same handling as tab 1, applied to ColumnsQksmDataqk2.
                    if (bl == true)
                    {
                        foreach (var item in ColumnsQksmDataqk2)
                        {
                            SelectedDC.Add(item.FKID, item);
                        }

                    }
                    ColumnsQksmDataqk2.ToList().ForEach(item =>
                    {
                        if (SelectedDC.Keys.Contains(item.FKID))
                        {
                            return;
                        }
                        if (bl == true)
                        {
                            SelectedDC[item.FKID] = item;
                            return;
                        }
                        SelectedDC.Remove(item.FKID);
                    });
                }
            }
            catch (Exception e)
            {
                ShowException(e);
            }

        }


        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdatedBgd
        {
            get
            {
                // The event parameter is ignored. Every source update re-syncs SelectedDC from the
                // check boxes.
                return new RelayCommand<ExCommandParameter>((xx) =>
                {
                    SelectedCollection();
                });
            }
        }

        /// <summary>
        /// 判断当前页的反馈信息是否全选
        /// </summary>
        private void IfAllSelectQksm()
        {
            if (TabSelectedIndex == 1)
            {
                // The flag is set to true only when the list is non-empty and no row is unchecked.
                // An empty list leaves IsAllSelected as it was.
                if (ColumnsQksmData.Count(x => x.IsSelect == false) == 0 && ColumnsQksmData.Count > 0)
                {
                    IsAllSelected = true;
                    return;
                }
                // A single unchecked row is enough to clear the flag.
                if (ColumnsQksmData.Count(x => x.IsSelect == false) > 0)
                {
                    IsAllSelected = false;
                }
            }
            else if (TabSelectedIndex == 2)
            {
                if (ColumnsQksmDataqk2.Count(x => x.IsSelect == false) == 0 && ColumnsQksmDataqk2.Count > 0)
                {
                    IsAllSelected = true;
                    return;
                }
                if (ColumnsQksmDataqk2.Count(x => x.IsSelect == false) > 0)
                {
                    IsAllSelected = false;
                }
            }
        }

        /// <summary>
        /// 选中的内容
        /// </summary>
        public void SelectedCollection()
        {
            try
            {
                // Only rows in the active tab's list are reconciled. Keys from the other tab stay
                // in SelectedDC.
                if (TabSelectedIndex == 1)
                {
                    if (ColumnsQksmData.Count > 0)
                    {
                        foreach (var item in ColumnsQksmData)
                        {
                            bool isSelected = false;
                            // Each row ends up in the dictionary exactly when it is checked. For
                            // example, with SelectedDC holding A, row A unchecked and row B
                            // checked, the result holds only B.
                            if (SelectedDC.Keys.Contains(item.FKID))
                            {
                                isSelected = true;
                            }
                            if (isSelected == true)
                            {
                                if (item.IsSelect == true)
                                {
                                    // A row that is already present is overwritten, so the
                                    // dictionary keeps the current row instance.
                                    SelectedDC[item.FKID] = item;
                                }
                                else
                                {
                                    SelectedDC.Remove(item.FKID);
                                }
                            }
                            else if (item.IsSelect == true)
                            {
                                SelectedDC.Add(item.FKID, item);
                            }
                        }
                    }
                }
                else if (TabSelectedIndex == 2)
                {
                    if (ColumnsQksmDataqk2.Count > 0)
                    {
                        // Same reconciliation for the second tab's list.
                        foreach (var item in ColumnsQksmDataqk2)
                        {
                            bool isSelected = false;
                            if (SelectedDC.Keys.Contains(item.FKID))
                            {
                                isSelected = true;
                            }
                            if (isSelected == true)
                            {
                                if (item.IsSelect == true)
                                {
                                    SelectedDC[item.FKID] = item;
                                }
                                else
                                {
                                    SelectedDC.Remove(item.FKID);
                                }
                            }
                            else if (item.IsSelect == true)
                            {
                                SelectedDC.Add(item.FKID, item);
                            }
                        }
                    }
                }
            }
            catch
            { }
        }
    }
}
