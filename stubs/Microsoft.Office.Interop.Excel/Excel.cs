// Stand-in for the Office Excel interop (Microsoft.Office.Interop.Excel). Excel is a host program
// and is not rebuilt: only the interfaces, members and enum values the suite uses are declared, and
// ApplicationClass reports at creation, with a COMException (class not registered), that Excel is
// not present. Casting an object that is not an Excel application to these interfaces fails.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public interface Application
    {
        Workbooks Workbooks { get; }

        string Version { get; }

        bool Visible { get; set; }

        bool DisplayAlerts { get; set; }

        dynamic ActiveSheet { get; }

        void Quit();
    }

    public interface Workbooks
    {
        Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password, object WriteResPassword,
            object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable, object Notify, object Converter,
            object AddToMru, object Local, object CorruptLoad);
    }

    public interface Workbook
    {
        Sheets Worksheets { get; }

        bool CheckCompatibility { get; set; }

        void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended,
            object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru, object TextCodepage,
            object TextVisualLayout, object Local);

        void Close(object SaveChanges, object Filename, object RouteWorkbook);
    }

    public interface Sheets
    {
        object this[object Index] { get; }
    }

    public interface Worksheet
    {
        Range Cells { get; }

        Range Rows { get; }

        Range get_Range(object Cell1, object Cell2);

        void PrintPreview(object EnableChanges);
    }

    public interface Range
    {
        object this[object RowIndex, object ColumnIndex] { get; set; }

        int Count { get; }

        Range EntireRow { get; }

        object Value2 { get; set; }

        object Insert(object Shift, object CopyOrigin);
    }

    public enum XlDirection
    {
        xlDown = -4121
    }

    public enum XlInsertFormatOrigin
    {
        xlFormatFromLeftOrAbove = 0
    }

    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1
    }

    /// <summary>The Excel application object; Excel is not present, so creating one fails.</summary>
    public class ApplicationClass : Application
    {
        /// <summary>REGDB_E_CLASSNOTREG: Excel's application class is not registered here.</summary>
        private const int ClassNotRegistered = unchecked((int)0x80040154);

        public ApplicationClass()
        {
            throw NotPresent();
        }

        Workbooks Application.Workbooks
        {
            get { throw NotPresent(); }
        }

        string Application.Version
        {
            get { throw NotPresent(); }
        }

        bool Application.Visible
        {
            get { throw NotPresent(); }
            set { throw NotPresent(); }
        }

        bool Application.DisplayAlerts
        {
            get { throw NotPresent(); }
            set { throw NotPresent(); }
        }

        dynamic Application.ActiveSheet
        {
            get { throw NotPresent(); }
        }

        void Application.Quit()
        {
            throw NotPresent();
        }

        private static COMException NotPresent()
        {
            return new COMException("Microsoft Excel is not present on this machine.", ClassNotRegistered);
        }
    }
}
