namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// SQL the CA-password check reads (PlatformProcessing.CmcodeLibraryAndCaCheck, written for the build): the stored
    /// CA password (first column) and its PARAMTYPE flag. Table and filter as 037's
    /// DeclarationDataLogic reads the same password.
    /// </summary>
    internal static class SqlConsts
    {
        internal static readonly string GetCaPwdSql = "select crypt_ca_pwd, PARAMTYPE from HL_KPS_P_CONFIG where config_id = '101' and property ='加密码'";
    }
}
