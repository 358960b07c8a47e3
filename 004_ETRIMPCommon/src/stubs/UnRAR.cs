// Stand-in for the UnRAR wrapper class around the native unrar.dll, which is not in the
// repository. Called members only. The native library is absent here, so Open refuses
// (DllNotFoundException) and nothing is extracted.
using System;

namespace ETRIMP_Common
{
    internal class UnRAR : IDisposable
    {
        internal enum OpenMode
        {
            Extract,
            List
        }

        internal string DestinationPath { get; set; }

        internal void Open(string archivePath, OpenMode openMode)
        {
            throw new DllNotFoundException("unrar.dll");
        }

        internal bool ReadHeader()
        {
            return false;
        }

        internal void Extract()
        {
        }

        internal void Close()
        {
        }

        public void Dispose()
        {
        }
    }
}
