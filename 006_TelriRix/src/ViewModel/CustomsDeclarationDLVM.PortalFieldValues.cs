/*
 * Adds a scripted element to the embedded browser page, starts the customs declaration task over a
 * fixed list of portal pages, and supplies static helpers for nested row pairs. The helpers build
 * wrappers level by level: each Create method pairs the previous level with a UnitType or a
 * UnitType sequence, and each Get…UnitTypes method applies DefaultIfEmpty to that sequence. The
 * Get…Code and AreRowValuesEqual methods walk back down through GetFirst and GetSecond to a
 * DataRow and read a column. ConfigureBrowserElement and BuildFieldValues use instance state
 * (browser, platformProcessor, isCheckingStatus); the rest are pure static functions of their
 * arguments.
 */
namespace TelriRix.ViewModel
{
    #region using directives

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Forms;
    using DataRowNamespace;
    using Entities;
    using ETRIMP_BusinessLogic;
    using ElraDor.Helper;
    using MiroMex;
    using TelriRix.Helper;

    #endregion

    /// <summary>
    /// 업무 처리 뷰모델
    /// </summary>
    public partial class CustomsDeclarationDLVM : ObservableObject
    {
        /// <summary>
        /// Builds a new element in the browser's current document, sets two attributes on it,
        /// attaches it to the body, and then runs a document script. Tag name, attribute names,
        /// values, script name and log message all come from LookupText.
        /// </summary>
        private void ConfigureBrowserElement()
        {
            try
            {
                // The document is fetched again through GetBrowserDocument at each step rather
                // than held in a local. If the created object is not an HtmlElement, the cast
                // throws and control goes straight to the catch block.
                var element = (HtmlElement)CreateHtmlElement(GetBrowserDocument(browser), LookupText(59238));
                SetElementAttribute(element, LookupText(4716), LookupText(59254));
                SetElementAttribute(element, LookupText(59288), LookupText(59300));
                // The element is appended to the body before the script call, so the script runs
                // with the element already in the document.
                AppendHtmlChild(GetBodyElement(GetBrowserDocument(browser)), element);
                InvokeDocumentScript(GetBrowserDocument(browser), LookupText(59416));
            }
            catch (Exception ex)
            {
                // Any failure in the steps above, such as a missing document or body or a failed
                // cast, is logged and swallowed. Callers get no signal that the element or script
                // was not applied.
                LogException(ex, LookupText(59430));
            }
        }

        /// <summary>
        /// Collects the eleven portal page addresses in a fixed order and hands them to
        /// platformProcessor in one call. It then marks that status checking is under way.
        /// </summary>
        private void BuildFieldValues()
        {
            string[] urlCollection;
            // The array size must match the assignments below; indexes 0 through 10 fill all
            // eleven slots, so adding a page means growing this size too.
            urlCollection = new string[11];
            urlCollection[0] = Constants.PortalURLInformation.LocalImportDeclarationOfGoods_CT1069000;
            urlCollection[1] = Constants.PortalURLInformation.ImportAndExportDeclarationOfGoods_CT1030000;
            urlCollection[2] = Constants.PortalURLInformation.ImportDeclarationOfGoods_CT1021000;
            urlCollection[3] = Constants.PortalURLInformation.CommercialInvoice_CT1026000;
            urlCollection[4] = Constants.PortalURLInformation.PackingList_CT1029000;
            urlCollection[5] = Constants.PortalURLInformation.ChangeOrderEnglish_CT1008000;
            urlCollection[6] = Constants.PortalURLInformation.ChangeOrderKorean_CT1010000;
            urlCollection[7] = Constants.PortalURLInformation.TemporaryOrderKorean_CT1006000;
            urlCollection[8] = Constants.PortalURLInformation.TemporaryOrderEnglish_CT1004000;
            urlCollection[9] = Constants.PortalURLInformation.StatementOfOrigin_CT1040000;
            urlCollection[10] = Constants.PortalURLInformation.ChangeOrderAndTemporaryOrderKorean_CT1037000;

            // The array is passed in the order built above, so any order-dependent handling inside
            // TaskCustomsDeclaration follows these indexes.
            platformProcessor.TaskCustomsDeclaration(urlCollection);

            // The flag is set only after TaskCustomsDeclaration returns; if that call throws,
            // isCheckingStatus keeps its previous value.
            this.isCheckingStatus = true;
        }

