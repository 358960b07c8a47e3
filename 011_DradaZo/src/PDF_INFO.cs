/*
 * PDF_INFO stores a name, an integer array and an untyped flag, set by the constructor or the
 * properties without any checks.
 */
namespace DradaZo
{
    public class PDF_INFO
    {
        private string _PdfName;
        private int[] _XY;
        private object _PdfFlag;

        public string PdfName
        {
            get
            {
                return _PdfName;
            }
            set
            {
                _PdfName = value;
            }
        }
        public int[] Coordinates
        {
            get
            {
                // The stored array itself is returned, not a copy, so a caller's changes to it
                // show up here.
                return _XY;
            }
            set
            {
                _XY = value;
            }
        }
        public object PdfFlag
        {
            get
            {
                return _PdfFlag;
            }
            set
            {
                _PdfFlag = value;
            }
        }
        /// <summary>
        /// Arguments are kept exactly as passed, and null is allowed for each one.
        /// </summary>
        public PDF_INFO(string pdfName, int[] xy, object flag)
        {
            _PdfName = pdfName;
            _XY = xy;
            _PdfFlag = flag;
        }
    }
}
