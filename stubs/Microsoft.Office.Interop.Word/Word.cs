// Stand-in for the Office Word interop (Microsoft.Office.Interop.Word). Word is a host program and
// is not rebuilt: only the interfaces, members and enum values the suite uses are declared, and
// `new Application()` (created through ApplicationClass) reports with a COMException (class not
// registered) that Word is not present.
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public interface _Application
    {
        Documents Documents { get; }

        Selection Selection { get; }

        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    /// <summary>Word's application object; `new Application()` creates an ApplicationClass.</summary>
    [ComImport]
    [Guid("5C3F1B9E-7A2D-4E60-9B8C-2F4D6A1E0B73")]
    [CoClass(typeof(ApplicationClass))]
    public interface Application : _Application
    {
    }

    /// <summary>Word is not present, so creating its application object fails.</summary>
    public class ApplicationClass
    {
        /// <summary>REGDB_E_CLASSNOTREG: Word's application class is not registered here.</summary>
        private const int ClassNotRegistered = unchecked((int)0x80040154);

        /// <summary>
        /// This ApplicationClass implements none of Word's interfaces, unlike the interop class,
        /// and its constructor always throws, so no Application object is ever created.
        /// </summary>
        public ApplicationClass()
        {
            throw new COMException("Microsoft Word is not present on this machine.", ClassNotRegistered);
        }
    }

    public interface Documents
    {
        Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair,
            ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform);
    }

    public interface _Document
    {
        Application Application { get; }

        bool SpellingChecked { get; set; }

        bool ShowSpellingErrors { get; set; }

        Tables Tables { get; }

        void Select();

        void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts,
            ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding,
            ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks);

        void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public interface Document : _Document
    {
    }

    /// <summary>
    /// Only enumeration is offered in this stub; Word's Tables also has Count and an indexed Item.
    /// </summary>
    public interface Tables : IEnumerable
    {
    }

    public interface Table
    {
        Rows Rows { get; }
    }

    public interface Rows
    {
        int Count { get; }

        Row this[int Index] { get; }

        Row Add(ref object BeforeRow);
    }

    public interface Row
    {
        Cells Cells { get; }

        Row Next { get; }
    }

    public interface Cells
    {
        int Count { get; }

        Cell this[int Index] { get; }
    }

    public interface Cell
    {
        Range Range { get; }

        Cell Next { get; }
    }

    public interface Range
    {
        string Text { get; set; }
    }

    public interface Selection
    {
        Find Find { get; }
    }

    public interface Find
    {
        string Text { get; set; }

        Replacement Replacement { get; }

        void ClearFormatting();

        bool Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards,
            ref object MatchSoundsLike, ref object MatchAllWordForms, ref object Forward, ref object Wrap, ref object Format,
            ref object ReplaceWith, ref object Replace, ref object MatchKashida, ref object MatchDiacritics,
            ref object MatchAlefHamza, ref object MatchControl);
    }

    public interface Replacement
    {
        string Text { get; set; }

        void ClearFormatting();
    }

    /// <summary>
    /// Each Wd enum here declares only one value, which matches Word's, while Word's enums have
    /// many more.
    /// </summary>
    public enum WdOpenFormat
    {
        wdOpenFormatAuto = 0
    }

    public enum WdSaveFormat
    {
        wdFormatPDF = 17
    }

    public enum WdReplace
    {
        wdReplaceAll = 2
    }
}
