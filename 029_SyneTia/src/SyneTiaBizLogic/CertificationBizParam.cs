namespace SyneTiaBizLogic
{
    /// <summary>
    /// 证明单证 table, entity and key names the WM duty-free cigarette dialog (AddUpdateZyjyInfoVM) reads; they stand
    /// nowhere, so they are named as the other WM certificate dialogs name theirs (WM_ReturnShipmentBackTaxesCertificate,
    /// ...Entity; the SC dialog's key zyjy_ID).
    /// </summary>
    public static class CertificationBizParam
    {
        public const string Table_WM_DutyFreePurchaseCigarettes = "WM_DutyFreePurchaseCigarettes";
        public const string Entity_WM_DutyFreePurchaseCigarettes = "DutyFreePurchaseCigarettesEntity";
        public const string Filed_ZyjyID = "zyjy_ID";
    }
}
