// The obfuscated call proxies of the filing piece (UserCtrlNewRegisterVM.FilingActions: FilingClick, OpenFileFill, fillingMethod,
// OpenFloder), declared nowhere in the first commit. Each forwards to the member its call shape names: most to the
// readable helpers of UserCtrlNewRegisterVM.StaticHelpers (same order there: SetTypeOfEnterprise, PlatformPluginProcessing,
// SaveDeclaringSysPath, XtExecuteScriptAgain, ProcessingUpdateAllGhsInfo, TheFirstValidationUpdateAgain,
// SetIsETaxDeclare, GetIsETaxDeclare, InitCEF, WCFServiceStart, DirectoryExists, CheckTssbPath ...), the rest to the
// framework call or the class's own method that the readable pieces make in the same place:
// the saved record of the history folder = IntelligentReportDataCheckLogic.QueryInstallationPathSysInfo, the local-database
// check = Schema_Viewsc (as UserCtrlNewLoginVM.DatabaseUpgrade), the save of the entered codes = FirstUpdateIntegrationSysinfo (cpcode, name,
// nsrNo, shxyNo), the licence-file reject code = GlobalSystemParam.LocalCustomID (as LookUpFile in .Registration), the
// field check = CheckEnterpriseInfo, the database copy = NotifyFileEffectiveVerificationCode, the home page =
// SetViewParam, the history folder's saved registration = LoadEnterpriseRegistInfo.
// The licence file is read through string.UnsafeCodeHide, the refusing stand-in (decodes nothing); the filing
// itself runs only after IsCheck, which refuses through the licence/sign-in stand-ins. No key is made.
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class UserCtrlNewRegisterVM
    {
        private bool C5y6yWxREEU() { return CheckEnterpriseInfo(); }
        private bool wMy6yHJeVEF(bool fromHistory) { return NotifyFileEffectiveVerificationCode(fromHistory); }
        private void KFQ6yC0L5l9() { SetViewParam(); }
        private void xhv6ynZ0ES2() { LoadEnterpriseRegistInfo(); }

        private static TaskFactory DgaJKQ4hlkVm4OyAa4ne() { return Task.Factory; }
        private static Task iFQAlO4hEsKi5ceYCPbX(TaskFactory factory, Action action) { return factory.StartNew(action); }
        private static void HNQdBW4FwslTpg6N2LdZ(int milliseconds) { SleepThread(milliseconds); }

        private static bool zMgykk4CsX4G5UNXQedS(object text) { return string.IsNullOrEmpty((string)text); }
        private static int cXahxD4ClquWsVnIPy8d(object text) { return ((string)text).Length; }
        private static object ok6Nqj4F4Q9MPjgW4jDY(object text) { return TrimString(text); }
        private static bool eTpaoA4hxAVXJjyJ2CG6(string a, object b) { return a == (string)b; }
        private static object MdOEBu4hCSdPn6ppjEun() { return ETRIMP_Common.GlobalSystemParam.LocalCustomID; }
        private static object r0ax2o4F76jZTkDr84b0(object a, object b, object c) { return ConcatStrings(a, b, c); }
        private static object EEXeka4FO8JnP0FhPynM() { return GetSysName(); }

        // enterprise record: getters and setters
        private static object o8P5u24h4xTGFqiJjWhk(EnterpriseInfoEntity e) { return e.CustomsCode; }
        private static object FfsoOe4hOVVVtVsnJBSS(EnterpriseInfoEntity e) { return e.SocialCreditCode; }
        private static object GY8Wyj4h8uv2iKtZdR2S(EnterpriseInfoEntity e) { return e.DutyParagraph; }
        private static object PakThD4h3eIs3NMCaoVj(EnterpriseInfoEntity e) { return e.EnterpriseName; }
        private static object AiDdUo4hj4rcT939OHvC(EnterpriseInfoEntity e) { return GetEnterpriseAreaCode(e); }
        private static object BALeuP4FI3iFNFUEnNT7(object areaCode) { return GetColumnT(areaCode); }
        private static void GJy5oI4C10XpQHkb16Jj(EnterpriseInfoEntity e, string value) { e.CustomsCode = value; }
        private static void l9M0BO4CkBE3lmqqLYSg(EnterpriseInfoEntity e, string value) { e.SocialCreditCode = value; }
        private static void loI3ig4CGc3TP8fDGotS(EnterpriseInfoEntity e, string value) { e.DutyParagraph = value; }
        private static void i2YOdO4CPUySfqtTyTA0(EnterpriseInfoEntity e, string value) { e.EnterpriseName = value; }
        private static void IxrhIn4CqoHYgr9Yq8KO(EnterpriseInfoEntity e, string value) { e.HistoricalDataImportPath = value; }
        private static void QV1LvX4FXZXUOb9CWyKx(EnterpriseInfoEntity e, object type) { SetTypeOfEnterprise(e, type); }

        // files, dialogs, log
        private static void EFBqDa4hQqKBS9hWQVmN(object dialog, object filter) { SetDialogFilter(dialog, filter); }
        private static object Roe1XS4hVCuD7BgkrrMK(string path) { return path.UnsafeCodeHide(); }
        private static void FAe6DA4Cb82RRUHKOZ5W(Exception ex, object message) { LogHelper.WriteError(ex, (string)message); }
        private static AppDomain TgJLrI4hdOsYEZrCZoCe() { return AppDomain.CurrentDomain; }
        private static string ocuBhj4hcFXwc4xUeCRM(AppDomain domain) { return domain.BaseDirectory; }
        private static string nv7OI74h07ptx0LGXNb2(string a, string b) { return Path.Combine(a, b); }
        private static string vXHdb34CDjPBhfejiewl(string a, object b) { return Path.Combine(a, (string)b); }
        private static bool FkLVQu4h6ZPPgHcakH7V(string path) { return File.Exists(path); }
        private static bool fqiqyM4F5SrZAmdsrHaq(string path) { return DirectoryExists(path); }
        private static bool KOhL4o4FltBJYn2jeKeO(object business, object path) { return CheckTssbPath(business, path); }

        // dispatcher
        private static Application q2Weh64CgLSidu4i2fyQ() { return Application.Current; }
        private static Dispatcher QfreJI4CBigF4flADW3L(Application application) { return application.Dispatcher; }
        private static object CCi2te4Cebk1R8h9gDpA(Dispatcher dispatcher, Delegate method, object[] args) { return dispatcher.Invoke(method, args); }

        // business logic
        private static object rOeLkO4hJenW1sS03Ghr(IntelligentReportDataCheckLogic logic, string path) { return logic.QueryInstallationPathSysInfo(path); }
        private static bool kvQavr4FA3A21SOrteEu(object logic, object dbPath) { return SchemaViewsc(logic, dbPath); }
        private static bool byLDGx4hIFLLvqyWwWPL(IntelligentReportDataCheckLogic logic, object cpcode, object name, object nsrNo, object shxyNo)
        {
            return logic.FirstUpdateIntegrationSysinfo((string)cpcode, (string)name, (string)nsrNo, (string)shxyNo);
        }
        private static bool o97TOO4FrajHBrpd1tGN(object manager, string declarationWays, object areaCode) { return SaveYcsbYZValue(manager, declarationWays, areaCode); }
        private static bool wHkOSK4FteMayRproxLq(object processing, object path, bool isCopy, object fileType) { return PlatformPluginProcessing(processing, path, isCopy, fileType); }
        private static bool gCdFCE4FSHHCFCkZkLad(object path) { return SaveDeclaringSysPath(path); }
        private static void DvWtjB4Fi5EkULPwnZoO(object business, bool first, bool second, object script, bool third, bool fourth, bool fifth)
        {
            XtExecuteScriptAgain(business, first, second, script, third, fourth, fifth);
        }
        private static bool zdUFMK4FxvoeZqq43lDS(object logic) { return ProcessingUpdateAllGhsInfo(logic); }
        private static bool t5IuR64FR8OeswgWpEZA(object manager, object name, object value) { return TheFirstValidationUpdateAgain(manager, name, value); }
        private static void Jkgfgj4F1eBh8CdiDxqK(object processing, object value) { SetIsETaxDeclare(processing, value); }
        private static bool RwUE624FkC7it3iXkymc() { return GetIsETaxDeclare(); }
        private static void wmZlnA4FGjnntlSldvRw(object manager) { InitCEF(manager); }
        private static void nLQJ6E4FPMyU1UYCh1jh(object viewModel) { WCFServiceStart(viewModel); }
    }
}
