/*
 * Carries the text values and caller details of one certificate query; the members are plain
 * fields or pass-through properties with no checks, so every value starts null.
 */
namespace Entities.PlatFormEntities
{
    /// <summary>
    /// Certificate query result.
    /// </summary>
    public class CertificateResult
    {
        public string yx_info_json;
        public string yx_serial;
        public string xttsFkxxghshs;
        public string xttssdbhs;
        private string _serial_type;
        public string serial_type {
            get { return _serial_type; }
            set { _serial_type = value; }
        }
        private string _menu_id;
        public string menu_id
        {
            get { return _menu_id; }
            set { _menu_id = value; }
        }
        /// <summary>
        /// This is a field, not a property, like the four fields above it.
        /// </summary>
        public string verificationCode;
        public string CALLER { get; set; }
        public string LIB_TYPE { get; set; }
        public string UserRight { get; set; }
    }
}
