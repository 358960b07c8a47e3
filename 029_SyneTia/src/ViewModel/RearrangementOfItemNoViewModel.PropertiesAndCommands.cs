/*
 * Stores numbered occurrence flags for the rows of OperatingData, grouped by their PrimaryKey and
 * ForeignKey values joined together. The OK command runs OkButtonDataSaveToSQLServer on a worker
 * task while a busy overlay shows, then returns to the UI thread to close the dialog or show the
 * failing groups. A group of more than 99 rows is added to errorEx, which blocks the whole save.
 * Otherwise each distinct value of the column named by PrimaryKey becomes one UPDATE, and the list
 * runs as one call. isOpenBorder stops both commands while a save is running.
 */
using SyneTiaBizLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using EvmeBex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Text;

namespace SyneTia.ViewModel
{
    public class RearrangementOfItemNoViewModel : ObservableObject
    {
        /// <summary>
        /// 証明書発行クエリ
        /// </summary>
        private readonly CertificationCollectingQuery certificationCollectingQuery = new CertificationCollectingQuery();

        /// <summary>
        /// データ処理エンジン
        /// </summary>
        private DataOperationFunctions myDataOperationFunctions = new DataOperationFunctions();

        /// <summary>
        /// Source rows. Before OK runs, it must be set with PrimaryKey and ForeignKey columns plus
        /// the column named by the PrimaryKey property. Its TableName is the target of every
        /// UPDATE.
        /// </summary>
        public DataTable OperatingData;

        /// <summary>证明编号 of the first record (the collection screen hands it over)</summary>
        public string CertificateNo { get; set; }
        private string labelData;
        private Visibility errorAndBackgroundVisibility = Visibility.Collapsed;
        private bool isOpenBorder;
        private bool isOpenFlyFail;
        /// <summary>
        /// エラーテキスト
        /// </summary>
        private string errorText;
        /// <summary>
        /// エラーのビュー
        /// </summary>
        private Visibility errorDetailVisibility = Visibility.Collapsed;
        /// <summary>
        /// Collects the labels of groups that exceed the 99-row limit. It is cleared at the start
        /// of each OK run and after a save exception.
        /// </summary>
        private StringBuilder errorEx = new StringBuilder();

        /// <summary>
        /// キー情報
        /// </summary>
        private string primaryKey;

        /// <summary>
        /// キー情報参照
        /// </summary>
        public string PrimaryKey
        {
            // Holds a column name, not a key value. The save reads each row's value from this
            // column and also writes the name itself into the flag column.
            get { return primaryKey; }
            set { primaryKey = value; }
        }



        /// <summary>
        /// 選別結果
        /// </summary>
        public string SelectRowsText
        {
            get { return labelData; }
            set { labelData = value; RaisePropertyChanged("SelectRowsText"); }
        }

        /// <summary>
        /// 処理中表示
        /// </summary>
        public Visibility BorderThicknessVisibility
        {
            get { return errorAndBackgroundVisibility; }
            set
            {
                errorAndBackgroundVisibility = value;
                RaisePropertyChanged("BorderThicknessVisibility");
            }
        }

        /// <summary>
        /// IsOpenFlyFail
        /// </summary>
        public bool IsOpenFlyFail
        {
            get { return isOpenFlyFail; }
            set
            {
                isOpenFlyFail = value;
                RaisePropertyChanged("IsOpenFlyFail");
            }
        }


        /// <summary>
        /// エラーテキスト
        /// </summary>
        public string ErrorText
        {
            get { return errorText; }
            set
            {
                errorText = value;
                RaisePropertyChanged("ErrorText");
            }
        }

        /// <summary>
        /// エラーの詳細表示
        /// </summary>
        public Visibility ErrowDetailVisibility
        {
            get { return errorDetailVisibility; }
            set
            {
                errorDetailVisibility = value;
                RaisePropertyChanged("ErrowDetailVisibility");
            }
        }

