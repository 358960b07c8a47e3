using System;

namespace LannoRel.View
{
    /// <summary>
    /// Inside LannoRel.View this name hides System.Enum, so the system type needs its full name.
    /// </summary>
    class Enum
    {
    }
}

namespace LannoRel.ViewModel
{
   /// <summary>
   /// 枚举处理WebBrowser
   /// </summary>
   enum  WebBrowerStatus
    {
      /// <summary>
      /// 第一次进入
      /// </summary>
       FirstVisit = 0,
       /// <summary>
       /// 登录
       /// </summary>
       Login = 1,
       /// <summary>
       /// 下载数据
       /// </summary>
       DownloadData = 2

       }
}
