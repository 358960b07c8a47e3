using System;
using System.IO;

namespace CalteVik
{
    /// <summary>
    /// Read-only and not seekable; Flush, Seek, SetLength, Write and setting Position throw.
    /// </summary>
    public class CusStreamReader : Stream
    {
        // 实际需要读取的数据长度
        private Int64 m_totalLenth;
        // 真正的流
        private Stream m_stream;
        // 用于UI的进度显示
        public event Action<Int64> Reading;

        #region Constructor
        public CusStreamReader(System.IO.Stream stream)
        {
            m_stream = stream;
            m_totalLenth = stream.Length;
        }

        public CusStreamReader(System.IO.Stream stream, long count)
        {
            // The limit is absolute: current position plus count, capped at the inner length, so a
            // position of 100 and count 50 ends at 150.
            m_totalLenth = stream.Position + count;
            if (m_totalLenth > stream.Length)
                m_totalLenth = stream.Length;
            m_stream = stream;
        }
        public CusStreamReader(System.IO.Stream stream, long offset, long count)
        {
            // An offset past the end is clamped to the end, so the range is empty and reads return
            // 0.
            stream.Position = (offset > stream.Length ? stream.Length : offset);
            m_totalLenth = offset + count;
            if (m_totalLenth > stream.Length)
                m_totalLenth = stream.Length;
            m_stream = stream;
        }
        #endregion

        #region Instance Method
        public override int Read(byte[] array, int offset, int count)
        {
            int result = 0;
            // Clamps each read so it never passes m_totalLenth, the absolute end position; reading
            // starts wherever the inner stream currently sits.
            if (m_stream.Position + count > m_totalLenth)
            {
                result = m_stream.Read(array, offset, (int)(m_totalLenth - m_stream.Position));
            }
            else
            {
                result = m_stream.Read(array, offset, count);
            }

            // Reports the absolute inner position, not bytes read so far; with an offset the first
            // report already includes that offset.
            if (Reading != null)
                Reading(m_stream.Position);

            return result;
        }

        public override int ReadByte()
        {
            if (m_stream.Position >= m_totalLenth)
                return -1;

            return m_stream.ReadByte();
        }
        #endregion

        #region Property
        public override bool CanRead
        {
            get { return m_stream.CanRead; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override void Flush()
        {
            throw new NotSupportedException();
        }

        public override long Length
        {
            // Remaining bytes, not total size: this shrinks as reading advances, e.g. end 1000 at
            // position 400 gives 600.
            get { return m_totalLenth - m_stream.Position; }
        }

        public override long Position
        {
            get
            {
                return m_stream.Position;
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }
        #endregion
        #region Public Method
        public static int CompareVersion(string strCliVer, string strSerVer, bool blSmallVer)
        {
            string[] strCliVerArray = null;
            string[] strSerVerArray = null;
            int j = 0;
            int n = 0;
            strCliVerArray = strCliVer.Split('.');
            strSerVerArray = strSerVer.Split('.');
            if (strCliVerArray == null || strSerVerArray == null)
                return 0;
            if (strCliVer == strSerVer)
                return 0;
            if (strCliVerArray.Length == strSerVerArray.Length && strCliVerArray.Length != 0)
            {
                // Without blSmallVer the last part is not compared, so "1.2.3" and "1.2.9" give 0.
                n = strCliVerArray.Length - 1;
                if (blSmallVer)
                    n = strCliVerArray.Length;
                for (j = 0; j < n; j++)
                {
                    if (strCliVerArray[j] != strSerVerArray[j])
                        return int.Parse(strCliVerArray[j]) > int.Parse(strSerVerArray[j]) ? 1 : -1;
                }
                return 0;
            }
            // With different part counts only the count decides, so "2.0" is older than "1.0.0".
            if (strCliVerArray.Length < strSerVerArray.Length)
            {
                return -1;
            }
            if (strCliVerArray.Length > strSerVerArray.Length)
            {
                return 1;
            }
            return 0;
        }
        #endregion
    }
}
