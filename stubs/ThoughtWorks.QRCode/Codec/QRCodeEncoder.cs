// Stand-in for ThoughtWorks.QRCode.Codec.QRCodeEncoder (ThoughtWorks.QRCode, not served here). It
// hands the text on to the served package QRCoder, which builds the real QR code, and draws it as a
// System.Drawing.Bitmap: dark modules on white, QRCodeScale pixels per module, no quiet zone.
using System;
using System.Drawing;
using System.Text;
using QRCoder;

namespace ThoughtWorks.QRCode.Codec
{
    public class QRCodeEncoder
    {
        public enum ENCODE_MODE
        {
            ALPHA_NUMERIC,
            NUMERIC,
            BYTE
        }

        public enum ERROR_CORRECTION
        {
            L,
            M,
            Q,
            H
        }

        public QRCodeEncoder()
        {
            QRCodeEncodeMode = ENCODE_MODE.BYTE;
            QRCodeErrorCorrect = ERROR_CORRECTION.M;
            QRCodeScale = 4;
            QRCodeVersion = 7;
        }

        public ENCODE_MODE QRCodeEncodeMode { get; set; }

        public ERROR_CORRECTION QRCodeErrorCorrect { get; set; }

        /// <summary>Pixels per module.</summary>
        public int QRCodeScale { get; set; }

        /// <summary>Symbol version 1 to 40; 0 picks the smallest version the data fits.</summary>
        public int QRCodeVersion { get; set; }

        /// <summary>Encodes the text in the system's default code page.</summary>
        public Bitmap Encode(string content)
        {
            return Encode(content, Encoding.Default);
        }

        public Bitmap Encode(string content, Encoding encoding)
        {
            if (content == null)
                throw new ArgumentNullException("content");
            if (encoding == null)
                throw new ArgumentNullException("encoding");
            if (QRCodeVersion < 0 || QRCodeVersion > 40)
                throw new ArgumentOutOfRangeException("QRCodeVersion", QRCodeVersion, "The QR code version must be between 0 and 40.");

            QRCodeGenerator.ECCLevel eccLevel = ToEccLevel(QRCodeErrorCorrect);
            int version = QRCodeVersion == 0 ? -1 : QRCodeVersion;
            using (var generator = new QRCodeGenerator())
            {
                QRCodeData data;
                if (QRCodeEncodeMode != ENCODE_MODE.BYTE)
                    // QRCoder chooses numeric or alphanumeric mode itself when the text allows it.
                    data = generator.CreateQrCode(content, eccLevel, false, false, QRCodeGenerator.EciMode.Default, version);
                else if (encoding.CodePage == Encoding.UTF8.CodePage)
                    data = generator.CreateQrCode(content, eccLevel, true, false, QRCodeGenerator.EciMode.Default, version);
                else
                    // Other code pages are written as their raw bytes; QRCoder picks the smallest
                    // version that holds them.
                    data = generator.CreateQrCode(encoding.GetBytes(content), eccLevel);

                using (data)
                using (var code = new QRCoder.QRCode(data))
                {
                    return code.GetGraphic(QRCodeScale, Color.Black, Color.White, false);
                }
            }
        }

        private static QRCodeGenerator.ECCLevel ToEccLevel(ERROR_CORRECTION level)
        {
            switch (level)
            {
                case ERROR_CORRECTION.L:
                    return QRCodeGenerator.ECCLevel.L;
                case ERROR_CORRECTION.Q:
                    return QRCodeGenerator.ECCLevel.Q;
                case ERROR_CORRECTION.H:
                    return QRCodeGenerator.ECCLevel.H;
                default:
                    return QRCodeGenerator.ECCLevel.M;
            }
        }
    }
}