        /// <summary>
        /// Wraps two untyped values as a DataRow pair. A value that is not a DataRow throws
        /// InvalidCastException, while a null reference passes through as null.
        /// </summary>
        private static RowPair<DataRow, DataRow> CreateRowPair(object firstRow, object secondRow)
        {
            return new RowPair<DataRow, DataRow>(
                (DataRow)firstRow, (DataRow)secondRow);
        }

        /// <summary>
        /// Reads the import declaration item tax grade code from the first row of the pair.
        /// Field&lt;string&gt; returns null for a DBNull cell and throws if the column does not
        /// exist.
        /// </summary>
        private static string GetFirstRowText(
                RowPair<DataRow, DataRow> rowPair)
        {
            return rowPair.GetFirst()
                    .Field<string>("수입면장_항목_부가세_과세표준등급코드");
        }

        /// <summary>
        /// Left-pads the value's text to three characters with zeros, for example 7 gives "007" and
        /// 45 gives "045". Longer text such as 1234 stays "1234", because PadLeft never truncates.
        /// A null value throws NullReferenceException.
        /// </summary>
        private static string FormatColumnCode(object value)
        {
            return (string)value.ToString().PadLeft(3, '0');
        }

        /// <summary>
        /// First nesting level: the row pair together with the UnitType sequence matched to it.
        /// </summary>
        private static Pair<
                        RowPair<DataRow, DataRow>,
                        IEnumerable<UnitType>>
                        CreateGroupedRows(
               RowPair<DataRow, DataRow> rowPair,
               IEnumerable<UnitType> unitTypes)
        {
            return new Pair<
                RowPair<DataRow, DataRow>,
                IEnumerable<UnitType>>(rowPair, unitTypes);
        }

        private static IEnumerable<UnitType> GetGroupUnitTypes(
            Pair<
                RowPair<DataRow, DataRow>,
                IEnumerable<UnitType>> group)
        {
            // DefaultIfEmpty turns an empty sequence into one default UnitType, so the outer row
            // pair still yields an item, as in a left outer join, instead of disappearing.
            return group.GetSecond().DefaultIfEmpty();
        }

        /// <summary>
        /// Second level: the grouped rows paired with a single UnitType element, cast from object.
        /// </summary>
        private static DataRowGroupItem<
            Pair<
                RowPair<DataRow, DataRow>,
                IEnumerable<UnitType>>,
            UnitType>
            CreateUnitTypePair(
            Pair<
                RowPair<DataRow, DataRow>,
                IEnumerable<UnitType>> group,
            object unitType)
        {
            return new DataRowGroupItem<
                Pair<
                    RowPair<DataRow, DataRow>,
                    IEnumerable<UnitType>>,
                UnitType>(group, (UnitType)unitType);
        }

        /// <summary>
        /// Walks GroupItem to Pair to RowPair to the first DataRow, three GetFirst calls, and reads
        /// its unit code column.
        /// </summary>
        private static string GetUnitTypeCode(
            DataRowGroupItem<
                Pair<
                    RowPair<DataRow, DataRow>,
                    IEnumerable<UnitType>>,
                UnitType> item)
        {
            return item.GetFirst()

                        .GetFirst()

                        .GetFirst()

                        .Field<string>("단위코드");
        }

        /// <summary>
        /// Same three-character zero padding as FormatColumnCode, for example 3 gives "003" and 120
        /// stays "120".
        /// </summary>
        private static string FormatPackageCode(object value)
        {
            return (string)value.ToString().PadLeft(3, '0');
        }

