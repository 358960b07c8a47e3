/*
 * Looks up ParentClass records in a cached list by primary key and marks the match as selected. It
 * also provides a thread-pausing helper and report-cache entry points that return fixed values.
 * All of these are private or public members of the partial DBTS view model.
 */
using Entities;
using ETRIMP_Common;
using ElraDor.Helper;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public partial class DBTSViewModel : ObservableObject
    {
        /// <summary>
        /// Sleep Millisecond
        /// </summary>
        /// <param name="ms"></param>
        private void SleepMs(int ms)
        {
            Thread.Sleep(ms);
        }

        private void WriteImgToFile(int currentIndex,string cacheCode)
        {
        }

        #region Application Form
        private ParentClass checkExistInCache(List<ParentClass> cache, string UniqueKeyValue)
        {
            ParentClass parent = null;
            foreach (ParentClass dbD in cache)
            {
                // Keys are compared as strings, so the first entry whose key text equals
                // UniqueKeyValue is returned and marked Selected, and any later duplicates stay
                // untouched. With an empty list or no match the result is null.
                if (dbD.GetPrimaryKeyValue().ToString() == UniqueKeyValue)
                {
                    parent = dbD;
                    dbD.Selected = true;
                    break;
                }
            }
            return parent;
        }

        private int UpdateParentStatus(ParentClass app,string updateFlag)
        {
            foreach (ParentClass dbD in dbtsList)
            {
            }
            return 0;
        }
        #endregion


        public int MakeDBTSReportCache(string dbDCode)
        {
            return 0;
        }

        public bool UpDownReportFiles()
        {
            return true;
        }

    }
}
