/*
 * Nested helpers: z holds one string, sb_ym, and offers two methods that each report whether a
 * ColumnTemp's ColumnDate equals it, so they can serve as column predicates; FplType is a
 * two-value enum.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;

using ElraDor.Helper;
using ETRIMP_ControlLibrary.UserControls;

using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using WelveLio;
using DalraRex.Model;
using Entities;
using TalviFen;
using Microsoft.Reporting.WinForms;
using Newtonsoft.Json;
using System.Data.OleDb;



namespace DalraRex.ViewModel
{
    public partial class JhfplViewModel : ElraDor.Helper.ObservableObject
    {
        private sealed partial class z
        {
            public string sb_ym;


            public bool MatchesColumnDate(ColumnTemp column)
            {
                // The test runs ColumnDate's own Equals with sb_ym as the argument.
                return column.ColumnDate.Equals(sb_ym);
            }

            /// <summary>
            /// Runs the same test as MatchesColumnDate.
            /// </summary>
            public bool MatchesColumnDateAgain(ColumnTemp column)
            {
                return column.ColumnDate.Equals(sb_ym);
            }
        }

        private enum FplType
        {
            FPLBA, FPLBG
        }
    }
}
