/*
 * Builds the data that report printing needs. SetReportParameter fills the keyed collection
 * hYi9XZQbxv with fixed display values, chosen by PrintTypeChecked, IsForeign, oaFilJVDVJ and
 * XiniEQj5B6. The two GetPrintTableList overloads attach a queried DataSet, a report path and a
 * parameter list to print entries. Both overloads open one DataSet from
 * QcfimmYBgO.GetProductionCon for the call, pass it into every GetReportParameter call, then
 * dispose it. The list overload walks lMe9SD3Hrd, while the other fills one entity but still needs
 * lMe9SD3Hrd to be non-empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ElraDor.Helper;
using ETRIMP_DetailCollectingApp.Model;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ReportPrintViewModel : ObservableObject
    {
        /// <summary>
        /// Rebuilds hYi9XZQbxv from scratch. The flag e changes only the domestic CoatingColor2
        /// text, adding the hex code in brackets when true. For a CASDrum print only the two
        /// diameter keys exist afterwards, so every other key is absent in that case.
        /// </summary>
        private void SetReportParameter(bool e = false)
        {
            // Clearing first keeps entries from a previous print type from carrying into this one.
            hYi9XZQbxv.Clear();

            // CASDrum uses its own fixed diameter ranges and skips every later section, including
            // the length, tag and product keys.
            if (PrintTypeChecked == "CASDrum")
            {
                hYi9XZQbxv.Add("DiameterInch", "2.75 ~ 3.5");
                hYi9XZQbxv.Add("DiameterFeet", "9");
                return;
            }

            hYi9XZQbxv.Add("DiameterInch", "2 ~ 4.5");
            hYi9XZQbxv.Add("DiameterFeet", "1 ~ 14.76");

            // Foreign prints get a wider length range: up to 649.6 in and 50.8 ft instead of 366
            // in and 30.8 ft.
            if (!IsForeign)
            {
                hYi9XZQbxv.Add("LengthInch", "96 ~ 366");
                hYi9XZQbxv.Add("LengthFeet", "8 ~ 30.8");
            }
            else
            {
                hYi9XZQbxv.Add("LengthInch", "96 ~ 649.6");
                hYi9XZQbxv.Add("LengthFeet", "8 ~ 50.8");
            }

            // oaFilJVDVJ picks between two metric ranges. When it is set, the upper diameter drops
            // from 153.09 to 114.3 mm and the upper length from 11,139.74 to 9,144 mm.
            if (!oaFilJVDVJ)
            {
                hYi9XZQbxv.Add("DiameterMM", "50.8 ~ 153.09");
                hYi9XZQbxv.Add("LengthMM", "2,438.4 ~ 11,139.74");
                hYi9XZQbxv.Add("LengthM", "2.43 ~ 11.13");
            }
            else
            {
                hYi9XZQbxv.Add("DiameterMM", "50.8 ~ 114.3");
                hYi9XZQbxv.Add("LengthMM", "2,438.4 ~ 9,144");
                hYi9XZQbxv.Add("LengthM", "2.43 ~ 9.14");
            }

            // LIST_ prints use one pair of tag titles with sample values 1CS and 0001. Every other
            // non-CASDrum type uses the other pair, with WH and WH-0001.
            if (PrintTypeChecked == "LIST_")
            {
                hYi9XZQbxv.Add("TagDivTitle", "위치번호");
                hYi9XZQbxv.Add("TagDiv", "1CS");

                hYi9XZQbxv.Add("TagNoTitle", "일련번호");
                hYi9XZQbxv.Add("TagNo", "0001");
            }
            else
            {
                hYi9XZQbxv.Add("TagDivTitle", "창고분류");
                hYi9XZQbxv.Add("TagDiv", "WH");

                hYi9XZQbxv.Add("TagNoTitle", "인수증번호");
                hYi9XZQbxv.Add("TagNo", "WH-0001");
            }
            hYi9XZQbxv.Add("Manufacturer", "(주) 가나다");

            // Only the domestic branch reacts to e; foreign prints always get the plain colour
            // name.
            if (!IsForeign)
                hYi9XZQbxv.Add("CoatingColor2",
                    e
                        ? "RAL 003-FLAME RED(#A71930)"
                        : "RAL 003-FLAME RED");
            else
                hYi9XZQbxv.Add("CoatingColor2",
                   "RAL 003-FLAME RED");

            hYi9XZQbxv.Add("CoatingColor", "RAL 003-FLAME RED");
            hYi9XZQbxv.Add("ProductType3", "XYZ-STD");
            hYi9XZQbxv.Add("ProductType2", "RTD_RTI_Normal");
            hYi9XZQbxv.Add("ProductType", "RTD_RTI");
            hYi9XZQbxv.Add("ProductStatus", "신제품-미사용제품");
            hYi9XZQbxv.Add("ProductCategory", "고압가스 용기");
            // Both branches of e yield the same text, so e has no effect on this key.
            hYi9XZQbxv.Add("ManufacturingCountry",
                e ? "대한민국" : "대한민국");

            // The else below binds to the inner if. When XiniEQj5B6 is List, nothing more is
            // added. CASDrum adds only the drum number, and any other value adds the fitting, work
            // and document keys.
            if (XiniEQj5B6 != "List")
                if (XiniEQj5B6 == "CASDrum")
                {
                    hYi9XZQbxv.Add("CasDrumNo", "BEW 97435");
                }
                else
                {
                    hYi9XZQbxv.Add("OutHole1", "G 3/4 A VA Int.");
                    hYi9XZQbxv.Add("OutHole2", "G 1 A VA Int.");

                    // Within this block, domestic and foreign differ only in the InHole1 text.
                    if (!IsForeign)
                        hYi9XZQbxv.Add("InHole1", "G 3/4 A Int. LH (12개)");
                    else
                        hYi9XZQbxv.Add("InHole1", "G 3/4 A Int. LH/RH");

                    hYi9XZQbxv.Add("InHole2", "G 1 A Int. LH (33개)");
                    hYi9XZQbxv.Add("Holder", "Standard Type (Cap)");
                    hYi9XZQbxv.Add("Footring", "2·3·4·5봉");
                    hYi9XZQbxv.Add("ShutOffValveInlet", "PN 8049-11");
                    hYi9XZQbxv.Add("ShutOffValve", "2-4 (MC5) RHV-245 BU 11");
                    hYi9XZQbxv.Add("PressureReliefDevice", "PRC-(36)-41 (BU11)");
                    hYi9XZQbxv.Add("PressureReliefDevice3.43M", "PRC-78-(36)-41 (BU11)");
                    hYi9XZQbxv.Add("Pit", "Key Type");
                    hYi9XZQbxv.Add("ForkPocket", "high type");
                    hYi9XZQbxv.Add("Label", "한글라벨부착/600w");
                    hYi9XZQbxv.Add("C-Work1",
                        "[Pit Neck Threaded Plug] Threaded Plug 설치 11PT");
                    hYi9XZQbxv.Add("C-Work2",
                        "[On/Off Valve] Pit Neck Plug 위치에 2-4(MC5) RHV-245 BU 설치 11PT");
                    hYi9XZQbxv.Add("C-Work3",
                        "[Relief Cap] Cap body의 DART Seal 파손으로 number punching 불가");
                    hYi9XZQbxv.Add("C-Work4",
                        "[Cap, Valve]Cap세척 및 도장 후 Cap에 Valve 체결부위 가공");
                    hYi9XZQbxv.Add("C-Work5",
                        "[용기 수압시험]수출국가 Legalization에 따라 사이트 검사 시행");
                    hYi9XZQbxv.Add("C-Work6",
                        "[검사성적서 및 수입 검사 확인서]수출국가 Legalization에 따라 사이트 검사 시행");

                    hYi9XZQbxv.Add("LN", "Letter of Notification");
                    hYi9XZQbxv.Add("PS", "Process Sheet");
                    hYi9XZQbxv.Add("PR", "Process Record");
                }
        }

        /// <summary>
        /// Fills each entry of lMe9SD3Hrd whose PrintCount is at least 1; entries at 0 or below are
        /// left untouched. An exception on one entry ends the loop, so later entries stay unfilled.
        /// </summary>
        public void GetPrintTableList()
        {
            try
            {
                if (lMe9SD3Hrd.Count <= 0) return;

                DataSet parameter = null;

                // One production DataSet serves every entry in the loop and is disposed when the
                // using block ends, after the last entry.
                using (var tableparameter = (DataSet)QcfimmYBgO.GetProductionCon())
                {
                    foreach (var Data in lMe9SD3Hrd)
                    {
                        if (Data.PrintCount < 1) continue;

                        // In foreign mode every counted entry is queried, Zero and SIGN included.
                        // Only the first table is renamed to the DataGrid name, instead of going
                        // through SetTableName.
                        if (IsForeign)
                        {
                            parameter = (DataSet)QcfimmYBgO.GetInstance(Data.Query);
                            parameter.Tables[0].TableName = Data.DataGrid;
                            Data.ReportDataSet = parameter;
                            Data.ReportPath = GetReportPath(Data.DataGrid);
                            Data.PrintReportParameterList = GetReportParameter(Data.DataGrid, parameter,
                                tableparameter);
                            continue;
                        }

                        // Domestic entries other than Zero, SIGN and PressureGraph3_1 are loaded
                        // from their own query and named through SetTableName.
                        if (Data.DataGrid != "Zero" && Data.DataGrid != "SIGN" && Data.DataGrid != "PressureGraph3_1")
                        {
                            parameter = (DataSet)QcfimmYBgO.GetInstance(Data.Query);
                            SetTableName(parameter, Data.DataGrid);
                            Data.ReportDataSet = parameter;
                            Data.ReportPath = GetReportPath(Data.DataGrid);
                            Data.PrintReportParameterList = GetReportParameter(Data.DataGrid, parameter,
                                tableparameter);
                            continue;
                        }

                        // Domestic Zero and SIGN entries get nothing here and keep whatever values
                        // they already had.
                        if (Data.DataGrid != "PressureGraph3_1") continue;

                        // PressureGraph3_1 has no query DataSet. It uses GetParameterList and a
                        // three-slot name list whose first slot holds its own name, and
                        // GetReportParameter receives that list in place of a DataSet.
                        Data.list = GetParameterList();
                        Data.nameList = new List<string> { "PressureGraph3_1", "", "" };
                        Data.ReportPath = GetReportPath(Data.DataGrid);
                        Data.PrintReportParameterList = GetReportParameter(Data.DataGrid, Data.list,
                            tableparameter);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are reported under the PrintViewModel tag and not rethrown, so the caller
                // cannot tell whether entries were filled.
                ExceptionManager.ExceptionManager.GetInstance().HandleException(ex, "PrintViewModel");
            }
        }

        /// <summary>
        /// Follows the same decision path as the loop, applied to _d alone. PrintCount is not
        /// checked, but the call still returns without work when lMe9SD3Hrd is empty, whether or
        /// not _d is in it.
        /// </summary>
        public void GetPrintTableList(PrintCollectionEntity _d)
        {
            try
            {
                if (lMe9SD3Hrd.Count <= 0) return;

                DataSet parameter = null;

                using (var tableparameter = (DataSet)QcfimmYBgO.GetProductionCon())
                {
                    // Each branch returns after filling _d, matching the continue statements in
                    // the loop overload.
                    if (IsForeign)
                    {
                        parameter = (DataSet)QcfimmYBgO.GetInstance(_d.Query);
                        parameter.Tables[0].TableName = _d.DataGrid;
                        _d.ReportDataSet = parameter;
                        _d.ReportPath = GetReportPath(_d.DataGrid);
                        _d.PrintReportParameterList = GetReportParameter(_d.DataGrid, parameter, tableparameter);
                        return;
                    }

                    if (_d.DataGrid != "Zero" && _d.DataGrid != "SIGN" && _d.DataGrid != "PressureGraph3_1")
                    {
                        parameter = (DataSet)QcfimmYBgO.GetInstance(_d.Query);
                        SetTableName(parameter, _d.DataGrid);
                        _d.ReportDataSet = parameter;
                        _d.ReportPath = GetReportPath(_d.DataGrid);
                        _d.PrintReportParameterList = GetReportParameter(_d.DataGrid, parameter, tableparameter);
                        return;
                    }

                    // Domestic Zero and SIGN leave here with _d unfilled.
                    if (_d.DataGrid != "PressureGraph3_1") return;

                    _d.list = GetParameterList();
                    _d.nameList = new List<string> { "PressureGraph3_1", "", "" };
                    _d.ReportPath = GetReportPath(_d.DataGrid);
                    _d.PrintReportParameterList = GetReportParameter(_d.DataGrid, _d.list, tableparameter);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.ExceptionManager.GetInstance().HandleException(ex, "PrintViewModel");
            }
        }
    }
}
