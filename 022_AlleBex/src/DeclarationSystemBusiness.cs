/*
 * Thin wrapper that forwards start, status-check and close requests to a
 * SolriRix.DeclarationSystemHelper created in the constructor.
 */
using System;

namespace AlleBex
{
    public class DeclarationSystemBusiness
    {
        private SolriRix.DeclarationSystemHelper declarationSystemHelper;
        public bool StartDeclartionSystem()
        {
            try
            {
                // Base path and local credentials are read from the global ETRIMP_Common settings,
                // so these must be loaded first; exceptions reach the caller, and true means the
                // call completed.
                declarationSystemHelper.StartDeclartionSystem(ETRIMP_Common.GlobalSystemParam.AppBase, ETRIMP_Common.GlobalSystemParam.SystmeConfig.DeclareLocal.User, ETRIMP_Common.GlobalSystemParam.SystmeConfig.DeclareLocal.Password);
            }
            catch (Exception e)
            {
                throw e;
            }
            return true;
        }
        public bool CheckDeclartionSystemStatus()
        {
            return declarationSystemHelper.CheckDeclartionSystemStatus();
        }
        public void CloseDeclartionSystem()
        {
            declarationSystemHelper.CloseDeclartionSystem();
        }
        public DeclarationSystemBusiness()
        {
            declarationSystemHelper = new SolriRix.DeclarationSystemHelper();
        }
    }
}