        /// <summary>
        /// Third level: a paired item together with a further UnitType sequence.
        /// </summary>
        private static DataRowGroupSet<
            DataRowGroupItem<
                Pair<
                    RowPair<DataRow, DataRow>,
                    IEnumerable<UnitType>>,
                UnitType>,
            IEnumerable<UnitType>>
            CreateUnitTypeGroup(
            DataRowGroupItem<
                Pair<
                    RowPair<DataRow, DataRow>,
                    IEnumerable<UnitType>>,
                UnitType> item,
            IEnumerable<UnitType> unitTypes)
        {
            return new DataRowGroupSet<
                DataRowGroupItem<
                    Pair<
                        RowPair<DataRow, DataRow>,
                        IEnumerable<UnitType>>,
                    UnitType>,
                IEnumerable<UnitType>>(item, unitTypes);
        }

        private static IEnumerable<UnitType> GetGroupedUnitTypes(
            DataRowGroupSet<
                DataRowGroupItem<
                    Pair<
                        RowPair<DataRow, DataRow>,
                        IEnumerable<UnitType>>,
                    UnitType>,
                IEnumerable<UnitType>> groupSet)
        {
            // As at the first level, an empty sequence becomes a single default element so the
            // enclosing item is kept.
            return groupSet.GetSecond().DefaultIfEmpty();
        }

        /// <summary>
        /// Fourth level: the group set paired with one UnitType element from its sequence.
        /// </summary>
        private static DataRowSelection<
            DataRowGroupSet<
                DataRowGroupItem<
                    Pair<
                        RowPair<DataRow, DataRow>,
                        IEnumerable<UnitType>>,
                    UnitType>,
                IEnumerable<UnitType>>,
            UnitType>
            CreateNestedPair(
            DataRowGroupSet<
                DataRowGroupItem<
                    Pair<
                        RowPair<DataRow, DataRow>,
                        IEnumerable<UnitType>>,
                    UnitType>,
                IEnumerable<UnitType>> groupSet,
            object unitType)
        {
            return new DataRowSelection<
                DataRowGroupSet<
                    DataRowGroupItem<
                        Pair<
                            RowPair<DataRow, DataRow>,
                            IEnumerable<UnitType>>,
                        UnitType>,
                    IEnumerable<UnitType>>,
                UnitType>(groupSet, (UnitType)unitType);
        }

        /// <summary>
        /// Five GetFirst calls descend Selection to GroupSet to GroupItem to Pair to RowPair to the
        /// first DataRow. The unit code is therefore read from the same row as in GetUnitTypeCode.
        /// </summary>
        private static string GetNestedCode(
            DataRowSelection<
                DataRowGroupSet<
                    DataRowGroupItem<
                        Pair<
                            RowPair<DataRow, DataRow>,
                            IEnumerable<UnitType>>,
                        UnitType>,
                    IEnumerable<UnitType>>,
                UnitType> selection)
        {
            return selection

                    .GetFirst().

                    GetFirst().

                    GetFirst().

                    GetFirst().

                    GetFirst()

                    .Field<string>("단위코드");
        }

        /// <summary>
        /// Same zero padding again, for example 9 gives "009" and 99 gives "099".
        /// </summary>
        private static string FormatSequenceCode(object value)
        {
            return (string)value.ToString().PadLeft(3, '0');
        }

        /// <summary>
        /// Fifth level: a selection together with another UnitType sequence.
        /// </summary>
        private static DataRowSelectionGroup<
            DataRowSelection<
                DataRowGroupSet<
                    DataRowGroupItem<
                        Pair<
                            RowPair<DataRow, DataRow>,
                            IEnumerable<UnitType>>,
                        UnitType>,
                    IEnumerable<UnitType>>,
                UnitType>,
            IEnumerable<UnitType>>
            CreateNestedGroup(
            DataRowSelection<
                DataRowGroupSet<
                    DataRowGroupItem<
                        Pair<
                            RowPair<DataRow, DataRow>,
                            IEnumerable<UnitType>>,
                        UnitType>,
                    IEnumerable<UnitType>>,
                UnitType> selection,
            IEnumerable<UnitType> unitTypes)
        {
            return new DataRowSelectionGroup<
                DataRowSelection<
                    DataRowGroupSet<
                        DataRowGroupItem<
                            Pair<
                                RowPair<DataRow, DataRow>,
                                IEnumerable<UnitType>>,
                            UnitType>,
                        IEnumerable<UnitType>>,
                    UnitType>,
                IEnumerable<UnitType>>(selection, unitTypes);
        }

