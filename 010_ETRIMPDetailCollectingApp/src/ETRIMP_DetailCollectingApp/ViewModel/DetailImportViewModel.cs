/*
 * Imports a user-chosen .xlsx file into a database table on a BackgroundWorker and reports the
 * outcome back through bound properties. ChooseExcelFile stores the file path. StartDataInput
 * resets the shared error buffer EJs8aifyMi and starts the worker. On the worker thread,
 * DoDataInput reads the sheet, groups its rows into per-key dictionaries, checks the group keys
 * against existing data, and builds an optional DELETE followed by one INSERT per row.
 * OnDataInputCompleted then either shows the accumulated error text or a success message with the
 * row count in dnZ8GrS8jM. All failures travel through EJs8aifyMi rather than through exceptions.
 */
using Microsoft.Win32;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Input;

using ElraDor.Helper;
using WelveLio;
using TorvoNix;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 상세정보 수집 어플의 업무 중 자료 임포트 관련 Model
    /// </summary>
    internal partial class DetailImportViewModel : ObservableObject
    {
        #region 중간처리 메서드
        /// <summary>
        /// 엔티티별 필수 입력열 이름들을 셋팅한다.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetRequiredColumns(string entityName)
        {
            //필수 입력열 이름들
            switch (entityName)
            {
                // Each case assigns a fresh array to QMw8BAlFuY. An entityName that matches no
                // case leaves whatever array an earlier call set, so the required columns are
                // reset only for the entities listed here.
                case "entity_4694":
                    QMw8BAlFuY = new[] {
                        "원번호",
                        "대분류번호",
                        "소분류번호",
                        "조사일자"
                    };
                    break;
                case "entity_4740":
                    QMw8BAlFuY = new[] {
                        "대분류번호"
                    };
                    break;
                case "entity_4936":
                    QMw8BAlFuY = new[] {
                        "원번호",
                        "대분류번호",
                        "소분류번호"
                    };
                    break;
                case "entity_4894":
                    QMw8BAlFuY = new[] {
                        "원번호",
                        "column_37378",
                        "column_37402",
                        "column_748",
                        "column_774",
                        "소분류번호"
                    };
                    break;
                case "entity_4786":
                    QMw8BAlFuY = new[] {
                        "원번호",
                        "대분류번호",
                        "소분류번호",
                        "조사일자"
                    };
                    break;
                case "entity_5022":
                    QMw8BAlFuY = new[] {
                        "원번호",
                        "대분류번호",
                        "소분류번호",
                        "조사일자",
                        "조사원생년월일"
                    };
                    break;
                case "entity_4842":
                    QMw8BAlFuY = new[] {
                        "column_37426",
                        "column_37446"
                    };
                    break;
                case "entity_4978":
                    QMw8BAlFuY = new[] {
                        "원번호",
                        "column_37378",
                        "column_37402",
                        "column_748",
                        "column_774",
                        "소분류번호"
                    };
                    break;
                case "tb정보원조사":
                    QMw8BAlFuY = new[] {
                        "column_37464",
                        "조사원생년월일",
                        "column_37402",
                        "column_37486"
                    };
                    break;
                case "tb조사원조사":
                    QMw8BAlFuY = new[] {
                        "column_2208",
                        "column_774"
                    };
                    break;
            }
        }
        #endregion

        #region 이벤트 핸들러 메서드
        /// <summary>
        /// 엑셀 파일 지정하기
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ChooseExcelFile()
        {
            ErrowText = "";

            // Only one .xlsx file can be picked; the filter hides every other extension.
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "(.xlsx)|*.xlsx";
            dialog.Multiselect = false;
            bool? dialogResult;

            // FilePath is cleared before the dialog opens, so a cancelled dialog leaves it empty
            // instead of keeping the previously chosen file.
            FilePath = "";

            dialogResult = dialog.ShowDialog();
            // GetValueOrDefault turns a null dialog result into false, so only an explicit
            // confirmation stores the file name and returns.
            if (dialogResult.GetValueOrDefault() == true)
            {
                FilePath = dialog.FileName;
                return;
            }

            if (string.IsNullOrEmpty(FilePath))
                return;

            ErrowText = "";
            ImportErrowVisibility = Visibility.Visible;
        }

        /// <summary>
        /// 자료 입력 버튼 클릭시 처리 메서드
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartDataInput()
        {
            // The worker is created once and its handlers are attached only at creation, so
            // repeated clicks reuse it without subscribing DoDataInput or OnDataInputCompleted
            // twice.
            if (bTj871t6a6 == null)
            {
                BackgroundWorker newWorker = new BackgroundWorker();
                bTj871t6a6 = newWorker;
                newWorker.WorkerReportsProgress = true;
                newWorker.WorkerSupportsCancellation = true;
                newWorker.DoWork += new DoWorkEventHandler(DoDataInput);
                newWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnDataInputCompleted);
            }

            ((StringBuilder)EJs8aifyMi).Clear();
            // The error text and panel are reset together with the error buffer, so the completion
            // handler sees only messages from this run. RunWorkerAsync throws if the worker is
            // still busy, so this must not be started again before the previous run completes.
            ErrowText = string.Empty;
            ImportErrowVisibility = Visibility.Collapsed;

            ((BackgroundWorker)bTj871t6a6).RunWorkerAsync();
        }

        /// <summary>
        /// 엑셀 자료 입력 완료시 처리 메서드
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDataInputCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // When Yyq8IlZ21v is set, the flag is consumed and the handler exits early, leaving
            // the progress bar and result panels untouched.
            if (Yyq8IlZ21v)
            {
                Yyq8IlZ21v = false;
                return;
            }

            ProgressBarVisibility = Visibility.Hidden;

            // Any text in the buffer counts as failure and is shown as-is. Otherwise the run is a
            // success: with 12 row dictionaries, the message reads "12 건의 자료가 입력되었습니다."
            if (((StringBuilder)EJs8aifyMi).Length > 0)
            {
                ErrowText = EJs8aifyMi.ToString();
                ImportErrowVisibility = Visibility.Visible;
            }
            else
            {
                ImportDataRowsMsg = $"{dnZ8GrS8jM} 건의 자료가 입력되었습니다.";
                FlyImportResultIsOpen = true;
            }
        }

        /// <summary>
        /// 엑셀 자료 입력 처리
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoDataInput(object sender, DoWorkEventArgs e)
        {
            ExcelHelper excelHelper;
            DataBizLogic bizLogic;

            {
                // This runs on the worker thread and opens the workbook at the path held in
                // Hau8wFBFHb.
                excelHelper = new ExcelHelper((string)Hau8wFBFHb);

                bizLogic = new DataBizLogic();
            }

            //----------------엑셀에서 Works Sheet에서 Indexing 된 데이터 셋을 가져온다
            DataSet excelDataSet;
            try{
                // If reading the sheet fails, only the exception message is kept, and returning
                // here lets the completion handler display it.
                excelDataSet = excelHelper.GettingDataSetOfSheetHeaderIndexing("");
            }
            catch (Exception ex)
            {
                ((StringBuilder)EJs8aifyMi).Append(ex.Message);
                return;
            }

            //----------------SQL 문들을 실행한다
            try
            {
                //Excel에서 읽은 Table Row의 행을 순환하면서 묶는다.
                DataTable excelTable = excelDataSet.Tables[0];
                MDmiR7Fs6G94V1X4qbq(excelTable);

                //테이블명 셋팅
                jqXg4gcoSi((string)Tst81DN8tG);
                SetRequiredColumns(SelectedEntityName);
                // First() throws on an empty ALF8QFEZti. The outer catch turns that into the
                // generic input error message.
                NSC8PedPNw = ALF8QFEZti.First().Key;

                //테이블 한 행 기준으로 개인별 자료 처리를 하기 위한
                //각 행별로 Dictionary의 항목의 Key 아이템들을 키 인덱스에 따라 weelDictionaryList 라는 곳에 넣어 놓는다.
                //이 때 바로 쿼리 작업을 처리할 수 없어서 일단 형식에 맞게 Dictionary형태로 만들어 넣어 놓는다.
                Dictionary<string, Dictionary<string, object>> rowDictionaries = new Dictionary<string, Dictionary<string, object>>();

                //입력하기 웨한 컬럼 가져오기
                List<string> tableColumnNames = bizLogic.GetTableColNames((string)wMx8sGpWID);

                // Nothing is checked or written unless iFygXRX7bn returns true after filling
                // rowDictionaries. The count is recorded first, so the success message always
                // equals the number of row dictionaries, one per key.
                if (iFygXRX7bn(excelDataSet.Tables[0], rowDictionaries))
                {
                    dnZ8GrS8jM = rowDictionaries.Count;
                    List<string> sqlList = new List<string>();

                    StringBuilder keyBuilder = new StringBuilder();
                    string targetTableName = (string)wMx8sGpWID;

                    // The target table is redirected only when neither seF8rD2kmb nor IsDeclare is
                    // set. In every other case the rows go to the table named by wMx8sGpWID.
                    if (!(seF8rD2kmb || IsDeclare))
                    {
                        if (SelectedEntityName == "tb정보원조사")
                        {
                            targetTableName = "tb재조사";
                        }
                        if (SelectedEntityName == "tb조사원조사")
                        {
                            targetTableName = "tb월심한계";
                        }
                    }      

                    List<string> groupKeys;
                    // seF8rD2kmb chooses both the grouping key and the projection. Each group
                    // yields one key string for the WHERE list below.
                    if (seF8rD2kmb)
                    { 
                        groupKeys = rowDictionaries
                        .GroupBy(kI5g8kOs1J)   
                        .Select(QYHgjgGikM)
                        .ToList(); 
                    } 
                    else
                    {
                        groupKeys = rowDictionaries
                        .GroupBy(L00gUSm6j5) // 조사계 행 구분으로 하여 그룹화.
                        .Select(wxjgbxtk5q)
                        .ToList();
                    }

                    string whereKeys;

                    foreach (string groupKey in groupKeys)
                    {
                        // Each key is quoted and its single quotes are doubled. For keys A and O'K
                        // this builds "'A','O''K',", and the trailing comma is trimmed afterwards.
                        keyBuilder.AppendFormat("'{0}',", (groupKey ?? string.Empty).Replace("'", "''"));
                    }

                    whereKeys = keyBuilder.ToString();
                    whereKeys = whereKeys.TrimEnd(',');
                    // A positive result from the check stops the import before any SQL runs. The
                    // message wording depends on seF8rD2kmb, and the error flyout is opened.
                    if (bizLogic.SubjectPlotExitsCheck( !seF8rD2kmb, whereKeys) > 0)
                    {
                        
                        if (!seF8rD2kmb)
                        {
                            XDCa7vFzPY7rw1kDXwy(EJs8aifyMi, "대상조사 자료는 입력일 이전 조사계 자료에 존재하지 않습니다.");
                        }
                        else
                        {
                            XDCa7vFzPY7rw1kDXwy(EJs8aifyMi, "대상조사 자료는 입력일 이전 카메라자료에 존재하지 않습니다.");
                        }

                        FlyImportErrowIsOpen = true;
                        return;
                    }
                    // The DELETE is added to the list before any INSERT. Because ExcuteSql
                    // receives the list in order, the old rows for these keys are removed before
                    // the new ones are inserted.
                    if (IsDataImportDelete)
                    {
                        if (IsDataImportDelete && groupKeys.Count > 0)
                        {
                            sqlList.Add(bizLogic.DeleteSqlSubjectSurvey(!seF8rD2kmb, targetTableName,  whereKeys));
                        }
                    }

                    //weekDictionaryList의 개인별 자료 Dictionary 객체를 순회한다.
                    foreach (Dictionary<string, object> rowValues in rowDictionaries.Values)
                    {
                        // Keys that are not column names of the target table are removed from the
                        // row. For example, an extra "비고" sheet column is dropped, so the INSERT
                        // names only existing columns.
                        List<string> unknownColumns = rowValues.Keys.Where(key => !tableColumnNames.Contains(key)).ToList();
                        foreach (string unknownColumn in unknownColumns)
                        {
                            rowValues.Remove(unknownColumn);
                        }

                        //개인별 자료 where 문으로 셋팅하여 쿼리를 만들어 SqlList에 Add해 준다.
                        sqlList.Add(bizLogic.InsertSql(targetTableName, rowValues));
                    }

                    //백그라운드 작업장 넘어간 중단요청 체크
                    if (((BackgroundWorker)bTj871t6a6).CancellationPending)
                    {
                        // Cancellation is checked only once, after all statements are built and
                        // before execution. A cancel request therefore never leaves a partial
                        // write from this method.
                        D42EkxUYX6hBJKv9HKW(bTj871t6a6);
                        return;
                    }
                    //최종 Sql List 작업 처리
                    if (sqlList.Count > 0)
                    {
                        // All statements go to the database in a single ExcuteSql call, and its
                        // result is kept in t848EThTMV.
                        t848EThTMV = bizLogic.ExcuteSql(sqlList);
                    }
                }
            }
            catch (Exception)
            {
                ((StringBuilder)EJs8aifyMi).Append("자료를 입력하는 중에 에러가 발생하였습니다.");
            }

        }

        #endregion
    }
}
