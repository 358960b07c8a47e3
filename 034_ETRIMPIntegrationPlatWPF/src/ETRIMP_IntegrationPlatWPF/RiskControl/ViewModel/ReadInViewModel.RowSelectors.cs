/*
 * Static helpers that fit LINQ key selectors, result selectors and filters for matching records
 * held as string dictionaries against DataRow records passed as object. Key selectors read the
 * InvtNo field, most of them trimmed, from either side. Pair builders bundle a dictionary with its
 * row in a ValueTuple. Filters check such a pair against the row's starttime/endtime window and
 * status columns, and unwrappers hand the dictionary back. The methods share no state, so each one
 * can be used on its own.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ElraDor.Helper;
    using System.Data;
    using WelveLio;
    using System.Windows.Input;
    using ElraDor.Model;
    using ETRIMP_Common;
    using ETRIMP_ControlLibrary;
    using System.Windows;
    using MahApps.Metro.Controls.Dialogs;
    using System.Windows.Forms.Integration;
    using System.Windows.Forms;
    using EvmeBex;
    using Newtonsoft.Json;
    using System.Windows.Threading;
	using Newtonsoft.Json.Converters;


    public partial class ReadInViewModel : ObservableObject
    {
        /// <summary>
        /// Builds a fixed-order array of 17 camera-row values followed by 11 clearance and depart
        /// values, 28 in all. The position in the array is the only thing that identifies each
        /// value, so inserting or moving an entry shifts every later one.
        /// </summary>
        private static string[] getSelectedFields_Camera(DataRow cameraRow, DataRow clearanceRow, DataRow firstDepartRow, DataRow secondDepartRow, DataRow thirdDepartRow)
        {
            // cameraRow and clearanceRow are read unconditionally. Only the three depart rows may
            // be null, and each null one gives "" in its slot. PadLeft turns an EntryRegisterId of
            // "7" into "07" and leaves "12" unchanged.
            return new string[]
            {
                cameraRow.Field<string>(infOfCY.ShipAgencyCode),          // 船代代码
                cameraRow.Field<string>(infOfCY.LoadingVessel),
                cameraRow.Field<string>("COLUMN_158042"),
                cameraRow.Field<string>(infOfPool.CreatedTime),
                cameraRow.Field<string>("COLUMN_36802"),
                cameraRow.Field<string>("COLUMN_157450"),
                cameraRow.Field<string>("COLUMN_83464"),
                cameraRow.Field<string>("COLUMN_156898"),
                cameraRow.Field<string>("COLUMN_156616"),
                cameraRow.Field<string>("COLUMN_158058"),
                cameraRow.Field<string>("COLUMN_156994"),
                cameraRow.Field<string>("COLUMN_156630"),
                cameraRow.Field<string>("COLUMN_158066"),
                cameraRow.Field<string>("COLUMN_156946"),
                cameraRow.Field<string>("COLUMN_156644"),
                cameraRow.Field<string>("COLUMN_111036"),
                cameraRow.Field<string>("COLUMN_158020"),
                clearanceRow.Field<string>(clientInfOfLC.EntryRegisterId).PadLeft(2, '0'),
                clearanceRow.Field<string>(infOfInv.InvtNo),
                clearanceRow.Field<string>(clientInfOfLC.DocNumber),
                clearanceRow.Field<string>(clientInfOfLC.BillNo),
                clearanceRow.Field<string>(clientInfOfLC.ExecDate),
                firstDepartRow == null ? "" : firstDepartRow.Field<string>(clientInfOfLC.DepartDateStamp),
                clearanceRow.Field<string>("COLUMN_157514"),
                secondDepartRow == null ? "" : secondDepartRow.Field<string>(clientInfOfLC.DepartDateStamp),
                clearanceRow.Field<string>("COLUMN_158594"),
                thirdDepartRow == null ? "" : thirdDepartRow.Field<string>(clientInfOfLC.DepartDateStamp),
                clearanceRow.Field<string>(clientInfOfLC.ArrivalDateProgram)
            };
        }

        private static string GetBGSD_Camera(Dictionary<string, string> dict)
        {
            // The indexer throws KeyNotFoundException if InvtNo is absent. Trimming lets " 123 "
            // match "123".
            return dict[infOfInv.InvtNo].ToString().Trim();
        }

        /// <summary>
        /// This key is trimmed, like GetBGSD_Camera, so values with padding still join.
        /// </summary>
        private static string GetBGSD_Invt(object obj)
        {
            DataRow dataRow = (DataRow)obj;
            // The null-conditional call returns null for a DBNull InvtNo instead of throwing.
            return dataRow.Field<string>(infOfInv.InvtNo)?.Trim();
        }

        private static ValueTuple<Dictionary<string, string>, DataRow> getKeyValuePair_Camera(Dictionary<string, string> dict, object obj)
        {
            // Carries the dictionary together with its matched row so the next filter can read
            // both.
            return new ValueTuple<Dictionary<string, string>, DataRow>(dict, (DataRow)obj);
        }

        private static bool GetExportPool_Camera(ValueTuple<Dictionary<string, string>, DataRow> dict)
        {
          // The null check short-circuits before Convert.ToDateTime runs. Both bounds are
          // inclusive, and the row's starttime/endtime columns must hold DateTime values for
          // Field<DateTime> to succeed.
          return  dict.Item1[infOfPool.CreatedTime]!=null
                    && Convert.ToDateTime(dict.Item1[infOfPool.CreatedTime].ToString()) >= dict.Item2.Field<DateTime>("starttime")
                    && Convert.ToDateTime(dict.Item1[infOfPool.CreatedTime].ToString()) <= dict.Item2.Field<DateTime>("endtime");
        }

        private static ValueTuple<Dictionary<string, string>, string> getKeyValuePair(ValueTuple<Dictionary<string, string>, DataRow> dict)
        {
           // Replaces the row with its EDI_SEND string, keeping the dictionary.
           return new ValueTuple<Dictionary<string, string>, string>(dict.Item1, dict.Item2.Field<string>(Constant_ExportPool.EDI_SEND));
        }

        private static bool getResult(Dictionary<string, string> dictEDISend)
        {
            // True only when InvtNo is non-empty and EDI_SEND is empty. The dictionary must
            // contain both keys.
            return dictEDISend[infOfInv.InvtNo].ToString() != "" && dictEDISend[Constant_ExportPool.EDI_SEND].ToString() == "";
        }

        private static string GetBGSD_Invt_noClearence(object obj)
        {
            DataRow dataRow = (DataRow)obj;
            // Returns the value untrimmed, unlike GetBGSD_Invt.
            return dataRow.Field<string>(infOfInv.InvtNo);
        }

        private static DataRow rowFrom(object obj)
        {
            // Only a cast, so an object that is not a DataRow throws InvalidCastException.
            DataRow dataRow = (DataRow)obj;
            return dataRow;
        }

        private static string GetBGSD(Dictionary<string, string> dict)
        {
           return dict[infOfInv.InvtNo].ToString().Trim();
        }

        private static string GetBGSD_From_DictionaryKey(IGrouping<string, DataRow> igroup)
        {
            // Trims the group key so it matches the trimmed dictionary keys.
            return igroup.Key.Trim();
        }

        private static ValueTuple<Dictionary<string, string>, string> getKeyValuePair_noClearence(Dictionary<string, string> dict, IGrouping<string, DataRow> igroup)
        {
           // Takes EDI_SEND from the group's first row. A group made by GroupBy always has at
           // least one element.
           return new ValueTuple<Dictionary<string, string>, string>(dict, igroup.ElementAt(0)[Constant_ExportPool.EDI_SEND].ToString());
        }

        private static string GetBGSD_CC(Dictionary<string, string> dict)
        {
            return dict[infOfInv.InvtNo].ToString().Trim();
        }

        private static string GetBGSD_WL(object obj)
        {
            // Uses the indexer with ToString, so a DBNull InvtNo becomes "" rather than null as in
            // GetBGSD_Invt.
            DataRow dataRow = (DataRow)obj;
            return dataRow[infOfInv.InvtNo].ToString().Trim();
        }

        private static ValueTuple<Dictionary<string, string>, DataRow> getKeyValuePair_origin_LL(Dictionary<string, string> dict, object obj)
        {
           return new ValueTuple<Dictionary<string, string>, DataRow>(dict, (DataRow)obj);
        }

        private static bool GetExportPool_LL(ValueTuple<Dictionary<string, string>, DataRow> dict)
        {
          // Passes only when COLUMN_158424 equals "VALUE_56616", COLUMN_158440 is not blank after
          // trimming, and CreatedTime lies inclusively between starttime and endtime. Unlike the
          // camera filter, this one has no null check on CreatedTime and parses through
          // CommonFunctions.ToDateTime.
          return dict.Item2["COLUMN_158424"].Equals("VALUE_56616")
                    && dict.Item2["COLUMN_158440"].ToString().Trim() != ""
                    && CommonFunctions.ToDateTime(dict.Item1[infOfPool.CreatedTime].ToString()) <= CommonFunctions.ToDateTime(dict.Item2["endtime"].ToString())
                    && CommonFunctions.ToDateTime(dict.Item1[infOfPool.CreatedTime].ToString()) >= CommonFunctions.ToDateTime(dict.Item2["starttime"].ToString());
        }

        private static Dictionary<string, string> getDictFromVolatureTuple(ValueTuple<Dictionary<string, string>, DataRow> value)
        {
            // Drops the row after filtering, leaving just the dictionary.
            return value.Item1;
        }

        private static bool GetDeclare_LL(Dictionary<string, string> dict)
        {
           // True when EDI_REC_TIME is null or empty. getResult_Position applies the opposite
           // test.
           return string.IsNullOrEmpty(dict["EDI_REC_TIME"].ToString());
        }

        private static string GetBGSD_Report_Position(Dictionary<string, string> dict)
        {
            return dict[infOfInv.InvtNo].ToString().Trim();
        }

        private static string GetBGSD_From_ObjAsDataRow(object obj)
        {
            DataRow dataRow = (DataRow)obj;
            return dataRow[infOfInv.InvtNo].ToString().Trim();
        }

        private static ValueTuple<Dictionary<string, string>, DataRow> getKeyValuePair_Position(Dictionary<string, string> dict, object obj)
        {
            return new ValueTuple<Dictionary<string, string>, DataRow>(dict, (DataRow)obj);
        }

        private static bool GetExportPool_Position(ValueTuple<Dictionary<string, string>, DataRow> dict)
        {
           // The status clause passes when COLUMN_158456 is 0 and COLUMN_158424 is not
           // "VALUE_56616", or when COLUMN_158424 is "VALUE_5310". For example, 0 with "X" passes,
           // and 1 with "VALUE_5310" passes. Convert.ToInt16 runs first in every case, so a
           // non-numeric COLUMN_158456 throws even on a "VALUE_5310" row.
           return ((Convert.ToInt16(dict.Item2["COLUMN_158456"]) == 0 && dict.Item2["COLUMN_158424"].ToString() != "VALUE_56616")
                        || dict.Item2["COLUMN_158424"].ToString() == "VALUE_5310")
                        && !string.IsNullOrEmpty(dict.Item2["COLUMN_158440"].ToString())
                        && CommonFunctions.ToDateTime(dict.Item1[infOfPool.CreatedTime].ToString()) <= CommonFunctions.ToDateTime(dict.Item2["endtime"].ToString())
                        && CommonFunctions.ToDateTime(dict.Item1[infOfPool.CreatedTime].ToString()) >= CommonFunctions.ToDateTime(dict.Item2["starttime"].ToString());
        }

        private static Dictionary<string, string> getDictFromPositionVolatureTuple(ValueTuple<Dictionary<string, string>, DataRow> value)
        {
            return value.Item1;
        }

        private static bool getResult_Position(Dictionary<string, string> dict)
        {
            // Keeps only dictionaries that already have a non-empty EDI_REC_TIME.
            return !string.IsNullOrEmpty(dict["EDI_REC_TIME"].ToString());
        }

        private static string GetBGSD_Report_Position_YWD(Dictionary<string, string> dict)
        {
            return dict[infOfInv.InvtNo].ToString().Trim();
        }

        private static string GetBGSD_From_ObjAsDataRow_YWD(object obj)
        {
            DataRow dataRow = (DataRow)obj;
            // Same trimmed-InvtNo key as GetBGSD_From_ObjAsDataRow, so both sides of the join
            // compare alike.
            return dataRow[infOfInv.InvtNo].ToString().Trim();
        }

        private static ValueTuple<Dictionary<string, string>, DataRow> getKeyValuePair_Position_YWD(Dictionary<string, string> dict, object obj)
        {
            return new ValueTuple<Dictionary<string, string>, DataRow>(dict, (DataRow)obj);
        }

        private static string GetEdiRecTime_YWD(ValueTuple<Dictionary<string, string>, DataRow> value)
        {
            // Yields the trimmed EDI_REC_TIME as a key so a pair can be matched to a row by
            // receive time.
            return value.Item1["EDI_REC_TIME"].ToString().Trim();
        }

        private static string GetEdiRecTime_From_ObjAsDataRow_YWD(object obj)
        {
            DataRow dataRow = (DataRow)obj;
            // Row-side counterpart of GetEdiRecTime_YWD. ToString turns DBNull into "", and
            // trimming keeps both keys in the same form.
            return dataRow["EDI_REC_TIME"].ToString().Trim();
        }

        private static ValueTuple<ValueTuple<Dictionary<string, string>, DataRow>, DataRow> getKeyValuePair_Route(ValueTuple<Dictionary<string, string>, DataRow> pair, object obj)
        {
            // Nests an existing (dictionary, row) pair with a further row as ((dict, row), row2),
            // keeping all three sources together for the next step.
            return new ValueTuple<ValueTuple<Dictionary<string, string>, DataRow>, DataRow>(pair, (DataRow)obj);
        }
    }
}
