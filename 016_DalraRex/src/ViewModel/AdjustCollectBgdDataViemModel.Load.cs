/*
 * Loads adjustment rows on a background task and fills DataCollection for the dialog. WaitImg is
 * switched on through the UI dispatcher before the fetch and off again once rows are copied in.
 * Each fetched row gets its start and end values set from the current time. If no rows arrive, a
 * message is shown and the dialog closes with a false result. Any exception clears WaitImg and
 * shows a different message instead.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using DalraRex.Model;
using System.Threading.Tasks;
using TalviFen;
using System.Collections.ObjectModel;
using Entities;
using Entities.PlatFormEntities;
using ExchangeRateEntities;
using Entities.CustomsDeclaration;
using HtmlAgilityPack;
using WelveLio;
using System.Data.OleDb;
using Entities.MatchingDocuments;

namespace DalraRex.ViewModel
{
    public partial class AdjustCollectBgdDataViemModel : ObservableObject
    {
        public void Load(Window window)
        {
            // The fetch runs off the UI thread; the collection, WaitImg and window changes below
            // are marshalled through Application.Current.Dispatcher.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    //根据调整方式显示选择列
                    if (AdjustFromIndex == 0)
                        CheckBoxColumnVisibility = Visibility.Collapsed;
                    else if (AdjustFromIndex == 1)
                        CheckBoxColumnVisibility = Visibility.Visible;

                    // BeginInvoke followed by Wait blocks this task until WaitImg is set, so the
                    // indicator is on before the fetch starts.
                    Application.Current.Dispatcher.BeginInvoke(
                        new Action(() =>
                        {
                            WaitImg = true;
                        })).Wait();

                    // Pauses only the background task for 80 ms; the UI thread is not blocked by
                    // it.
                    System.Threading.Thread.Sleep(80);

                    //获取数据
                    ObservableCollection<AdjustEntity> returnData =
                        new ObservableCollection<AdjustEntity>(bizLogic.GetJlsbData<AdjustEntity>());

                    //页面赋值
                    foreach (AdjustEntity temp in returnData)
                    {
                        //设置调整日期
                        temp.st_date = DateTime.Now;
                        // Start and end come from separate DateTime.Now calls, and the text fields
                        // use the default ToString format.
                        temp.end_date = DateTime.Now;
                        temp.st_text = DateTime.Now.ToString();
                        temp.end_text = DateTime.Now.ToString();
                    }
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // Invoke is synchronous, so DataCollection is filled before the empty
                        // check below reads it.
                        ETRIMP_BusinessLogic.DataGridQuickUpdate.CopyCollection(DataCollection, returnData);
                    }));

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WaitImg = false;

                        if (DataCollection.Count == 0)
                        {
                            ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null,
                                ETRIMP_ZHCNResource.Language.GetLanguage(21632),
                                ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Information,
                                ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Error);
                            // Setting DialogResult closes the window, which WPF allows only when
                            // it was opened with ShowDialog.
                            window.DialogResult = false;
                        }
                    }));
                }
                catch (Exception)
                {
                    // Exceptions are not rethrown, and the dialog stays open.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WaitImg = false;

                        ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null,
                            ETRIMP_ZHCNResource.Language.GetLanguage(18538),
                            ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Information,
                            ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Asterisk);
                    }));
                }
            });
        }
    }
}
