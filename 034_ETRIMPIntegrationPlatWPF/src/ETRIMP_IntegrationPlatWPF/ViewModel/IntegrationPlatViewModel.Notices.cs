// What the main view model's piece .VersionAndMessages (message count, new-version notice, scoring, feedback archive)
// uses and no file declares, written from its uses.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Windows.Data;
using DetailEntities.SC;
using EvmeBex;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel
    {
        /// <summary>the lower-right notice of a new version (CheckNewVersion shows one at a time)</summary>
        private readonly LowerRightMsgRemindViewModel _rightDownVM = new LowerRightMsgRemindViewModel();
        public LowerRightMsgRemindViewModel RightDownVM
        {
            get { return _rightDownVM; }
        }

        /// <summary>the business code the message count is limited to (empty: all messages)</summary>
        public string BizCode { get; set; }

        /// <summary>the local queries of the message count and the scoring</summary>
        private readonly LocalQueryModel iRModel = new LocalQueryModel();

        /// <summary>the loaded data the feedback rows are archived with (nothing loaded: the list goes back to its first row)</summary>
        private DataSet ds;

        /// <summary>the view over the feedback list</summary>
        private ICollectionView custListCollectionView
        {
            get { return CollectionViewSource.GetDefaultView(shfkList ?? new ObservableCollection<shyd_fk>()); }
        }

        /// <summary>an error of the archive step is shown to the user</summary>
        private void AddError(string error)
        {
            ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(error);
        }

        /// <summary>the message search: the business code (Ys_Bm) as the push messages' area code</summary>
        public class SearchKeyWord
        {
            private const string CountAll = "select count(*) from push_msg";
            private const string CountOfCode = "select count(*) from push_msg where area_code = '{0}'";

            public string Ys_Bm { get; set; }

            /// <summary>the count statement of the search</summary>
            public string ToKeyWord()
            {
                return string.IsNullOrEmpty(Ys_Bm) ? CountAll : string.Format(CountOfCode, Ys_Bm.Replace("'", "''"));
            }
        }

        /// <summary>runs a statement on the local database</summary>
        private sealed class LocalQueryModel
        {
            internal DataSet QueryTableDs(string sql)
            {
                return new DataOperate().Query(sql);
            }
        }

        /// <summary>
        /// the archive of the feedback rows: each row becomes a row of the loaded data's table
        /// DJ_gb_tg_big_head (its columns are the row's properties); the error text, or null when done
        /// </summary>
        private static class DJ_gb_tg_big_headService
        {
            internal static string CreateDJ_gb_tg_big_headByHousing(DataSet housing, ObservableCollection<shyd_fk> rows)
            {
                try
                {
                    DataTable table = housing.Tables.Contains("DJ_gb_tg_big_head") ? housing.Tables["DJ_gb_tg_big_head"] : housing.Tables.Add("DJ_gb_tg_big_head");
                    PropertyInfo[] properties = Array.FindAll(typeof(shyd_fk).GetProperties(BindingFlags.Public | BindingFlags.Instance), p => p.GetIndexParameters().Length == 0);
                    foreach (PropertyInfo property in properties)
                    {
                        if (!table.Columns.Contains(property.Name))
                        {
                            table.Columns.Add(property.Name, typeof(object));
                        }
                    }
                    foreach (shyd_fk row in rows)
                    {
                        DataRow archived = table.NewRow();
                        foreach (PropertyInfo property in properties)
                        {
                            archived[property.Name] = property.GetValue(row, null) ?? DBNull.Value;
                        }
                        table.Rows.Add(archived);
                    }
                    return null;
                }
                catch (Exception ex)
                {
                    return ex.Message;
                }
            }
        }
    }
}
