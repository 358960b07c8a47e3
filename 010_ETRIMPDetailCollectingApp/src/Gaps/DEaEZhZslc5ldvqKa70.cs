// Stand-in for the hidden-string table the obfuscated build looked texts up in by number
// (SxuSJoZZI4TCidj5AGO.DEaEZhZslc5ldvqKa70.ny4l5DgUEA(int)). The table itself stands nowhere in
// the repository: this holds no strings and no decoder, and every lookup returns string.Empty.
namespace SxuSJoZZI4TCidj5AGO
{
    internal static class DEaEZhZslc5ldvqKa70
    {
        internal static string ny4l5DgUEA(int index)
        {
            return string.Empty;
        }
    }
}
