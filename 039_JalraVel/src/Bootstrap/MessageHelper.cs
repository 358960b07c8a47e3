// Stand-in lookup provider for the message texts looked up by number (MessageHelper.GetMessageByCode),
// which this repository lacks. The texts are hidden strings: this provider holds no strings and no
// decoder, and returns string.Empty for every code.

/// <summary>
/// 按编号取提示信息
/// </summary>
internal static class MessageHelper
{
    public static string GetMessageByCode(int code)
    {
        return string.Empty;
    }
}
