/*
 * Forwards user feedback requests to the InterfaceClassLibrary instance each FeedbackLogic creates
 * for itself, and hands back the library's string results unchanged. The two save methods pass
 * their arguments through in order and add SysInformation.SysInfo.Cpname as the last argument.
 */
using ETRIMP_Common;
using ETRIMP_InterfaceClassLibraryLogic;

namespace DradaZo
{
    /// <summary>
    /// 功能说明：  用户反馈接口实现
    /// </summary>

    public class FeedbackLogic
    {
  
        /// <summary>
        /// 自定义程序集
        /// </summary>
        private InterfaceClassLibrary interfaceClassLibrary = new InterfaceClassLibrary();

        /// <summary>
        /// 功能描述：获取反馈检查项的数据接口实现
        /// </summary>
        public string GetCheckListResponse()
        {
            //程序集调用接口
            string result = interfaceClassLibrary.GetCheckListResponse();

            // The library's string is returned as-is, with no parsing or null check.
            return result;
        }

        /// <summary>
        /// 保存用户建议
        /// </summary>
        public string SaveSuggest(string jsonFeedBanckInfo, string context, string suggest)
        {
            // Only the library call below sets this value.
            string Result;
            //程序集调用接口
            Result = interfaceClassLibrary.SaveSuggest(jsonFeedBanckInfo, context, suggest, SysInformation.SysInfo.Cpname);

            return Result;
        }

        /// <summary>
        /// 保存被调查者选择
        /// </summary>
        public string SaveOption(string jsonFeedBackOptionInfo, string contact)
        {
            // The contact value is passed on unchanged after the option JSON.
            string Result;
            //程序集调用接口
            Result = interfaceClassLibrary.SaveOption(jsonFeedBackOptionInfo, contact, SysInformation.SysInfo.Cpname);

            // Any result from the library, including null, reaches the caller untouched.
            return Result;
        }
    }
}