        private static IEnumerable<UnitType> GetNestedUnitTypes(
            DataRowSelectionGroup<
                DataRowSelection<
                    DataRowGroupSet<
                        DataRowGroupItem<
                            Pair<
                                RowPair<DataRow, DataRow>,
                                IEnumerable<UnitType>>,
                            UnitType>,
                        IEnumerable<UnitType>>,
                    UnitType>,
                IEnumerable<UnitType>> selectionGroup)
        {
            // Keeps the selection group even when its sequence is empty, by substituting one
            // default UnitType.
            return selectionGroup.GetSecond().DefaultIfEmpty();
        }

        /// <summary>
        /// Sixth and outermost level: the selection group paired with one UnitType element.
        /// </summary>
        private static DeepKeyedUnitType<
            DataRowSelectionGroup<
                DataRowSelection<
                    DataRowGroupSet<
                        DataRowGroupItem<
                            Pair<
                                RowPair<DataRow, DataRow>,
                                IEnumerable<UnitType>>,
                            UnitType>,
                        IEnumerable<UnitType>>,
                    UnitType>,
                IEnumerable<UnitType>>,
            UnitType>
            CreateKeyedUnitType(
            DataRowSelectionGroup<
                DataRowSelection<
                    DataRowGroupSet<
                        DataRowGroupItem<
                            Pair<
                                RowPair<DataRow, DataRow>,
                                IEnumerable<UnitType>>,
                            UnitType>,
                        IEnumerable<UnitType>>,
                    UnitType>,
                IEnumerable<UnitType>> selectionGroup,
            object unitType)
        {
            return new DeepKeyedUnitType<
                DataRowSelectionGroup<
                    DataRowSelection<
                        DataRowGroupSet<
                            DataRowGroupItem<
                                Pair<
                                    RowPair<DataRow, DataRow>,
                                    IEnumerable<UnitType>>,
                                UnitType>,
                            IEnumerable<UnitType>>,
                        UnitType>,
                    IEnumerable<UnitType>>,
                UnitType>(selectionGroup, (UnitType)unitType);
        }

        /// <summary>
        /// Compares two integer unit counts held on the two rows of the innermost pair. Both sides
        /// walk six GetFirst calls down to the RowPair; the left then takes the second row and
        /// reads 환급_성질_단위수, the right takes the first row and reads 수량_환급_단위수. Field&lt;int&gt;
        /// throws on a DBNull cell, so both columns must be filled for the comparison to run.
        /// </summary>
        private static bool AreRowValuesEqual(
            DeepKeyedUnitType<
                DataRowSelectionGroup<
                    DataRowSelection<
                        DataRowGroupSet<
                            DataRowGroupItem<
                                Pair<
                                    RowPair<DataRow, DataRow>,
                                    IEnumerable<UnitType>>,
                                UnitType>,
                            IEnumerable<UnitType>>,
                        UnitType>,
                    IEnumerable<UnitType>>,
                UnitType> keyedUnitType)
        {
            return keyedUnitType

                                    .GetFirst()

                                    .GetFirst()

                                    .GetFirst()

                                    .GetFirst()

                                    .GetFirst()

                                    .GetFirst()

                                    .GetSecond()

                                    .Field<int>("환급_성질_단위수")


                        == keyedUnitType

                                    .GetFirst()

                                    .GetFirst()

                                    .GetFirst()

                                    .GetFirst()

                                    .GetFirst()

                                    .GetFirst()

                                    .GetFirst()

                                    .Field<int>("수량_환급_단위수");
        }
    }
}