        /// <summary>
        /// キャンセルコマンドメソッド
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand<Window>((e) =>
                {
                    // Cancel does nothing while a save runs. Otherwise it sets DialogResult false,
                    // which closes the window, and only does so once Activate succeeds.
                    if (isOpenBorder == true) return;

                    if (e == null) return;

                    if (e != null && e.Activate())
                    {
                        e.DialogResult = false;
                        return;
                    }

                });
            }
        }

        /// <summary>
        /// OKコマンド
        /// </summary>
        public ICommand BtnOKCommand
        {
            get
            {
                return new RelayCommand<Window>((e) =>
                {
                    // isOpenBorder is set before the task starts and reset only on failure,
                    // because a successful save closes the window.
                    if(e == null) return;

                    if(isOpenBorder == true) return;

                    try
                    {
                        ErrowDetailVisibility = Visibility.Collapsed;
                        errorEx.Clear();
                        isOpenBorder = true;
                        BorderThicknessVisibility = Visibility.Visible;
                        // The save catches its own exceptions and returns a bool, so the
                        // continuation always has a result. It then invokes on the Dispatcher
                        // because it changes bound properties.
                        Task<bool> task = Task.Factory.StartNew(() =>
                        {
                            return OkButtonDataSaveToSQLServer();
                        });

                        task.ContinueWith((t) =>
                        {

                            // WPF UIスレッド上で実行したい処理
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                if (t.Result == true)
                                {
                                    BorderThicknessVisibility = Visibility.Collapsed;

                                    if (e != null && e.Activate())
                                    {
                                        e.DialogResult = true;
                                    }

                                    return;
                                }

                                // The text lists the labels collected in errorEx. It has only the
                                // fixed prefix when the save failed for another reason, such as no
                                // statement being built.
                                ErrorText = "受取番号に不整合があります。" + errorEx;
                                BorderThicknessVisibility = Visibility.Collapsed;
                                IsOpenFlyFail = true;
                                isOpenBorder = false;
                                ErrowDetailVisibility = Visibility.Visible;
                            }));
                        });

                    }
                    catch(Exception ex)
                    {
                        // This catch covers only errors raised while starting the task, not the
                        // continuation.
                        isOpenBorder = false;
                        BorderThicknessVisibility = Visibility.Collapsed;
                        CommonFunctions.WriteExceptionLog(ex, "業務処理で予期しないエラーが発生しました。 ");
                    }                    
                });
            }
        }

        public ICommand DetailMouseClickCommands
        {
            get
            {

                return new RelayCommand(() => { IsOpenFlyFail = true; });
            }
        }

        public ICommand BackDetailsMouseClickCommand
        {
            get
            {

                return new RelayCommand(() => { IsOpenFlyFail = false; });
            }
        }

        private bool OkButtonDataSaveToSQLServer()
        {
            try
            {
                // PrimaryKeys collects the UPDATE statements. Inerte collects the distinct joined
                // PrimaryKey and ForeignKey labels, in first-seen order.
                List<string> PrimaryKeys = new List<string>();
                List<string> @Inerte = new List<string>();
                   var vv = OperatingData.AsEnumerable().Select((e) =>
                {

                    return new { e = e["PrimaryKey"].ToString() + e["ForeignKey"].ToString() };

                }).Distinct();

                foreach (var item in vv)
                {
                    Inerte.Add(item.e);
                }

                // Each label is checked on its own. A group over 99 rows is reported as its first
                // six characters, a space and the rest, so 123456ABC gives 123456 ABC followed by
                // a slash, and no statement is built for it.
                Inerte.ForEach((e) =>
                {
                    
                    int num = (OperatingData.AsEnumerable().Count((ee) => ee["PrimaryKey"].ToString() + ee["ForeignKey"].ToString() == e));

                    // Because of this limit, the count of distinct values below never exceeds 99,
                    // so the two-digit padded column number always fits.
                    if (num > 99)
                    {
                        errorEx.Append(e.Substring(0, 6) + " " + e.Substring(6) + " / ");
                        return;
                    }

                    // list holds the distinct values of the PrimaryKey-named column within this
                    // group. Each value gets its own numbered flag column.
                    List<string> list = OperatingData.AsEnumerable().Where((ee) => ee["PrimaryKey"].ToString() + ee["ForeignKey"].ToString() == e).Select((ee) => ee[PrimaryKey].ToString()).Distinct().ToList();

                    if (list.Any() == false) return;

                    int rowNumber = 0;

                    // Every UPDATE for a group uses the key pair of its first row in the WHERE
                    // clause.
                    DataRow keyRow = OperatingData.AsEnumerable().First((r) => r["PrimaryKey"].ToString() + r["ForeignKey"].ToString() == e);

                    list.ForEach((ee) =>
                    {
                        rowNumber++;

                        // rowNumber is padded to two digits to form the column name, so the third
                        // value of a group writes to column 03. Single quotes in every spliced
                        // value are doubled.
                        PrimaryKeys.Add($"UPDATE {OperatingData.TableName} SET 順不同で {rowNumber.ToString().PadLeft(2, '0')} 回出現フラグ =  '{(PrimaryKey ?? string.Empty).Replace("'", "''")}' , 順不同でN回出現エラー内容 =  '{ee.Replace("'", "''")}' WHERE PrimaryKey = '{keyRow["PrimaryKey"].ToString().Replace("'", "''")}' AND ForeignKey = '{keyRow["ForeignKey"].ToString().Replace("'", "''")}'");

                    });

                });

                // Statements run only if at least one was built and no group hit the limit, so one
                // oversized group stops the entire batch. ExecuteSqlListBool's result is returned
                // as is.
                if (PrimaryKeys.Count > 0 && errorEx.Length < 1)
                {
                    return myDataOperationFunctions.ExecuteSqlListBool(PrimaryKeys);
                }

                return false;
            }
            catch (Exception ex)
            {
                // Clearing errorEx here means the UI shows only the fixed error prefix after an
                // exception.
                errorEx.Clear();
                CommonFunctions.WriteExceptionLog(ex, "業務処理で予期しないエラーが発生しました。 ");
                return false;
            }
        
        }

    }
}
