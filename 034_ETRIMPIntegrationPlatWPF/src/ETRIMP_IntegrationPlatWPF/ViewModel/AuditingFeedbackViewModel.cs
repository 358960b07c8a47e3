/*
 * View model for the audit-feedback import screen, whose bindable visibility, text and flag
 * properties each raise a change notification so the view refreshes. ReadAuditDataList uses the
 * current declaration-system type to start one of two background readers. The import picks a .brt
 * file, extracts it into a folder under the setup directory and, when the first extracted name
 * ends in .fjqk, queues lousadodata on the UI dispatcher. After a successful import the extracted
 * folder is deleted; after a failed one it is kept. Changing tabs clears the selection and starts
 * a fresh read.
 */
#pragma warning disable 1591

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Automation;
    using System.Data;
    using System.Data.Common;
    using System.IO;
    using System.IO.Compression;
    using System.Threading.Tasks;
    using System.Timers;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using DetailEntities.SC;
    using ETRIMP_Common;
    using ETRIMP_ControlLibrary;
    using ElraDor;
    using ElraDor.Helper;
    using DradaZo;
    using ETRIMP_InterfaceClassLibraryLogic;
    using System.Windows.Threading;
    using UserControl = System.Windows.Controls.UserControl;


    /// <summary>
    /// 预算编制-审核反馈单导入控制类
    /// </summary>
    public partial class AuditingFeedbackViewModel : ObservableObject
    {
        /// <summary>
        /// 审核问题同意意见表/审计问题及整改意见表
        /// </summary>
        public Visibility YsydfkTableVisibility
        {
            get 
            {
                return ysydfkTableVisibility; 
            }
            set
            {
                this.ysydfkTableVisibility = value;
                // The string passed must match the property name exactly, otherwise bound controls
                // are not refreshed; the other properties here follow the same store-then-notify
                // pattern.
                this.NotifyPropertyChanged("YsydfkTableVisibility");
            }
        }

        /// <summary>
        /// 审核问题初稿
        /// </summary>
        public Visibility BgdVisibility
        {
            get
            {
                return bgdVisibility;
            }
            set
            {
                this.bgdVisibility = value;
                this.NotifyPropertyChanged("BgdVisibility");
            }
        }

        /// <summary>
        /// 数据来源 预算管控或恢复正常管理
        /// </summary>
        public Visibility QksmPageVisibility
        {
            get
            {
                return qksmPageVisibility;
            }
            set
            {
                this.qksmPageVisibility = value;
                this.NotifyPropertyChanged("QksmPageVisibility");
            }
        }

        /// <summary>
        /// 缺失说明导出按钮
        /// </summary>
        public Visibility QksmCommandVisibility
        {
            get
            {
                return qksmCommandVisibility;
            }
            set
            {
                this.qksmCommandVisibility = value;
                this.NotifyPropertyChanged("QksmCommandVisibility");
            }
        }

        public string ZhsnssbTableText
        {
            get
            {
                return zhsnssbTableText;
            }
            set
            {
                this.zhsnssbTableText = value;
                this.NotifyPropertyChanged("ZhsnssbTableText");
            }
        }

        public bool IsSecuessReadInFlyoutPanel
        {
            get
            {
                return isSecuessReadInFlyoutPanel;
            }
            set
            {
                this.isSecuessReadInFlyoutPanel = value;
                this.NotifyPropertyChanged("IsSecuessReadInFlyoutPanel");
            }
        }

        public bool IsZsFeedBackOpenFlyoutPanel
        {
            get
            {
                return isZsFeedBackOpenFlyoutPanel;
            }
            set
            {
                this.isZsFeedBackOpenFlyoutPanel = value;
                this.NotifyPropertyChanged("IsZsFeedBackOpenFlyoutPanel");
            }
        }

        /// <summary>
        /// 查询报告编号
        /// </summary>
        public string QueryBgdNo
        {
            get
            {
                return queryBgdNo;
            }
            set
            {
                this.queryBgdNo = value;
                this.NotifyPropertyChanged("QueryBgdNo");
            }
        }

        /// <summary>
        /// 缺失说明
        /// </summary>
        public string QksmText
        {
            get
            {
                return qksmText;
            }
            set
            {
                this.qksmText = value;
                this.NotifyPropertyChanged("QksmText");
            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        public bool IsAllSelected
        {
            get
            {
                return isAllSelected;
            }
            set
            {
                this.isAllSelected = value;
                this.NotifyPropertyChanged("IsAllSelected");
            }
        }

        /// <summary>
        /// 选中的条状
        /// </summary>
        public Dictionary<string, shyd_fk> SelectedDC
        {
            get
            {
                return selectedDC;
            }
            set
            {
                // This setter raises no change notification, so replacing the whole dictionary
                // does not update anything bound to SelectedDC.
                selectedDC = value;
            }
        }

        /// <summary>
        /// 选中的子表体
        /// </summary>
        public int TabSelectedIndex
        {
            get
            {
                return tabSelectedIndex;
            }
            set
            {
                tabSelectedIndex = value;
                // Every tab change clears select-all and all check boxes, even when the same index
                // is set again, so selections never carry over between tabs.
                IsAllSelected = false;
                this.ClearCheckBox();

                // When the tab's column set is collapsed, the first entry of that tab's list
                // becomes the selected item, so the list must already hold at least one entry or
                // the indexer throws.
                if (tabSelectedIndex == 1 && FirVis == Visibility.Collapsed)
                {
                    FeedBackDataSelectItem = ColumnsQksmData[0];
                }
                else if (tabSelectedIndex == 2 && SecVis == Visibility.Collapsed)
                {
                    FeedBackDataSelectItem = ColumnsQksmDataqk2[0];
                }

                // Tabs 1 and 2 both trigger the same read through the static instance cast to
                // AuditFeedBackViewModel; index 0 or any other value triggers no read.
                if (tabSelectedIndex == 1)
                {
                    ((AuditFeedBackViewModel)AuditFeedBackViewModel.instance).ReadSCAuditingFeedbacK();
                }
                else if (tabSelectedIndex == 2)
                {
                    ((AuditFeedBackViewModel)AuditFeedBackViewModel.instance).ReadSCAuditingFeedbacK();
                }
                // The notification is raised last, after the selection reset and the read have
                // been started.
                this.NotifyPropertyChanged("TabSelectedIndex");
            }
        }

        /// <summary>
        /// 编制说明按钮是否可见
        /// </summary>
        public Visibility BJVisibily
        {
            get
            {
                return bJVisibily;
            }
            set
            {
                bJVisibily = value;
                this.NotifyPropertyChanged("BJVisibily");
            }
        }

        /// <summary>
        /// 进度条是否显示
        /// </summary>
        public bool WaitImg
        {
            get
            {
                return waitImg;
            }
            set
            {
                waitImg = value;
                NotifyPropertyChanged("WaitImg");
            }
        }

        private void getSbzt()
        {
            // Hands the result of LICSzjNSqt.GetData() to error, the same call that begins
            // ReadInAuditingFeedbackFile.
            this.error(LICSzjNSqt.GetData());
        }
        public void ReadAuditDataList()
        {
            // The label is "报告编号" for the Note system and "审核意见" for any other type.
            isNoteDeclarationSystem = (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Note);
            mKeAryuRDc = GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Note ? "报告编号" : "审核意见";
            // The Note system hides the export button and the right panel, starts the SC reader
            // and returns early. Every other type shows the export button and starts the WM reader
            // instead.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Note)
            {
                QksmCommandVisibility = Visibility.Collapsed;
                ReadSCAuditingFeedbacK();
                GlhRightVisibility = Visibility.Collapsed;
                return;
            }
            else { QksmCommandVisibility = Visibility.Visible; }
            ReadWMAuditingFeedbacK();
        }
        /// <summary>
        /// 缺失口径说明
        /// </summary>
        public void ReadSCAuditingFeedbacK()
        {
            // StartNew runs the reader on a pool thread and returns at once, so callers such as
            // TabSelectedIndex do not wait for it, and exceptions inside the task do not surface
            // here.
            Task.Factory.StartNew(Call_ReadSCAuditingFeedbacK);
        }
        /// <summary>
        /// 全口径缺失口径说明
        /// </summary>
        public void ReadAuditFeedBackQksm()
        {
            Task.Factory.StartNew(Call_ReadAuditFeedBackQksm);
        }
        /// <summary>
        /// 审核反馈口径说明
        /// </summary>
        public void ReadWMAuditingFeedbacK()
        {
            Task.Factory.StartNew(Call_ReadWMAuditingFeedbacK);
        }

        /// <summary>
        /// 直接导入
        /// </summary>
        public void ReadInAuditingFeedbackDirectory()
        {
            // Only records the chosen path in FilePath. Cancelling leaves any earlier FilePath
            // unchanged, and no extraction happens until ReadInAuditingFeedbackFile runs.
            OpenFileDialog dialog = null;
            dialog = new OpenFileDialog();
            dialog.Filter = "ReprotFile(*.brt)|*.brt";
            dialog.Title = "导入审核反馈";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                FilePath = dialog.FileName;
            }
        }

        /// <summary>
        /// 全口径导入
        /// </summary>
        public void ReadInAuditingFeedbackFile(Window thiswin)
        {
            // The extension check ignores case, so "report.BRT" passes while an empty path or
            // "report.zip" only hides the progress bar.
            if (string.IsNullOrEmpty(FilePath) || !FilePath.ToLower().EndsWith(".brt"))
            {
                ProgressBarVisibility = Visibility.Hidden;
                return;
            }
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "ReprotFile(*.brt)|*.brt";
            string sbqkpath = "";
            bool flag = true;
            try
            {
                this.error(LICSzjNSqt.GetData());
                // The guard above has already rejected an empty FilePath, so this asks for
                // confirmation through the dialog. Extraction proceeds only on OK and still reads
                // FilePath, not the file picked here.
                if (FilePath==string.Empty || dialog.ShowDialog() == DialogResult.OK)
                {
                    // With name "sbdata", Create_folder returns SetupDirectory\sbdata\sbdata, e.g.
                    // C:\App\sbdata\sbdata.
                    sbqkpath = Create_folder(GlobalSystemParam.SetupDirectory, "sbdata", true); //本地文件地址
                    if (Directory.Exists(sbqkpath))
                    {
                        List<string> datenames = new List<string>();
                        // The helper returns the extracted names. A null or empty list skips the
                        // .fjqk check, and the folder is still removed in finally.
                        datenames = ETRIMP_Common.CommonFunctions.Fk_Decry_zip(FilePath, sbqkpath);
                        SBPath = sbqkpath;
                        if (datenames != null && datenames.Count > 0)
                        {
                            string fguid = datenames[0].ToString();
                          
                                // Only the first returned name is checked, compared in lower case,
                                // so "data.FJQK" matches and later names are ignored.
                                if (".fjqk" == Path.GetExtension(fguid).ToLower().ToString())
                                {
                                    Action alousaction = () =>
                                    {
                                        this.lousadodata();
                                    };
                                    // BeginInvoke queues lousadodata on the UI thread and does not
                                    // wait for it to run.
                                    App.Current.Dispatcher.BeginInvoke(alousaction);
                                }
                        }
                    }
                }
                else
                {
                    ProgressBarVisibility = Visibility.Hidden;
                }
            }
            catch
            {
                // Any exception from extraction or the dialog queues an error message on the UI
                // dispatcher, and clearing flag keeps the extracted folder on disk.
                Action psrsaction = () =>
                {
                    App.Error("zjshfk_[0002]:导入审核反馈错误");
                };
                App.Current.Dispatcher.BeginInvoke(psrsaction);
                flag = false;
            }
            finally
            {
                // The folder and its contents are deleted recursively only after a run without
                // exceptions, while the progress bar is hidden on every path, including the
                // cancelled-dialog branch.
                if (Directory.Exists(sbqkpath))
                {
                    if (flag)
                    {
                        Directory.Delete(sbqkpath, true);
                    }
                }
                ProgressBarVisibility = Visibility.Hidden;
            }

            return;
        }

        /// <summary>
        /// 创建文件夹
        /// </summary>
        public string Create_folder(string path, string name, bool hide)
        {
            string file = null;
            // "sbdata" is always inserted between path and name, so path "D:\X" with name "a"
            // gives D:\X\sbdata\a.
            file = System.IO.Path.Combine(path, "sbdata", name);
            if (!Directory.Exists(file))
            {
                // CreateDirectory also creates missing parent folders. An existing folder is
                // reused as is, and its path is returned either way.
                Directory.CreateDirectory(file);
            }
            return file;
        }

    }
}
