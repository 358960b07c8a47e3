/*
 * Wraps one DeclarationSystemHelper, created in the constructor and shared by the start,
 * status-check and close methods, each of which forwards to the same-named helper method. Starting
 * first reads the app base and the local declare user and password from GlobalSystemParam.
 */
using System;
using ETRIMP_Common;
using SolriRix;
using Entities.PlatFormEntities;

namespace AlleBex
{
    public class DeclarationSystemBusiness
    {
        
        DeclarationSystemHelper dHelper;

        public DeclarationSystemBusiness()
        {
            dHelper = new DeclarationSystemHelper();
        }

        /// <summary>
        /// 启动报关
        /// </summary>
        /// <returns>启动完成返回true</returns>
        public bool StartDeclartionSystem()
        {
            try
            {
                var strUserName = GlobalSystemParam.AppBase;
                var strUser = GlobalSystemParam.SystmeConfig.DeclareLocal.User;
                var strPassword = GlobalSystemParam.SystmeConfig.DeclareLocal.Password;

                // Any exception from the helper leaves the catch block rethrown to the caller.
                dHelper.StartDeclartionSystem(strUserName, strUser, strPassword);
            }
            catch (Exception ExCustom)
            {
                throw ExCustom;
            }
            // Reached only when the helper call did not throw, so this method never returns false.
            return true;
        }

        /// <summary>
        /// 判断报关机是否启动
        /// </summary>
        /// <returns>是否启动报关机</returns>
        public bool CheckDeclartionSystemStatus()
        {
            return dHelper.CheckDeclartionSystemStatus();
        }

        /// <summary>
        /// 关闭报关机
        /// </summary>
        public void CloseDeclartionSystem()
        {
            dHelper.CloseDeclartionSystem();
        }
    }
}
