/*
 * Helpers for the verification view model: restoring grid contents after a reload, appending
 * search-filter SQL, doubling quotes in literals, and bulk check or uncheck. The check helpers
 * also rebuild _primaryKeyItems, a map from primary key to checked row. They show WaitImg through
 * the UI dispatcher before the work and hide it afterwards.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ElraDor.ViewModel;
using DalraRex.Model;
using System.Xml.Serialization;
using Microsoft.Win32;
using ETRIMP_Common;
using System.Windows.Controls.Primitives;
using Entities;
using System.Windows.Forms;
using WelveLio;
using ElraDor.Properties;
using ExchangeRateEntities;
using System.Windows.Threading;
using System.Windows.Interactivity;
namespace DalraRex.ViewModel
{
    public partial class PIMVerificationViewModel : ObservableObject
    {
        /// <summary>
        /// Copies tempCollection into the collection of the current tab and focuses its first row;
        /// HXCX only copies, and NMax is stored even when the tag matches no tab.
        /// </summary>
        private void RestoreSelection(int nMax, ObservableCollection<ParentClass> tempCollection)
        {
            if (SelectTag.Equals(VerificationOperation.HXSB.ToString()))
            {
                DataGridQuickUpdate.CopyCollection(DeclarationsCollection, tempCollection);
                if (DeclarationsCollection.Count > 0)
                {
                    SelectItem = DeclarationsCollection.First();
                }
            }
            else if (SelectTag.Equals(VerificationOperation.FPL.ToString()))
            {
                DataGridQuickUpdate.CopyCollection(RealAllocationFeedBackCollection, tempCollection);
                if (RealAllocationFeedBackCollection.Count > 0)
                {
                    SelectItemFeedBack = RealAllocationFeedBackCollection.First();
                }
            }
            else if (SelectTag.Equals(VerificationOperation.HXCX.ToString()))
            {
                DataGridQuickUpdate.CopyCollection(SelectCollection, tempCollection);
            }

            NMax = nMax;
        }

        /// <summary>
        /// 手册核销查询SQL
        /// </summary>
        private void SetHXSBSqlComplate(StringBuilder sb)
        {
            // Adds a separating space only when the builder already holds text.
            if (sb.Length > 0)
            {
                sb.Append(" ");
            }

            // entityName is AsEntity's short type name; the three names checked first share one
            // set of filters.
            string entityName = AsEntity.GetType().Name;
            // Quotes are doubled before the value is formatted into the equality and LIKE literals
            // below.
            string queryContent = EscapeSqlValue(QueryContent);
            if ("PIMVerificationViewModel".Equals(entityName) || "PIMRealAllocationViewModel".Equals(entityName) || "PCMaginDeclaration".Equals(entityName))
            {
                // A goods-number search compares several columns at once, for example 12 matches
                // numeric RowID or SendGoodsNo equal to 12, CheckContNo '12', or ContractRegNo
                // starting with 12; any other search option does a substring LIKE on CheckContno.
                if (SearchSelectedItem.Name == Resources.GoodsNo)
                {
                    sb.Append(String.Format(@" AND (CONVERT(float, A.RowID) = '{0}' OR CONVERT(float, A.SendGoodsNo) = '{0}' OR A.CheckContNo = '{0}' OR A.ContractRegNo like '{0}%') ", queryContent));
                }
                else
                {
                    sb.Append(String.Format(@" AND A.CheckContno LIKE '%{0}%'", queryContent));
                }
            }
            else if ("CustomsCode".Equals(entityName))
            {
                if (SearchSelectedItem.Name == Resources.GoodsNo)
                {
                    sb.Append(String.Format(@" AND (CONVERT(float ,A.DocSendGoodsNO) = '{0}' OR CONVERT(float ,A.MatSendgoodsNO) = '{0}') ", queryContent));
                }
                else
                {
                    sb.Append(String.Format(@" AND A.CheckContno LIKE '%{0}%'", queryContent));
                }
            }
            else
            {
                if (SearchSelectedItem.Name == Resources.GoodsNo)
                {
                    sb.Append(String.Format(@" AND  ContractRegNo like '%{0}%' ", queryContent));
                }
                else
                {
                    sb.Append(String.Format(@" AND A.CheckContno LIKE '%{0}%'", queryContent));
                }
            }
        }

        /// <summary>
        /// Null stays null; otherwise each single quote is doubled, so a'b becomes a''b.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// WaitImg is set to true through the dispatcher and the Wait() blocks until that has run;
        /// the rows are then flagged. When checking, the map is rebuilt from page 1 of NMax rows
        /// freshly queried via InputCollection, and when unchecking it ends empty.
        /// </summary>
        private void SetDeclarationsChecked(bool isChecked)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                WaitImg = true;
            })).Wait();
            Thread.Sleep(80);

            DeclarationsCollection.ToList().ForEach(p => p.Selected = isChecked);

            ObservableCollection<ParentClass> _new = new ObservableCollection<ParentClass>();
            if (isChecked)
            {
                _new = GetCollectionPage(InputCollection(), NMax, 1, out int totalCount);
            }

            _primaryKeyItems.Clear();
            foreach (var pc in _new)
            {
                // Dictionary.Add throws if two rows return the same primary key.
                _primaryKeyItems.Add(pc.GetPrimaryKeyValue(), pc);
            }

            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                WaitImg = false;
            }));
        }

        /// <summary>
        /// Unlike the declarations helper, this one fills the map from rows already loaded, with no
        /// requery, clearing it before the row flags are changed.
        /// </summary>
        private void SetFeedBackChecked(bool isChecked)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                WaitImg = true;
            })).Wait();
            Thread.Sleep(80);

            _primaryKeyItems.Clear();
            if (isChecked)
            {
                foreach (var pc in RealAllocationFeedBackCollection)
                {
                    _primaryKeyItems.Add(pc.GetPrimaryKeyValue(), pc);
                }
            }

            RealAllocationFeedBackCollection.ToList().ForEach(p => p.Selected = isChecked);

            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                WaitImg = false;
            }));
        }

        /// <summary>
        /// Exact, case-sensitive string match; a null ColumnDate throws NullReferenceException.
        /// </summary>
        private static bool IsColumnDate(ColumnTemp column, string sb_ym)
        {
            return column.ColumnDate.Equals(sb_ym);
        }
    }
}
