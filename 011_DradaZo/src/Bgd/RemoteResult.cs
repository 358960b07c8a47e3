/*
 * Lists remote call outcomes with explicit numeric codes: 成功 is 200, 失败 is 0, and every other code
 * lies between 1 and 999.
 */
namespace DradaZo.Bgd
{
    public enum RemoteResult
    {
        成功 = 200,

        客户端无此功能 = 300,
        网络异常 = 301,
        客户端繁忙 = 302,
        未连接无纸化设备 = 303,
        未连接口岸卡 = 304,

        无纸化设备密码错误次数 = 305,
        口岸卡密码错误次数 = 306,

        口岸卡密码为空 = 307,
        分段下载起止日期=310,

        无纸化设备密码为空 = 401,
        无纸化设备与当前企业信息不符 = 501,
        未授权企业 = 999,

        失败 = 0,

        /// <summary>
        /// C# ignores the leading zeros here, so this code is 1.
        /// </summary>
        未在白名单=001,

    }
}
