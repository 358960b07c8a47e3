/*
 * Backs a WPF dialog that attaches a document file to a flzl_info record supplied from outside.
 * OpenFile lets the user pick one pdf, doc, docx or wps file, rejects anything over 5120 KB by
 * clearing FilePath, and records FileName. UpLoadCommand then works on a background task: it reads
 * the file, stores it as Base64 in FlzlSelected along with the Sb_ fields, and submits a delete
 * statement followed by an insert statement through FlzlLogic. Success closes the window with
 * DialogResult true, and failure shows ErrowText. ProgressBarVisibility is both the busy indicator
 * and the guard against a second concurrent upload.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using Entities;
using MahApps.Metro.Controls;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ElraDor.ViewModel
{
    public class UpLoadFileViewModel : ObservableObject
    {
        /// <summary>
        /// Builds the delete and insert SQL text and executes the statement list for UpLoadCommand.
        /// </summary>
        private readonly FlzlLogic FlzlLogic = new FlzlLogic();

        #region Property
        private string _FilePath;
        /// <summary>
        /// 文件路径
        /// </summary>
        public string FilePath
        {
            get { return _FilePath; }
            set
            {
                _FilePath = value;
                RaisePropertyChanged("FilePath");
            }
        }
        /// <summary>
        /// Collapsed means idle, and UpLoadCommand treats Visible as an upload already in progress.
        /// </summary>
        private Visibility _ProgressBarVisibility = Visibility.Collapsed;
        public Visibility ProgressBarVisibility
        {
            get { return _ProgressBarVisibility; }
            set
            {
                _ProgressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }
        /// <summary>
        /// Bound error message, cleared at the start of every OpenFile call and set when a file is
        /// too large or the save returns false.
        /// </summary>
        private string _ErrowText;
        public string ErrowText
        {
            get { return _ErrowText; }
            set
            {
                _ErrowText = value;
                RaisePropertyChanged("ErrowText");
            }
        }
        private Visibility _ImportErrowVisibility = Visibility.Collapsed;
        public Visibility ImportErrowVisibility
        {
            get { return _ImportErrowVisibility; }
            set
            {
                _ImportErrowVisibility = value;
                RaisePropertyChanged("ImportErrowVisibility");
            }
        }
        private bool _IsFlyoutOpen;
        /// <summary>
        /// 选择上传文件面板是否打开
        /// </summary>
        public bool IsFlyoutOpen
        {
            get { return _IsFlyoutOpen; }
            set
            {
                _IsFlyoutOpen = value;
                RaisePropertyChanged("IsFlyoutOpen");
            }
        }
        /// <summary>
        /// Raises no change notification, and the upload writes filename, filetext and the sb
        /// fields into this same object, so whoever passed it in sees those changes.
        /// </summary>
        private Entities.flzl_info _FlzlSelected;
        /// <summary>
        /// 选择的法律法规
        /// </summary>
        public Entities.flzl_info FlzlSelected
        {
            get { return _FlzlSelected; }
            set
            {
                _FlzlSelected = value;
            }
        }
        private string _FileName;
        /// <summary>
        /// 文件名称
        /// </summary>
        public string FileName
        {
            get { return _FileName; }
            set
            {
                _FileName = value;
                RaisePropertyChanged("FileName");
            }
        }
        /// <summary>
        /// Like Sb_ym and Sb_id, set from outside without notification and copied into FlzlSelected
        /// only when an upload starts.
        /// </summary>
        private string _Sb_pc;
        /// <summary>
        /// 区（系统更新时间段）
        /// </summary>
        public string Sb_pc
        {
            get { return _Sb_pc; }
            set
            {
                _Sb_pc = value;
            }
        }
        private string _Sb_ym;
        /// <summary>
        /// 市（页码）
        /// </summary>
        public string Sb_ym
        {
            get { return _Sb_ym; }
            set
            {
                _Sb_ym = value;
            }
        }
        private string _Sb_id;
        /// <summary>
        /// 添加用户ID
        /// </summary>
        public string Sb_id
        {
            get { return _Sb_id; }
            set
            {
                _Sb_id = value;
            }
        }
        #endregion

        #region Command
        /// <summary>
        /// Each read of this property returns a new RelayCommand.
        /// </summary>
        public RelayCommand OpenFileCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    OpenFile();
                });
            }
        }
        public ICommand UpLoadCommand
        {
            get
            {
                return new RelayCommand<MetroWindow>(aWindow =>
                {
                    // Returns silently when no file is chosen, including after OpenFile cleared an
                    // oversized pick.
                    if (string.IsNullOrEmpty(FilePath))
                    {
                        return;
                    }
                    // Names shorter than four characters, such as "a.b", are ignored with no
                    // message.
                    if (FileName.Length < 4)
                    {
                        return;
                    }
                    // The extension of the picked name, dot included, becomes the stored extension;
                    // ".docx" yields ".docx" and ".doc" yields ".doc".
                    string WJHZ = Path.GetExtension(FileName);

                    // The check and the assignment below both run on the thread that executes the
                    // command, so a second click while the bar is visible does nothing.
                    if (ProgressBarVisibility == Visibility.Visible)
                    {
                        return;
                    }
                    else
                    {
                        ProgressBarVisibility = Visibility.Visible;
                        Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                // The stored name is the record's own name plus the picked
                                // extension, e.g. "X" with ".pdf" gives "X.pdf".
                                this.FlzlSelected.filename = this.FlzlSelected.flzl_name + WJHZ;

                                byte[] fs = GetBytesByPath(FilePath);
                                // The whole file is held in memory as Base64; a file at the
                                // 5,242,880-byte limit becomes 6,990,508 characters.
                                FlzlSelected.filetext = Convert.ToBase64String(fs);

                                FlzlSelected.sb_ym = this.Sb_ym;
                                FlzlSelected.sb_pc = this.Sb_pc;
                                FlzlSelected.sb_id = this.Sb_id;
                                // Each upload resets jq_flag to "0".
                                FlzlSelected.jq_flag = "0";
                                List<string> sql = new List<string>();
                                // Deletes existing rows whose flzl_type equals this record's
                                // flzl_ID, with single quotes doubled so an ID like O'x becomes
                                // 'O''x' in the literal; listing the delete first lets the insert
                                // replace those rows.
                                sql.Add(FlzlLogic.FlzlDeleteSql(string.Format("where flzl_type = '{0}'", (FlzlSelected.flzl_ID + "").Replace("'", "''"))));
                                sql.Add(FlzlLogic.FlzlInsertSql(new List<flzl_info>() { FlzlSelected }));
                                if (FlzlLogic.ExecuteSqlListBool(sql))
                                {
                                    // The task runs off the UI thread, so bound properties and the
                                    // window are changed through the Dispatcher, and Invoke waits
                                    // until that is done.
                                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        ProgressBarVisibility = Visibility.Collapsed;
                                        // DialogResult true reports a successful save to whoever
                                        // opened the dialog.
                                        aWindow.DialogResult = true;
                                        aWindow.Close();
                                    }));
                                }
                                else
                                {
                                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        ProgressBarVisibility = Visibility.Collapsed;
                                        ErrowText = "上传法律法规规章失败。";
                                    }));
                                }

                            }
                            catch (Exception ex)
                            {
                                // An exception only hides the progress bar and is logged;
                                // ErrowText is left unchanged.
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    ProgressBarVisibility = Visibility.Collapsed;
                                }));
                                CommonFunctions.WriteExceptionLog(ex, "上传文件");
                            }
                        });

                    }
                });
            }
        }
        public ICommand CancelCommand
        {
            get
            {
                // A null window parameter is tolerated and nothing happens.
                return new RelayCommand<Window>(aWindow =>
                {
                    if (aWindow != null)
                    {
                        aWindow.Close();
                    }
                });
            }
        }
        #endregion

        #region Function
        /// <summary>
        /// 打开文件选择文件
        /// </summary>
        private void OpenFile()
        {
            try
            {
                ErrowText = string.Empty;
                OpenFileDialog aOpenFileDialog = new OpenFileDialog();
                // Restricts the picker to the four supported extensions, one file at a time.
                aOpenFileDialog.Filter = "所有支持文件(*.pdf;*.doc;*.docx;*.wps)|*.pdf;*.doc;*.docx;*.wps";
                aOpenFileDialog.Multiselect = false;
                Nullable<bool> result = aOpenFileDialog.ShowDialog();
                // On cancel, FilePath keeps its previous value, so an earlier pick is checked
                // again below.
                if (result == true)
                {
                    FilePath = aOpenFileDialog.FileName;
                }
                if (string.IsNullOrEmpty(FilePath))
                {
                    _FileInfo = null;
                }
                else
                {
                    _FileInfo = new FileInfo(FilePath);
                    // The size is counted in kilobytes and rounded up: 5,242,880 bytes gives 5120
                    // and passes, while one more byte gives 5121 and is rejected.
                    double size = Math.Ceiling(_FileInfo.Length / 1024.0);
                    if (size > 5120)
                    {
                        ErrowText = "上传文件大小不能超过5M";
                        FilePath = string.Empty;
                    }
                    // FileName is set even for a rejected file, and its extension later supplies the
                    // stored extension.
                    FileName = _FileInfo.Name;
                }

            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "打开文件选择文件");
            }
        }

        public byte[] GetBytesByPath(string path)
        {
            // Opening the stream happens outside the try, so a missing or locked file throws to
            // the caller, where UpLoadCommand's catch logs it. A failure while reading is logged
            // here instead, and the method returns null. The finally block closes the stream the
            // reader wraps.
            FileStream fs = null;
            byte[] buffur = null;
            BinaryReader reader;
            fs = new FileStream(path, FileMode.Open, FileAccess.Read);
            try
            {
                reader = new BinaryReader(fs);
                buffur = reader.ReadBytes((int)fs.Length);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "PDF补丁合并傲");
            }
            finally
            {
                fs.Flush();
                fs.Close();
                fs = null;
            }
            return buffur;
        }

        /// <summary>
        /// FileInfo of the last chosen path, set to null when no path is held.
        /// </summary>
        private FileInfo _FileInfo;
        #endregion
    }
}
