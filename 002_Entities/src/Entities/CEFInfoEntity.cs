/*
 * Holds two page addresses, login and main, which start as empty strings instead of null.
 */
namespace Entities
{
    public class CEFInfoEntity
    {
        /// <summary>
        /// 登录页
        /// </summary>
        public string LoginURL { get; set; }

        /// <summary>
        /// 主页
        /// </summary>
        public string MainURL { get; set; }

        public CEFInfoEntity()
        {
            LoginURL = "";
            MainURL = "";
        }
    }
}
