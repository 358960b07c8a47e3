/*
 * Copies CEF response bytes to the output unchanged and appends the same bytes to Data, so the
 * full body can be read once filtering ends.
 */
using System;
using System.IO;
using CefSharp;

namespace ElraDor.CEF.Filters
{
    /// <summary>
    /// 响应过滤器：原样输出响应内容，同时把内容保存到 Data
    /// </summary>
    public class PassThruResponseFilter : IResponseFilter
    {
        /// <summary>
        /// 已收到的响应内容
        /// </summary>
        public MemoryStream Data { get; } = new MemoryStream();

        /// <summary>
        /// Returning true tells CEF to use this filter.
        /// </summary>
        public bool InitFilter()
        {
            return true;
        }

        public FilterStatus Filter(Stream dataIn, out long dataInRead, Stream dataOut, out long dataOutWritten)
        {
            // A null input means no more data, so nothing is read or written.
            if (dataIn == null)
            {
                dataInRead = 0;
                dataOutWritten = 0;
                return FilterStatus.Done;
            }

            // Only as much as dataOut can take is read; the rest comes in the next call.
            long available = dataIn.Length - dataIn.Position;
            long count = Math.Min(available, dataOut.Length - dataOut.Position);
            byte[] buffer = new byte[count];
            int read = dataIn.Read(buffer, 0, buffer.Length);
            dataOut.Write(buffer, 0, read);
            Data.Write(buffer, 0, read);
            dataInRead = read;
            dataOutWritten = read;
            // Unread input asks for another call: with 100 bytes waiting and room for 64, this
            // call writes 64 and returns NeedMoreData.
            return read < available ? FilterStatus.NeedMoreData : FilterStatus.Done;
        }

        public void Dispose()
        {
        }
    }
}
