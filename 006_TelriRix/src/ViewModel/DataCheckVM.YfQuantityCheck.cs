/*
 * Runs the declaration quantity checks for DataCheckVM. CaculateUsdAmt queries export declarations
 * by cargo or product numbers from _customsDeclarationCopy and writes counts and summed amounts
 * into ShowResultText. CheckYfQnt runs a second query and collects rows matching IsZeroAmount into
 * YfQntShowCollection. InsertYfQntData turns whatever CheckYfQnt left in the shared exports field
 * into one batch of insert statements, so it relies on that check having run first. StartApp sends
 * a launch command through a helper only when the target app is not reported active.
 */
using System;
using System.Collections.Generic;
using Entities.CustomsDeclaration;
using ElraDor.Helper;
using System.Windows.Input;
using ETRIMP_Common;
using ElraDor.ResourceDic.Helper;
using TelriRix.Model;
using System.Collections.ObjectModel;
using MiroMex;
using System.Linq;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 数据回写检查
    /// </summary>
    public partial class DataCheckVM : ObservableObject
    { 
        /// <summary>
        /// 折算数量检查
        /// </summary>
        /// <param name="isHaveInfoDetect"></param>
        public void CaculateUsdAmt(bool isHaveInfoDetect)
        {
            Dictionary<string, List<string>> perameters = new Dictionary<string, List<string>>();
            decimal money01 = 0;
            decimal money02 = 0;
            int notCommit = 0;
            int commited = 0;
            decimal amount = 0;
            string personMsg = string.Empty;

            // The key list depends on _cargoOrProduct; if it is neither Cargo nor Product, no
            // query runs and declarations keeps whatever an earlier call left in it.
            switch (_cargoOrProduct)
            {
                case Inquire.Cargo:
                    perameters.Add("CargoNoList", _customsDeclarationCopy.Select(AsCaption).ToList());
                    declarations = declarationQuery.GetTableAsDetails<CustomsDeclarationForExport>("GetCustomsDeclarationList_NonIdentity", "NonIdentityDeclaration", perameters);
                    break;
                case Inquire.Product:
                    perameters.Add("ProdRecNoList", _customsDeclarationCopy.Select(AsProductKey).ToList());
                    declarations = declarationQuery.GetTableAsDetails<CustomsDeclarationForExport>("GetCustomsDeclarationList_NonIdentity", "NonIdentityDeclaration", perameters);
                    break;
            }

            // Without info detection, only the row count and the AsAmount total are reported,
            // replacing any earlier ShowResultText.
            if (!isHaveInfoDetect)
            {
                amount = declarations.Sum(AsAmount);
                ShowResultText = $"未申报数量:{declarations.Count}条(总计申报数量{amount}条)。";
                return;
            }

            if (hasErrorState)
            {
                // Here the counts are prepended to the existing ShowResultText rather than
                // replacing it, so earlier text stays visible after them.
                amount = declarations.Sum(AsDecimal);
                ShowResultText = $"未申报数量:{declarations.Count}条(总计申报数量{amount}条)。" + " " + ShowResultText;
                return;
            }

            // Each predicate is applied separately to the whole list: notCommit and money02
            // describe the undeclared side, commited and money01 the declared side.
            notCommit = declarations.Where(HasSecondaryCode).Count();
            money02 = declarations.Where(HasPrimaryCode).Sum(AsFee);
            commited = declarations.Where(HasCodeOrEmptyAlt).Count();
            money01 = declarations.Where(HasCodeOrBlank).Sum(AsTotal);

            // When enabled, a resource format string takes the four figures plus detailText and
            // overwrites ShowResultText, so personMsg is never built on this path.
            if (IsSelnoLixEnabled())
            {
                ShowResultText = string.Format((string)GetResourceString(45516), notCommit, money02, commited, money01, detailText);
                return;
            }

            if (GetIsWelviZoSwitch())
            {
                personMsg = string.Format((string)GetResourceString(45622), errorCode);
            }

            // Both branches put the counts first; the else branch keeps prior text between the
            // counts and personMsg, which stays empty unless the switch above was on.
            if (string.IsNullOrEmpty(ShowResultText))
            {
                ShowResultText = $"未申报数量:{notCommit}条(总申报金额{money02}), 已申报数量:{commited}条(总申报金额{money01})。" + " " + personMsg;
            }
            else
            {
                ShowResultText = $"未申报数量:{notCommit}条(总申报金额{money02}), 已申报数量:{commited}条(总申报金额{money01})。" + " " + ShowResultText + " " + personMsg;
            }
        }

        /// <summary>
        /// 启动系统
        /// </summary>
        /// <param name="AppName">ETRIMP客户端WPF工程名</param>
        public void StartApp(string AppName, object[] _globalSystemParam)
        {
            try
            {
                SolriRix.DeclarationSystemHelper declarationASH = new SolriRix.DeclarationSystemHelper();
                string appNameExtension = string.Format((string)GetResourceString(45926), AppName);

                // The command is sent only when the extended name is not reported active, so a
                // repeat call while it is active sends nothing.
                if (!declarationASH.IsUserDefineAppActived(appNameExtension))
                {
                    // The executable path is the AppDomain base directory joined with a resource
                    // string and the extended name, with the global parameters passed to the pipe
                    // command.
                    declarationASH.SendCommandToPipe(string.Concat(AppDomain.CurrentDomain.BaseDirectory, (string)GetResourceString(2690), appNameExtension), _globalSystemParam);
                }
                declarationASH = null;
            }
            catch (Exception ex)
            {
                // The caught exception is rewrapped with its full ToString text as the message and
                // kept as InnerException.
                throw new Exception(ex.ToString(), ex);
            }
        }

        /// <summary>
        /// 订单检查和数量检查
        /// </summary>
        public void CheckYfQnt()
        {          
            try
            {
                // Closes the flyout and marks the converted-quantity item as in progress before
                // the pause and the query.
                IsOpen_FlyYfQnt = false;
                CheckBgdItem = TelriRix.Model.CheckBgdItem.折算数量;
                CheckBgdStatus = TelriRix.Model.CheckBgdStatus.Proceed;
                ShowCheckText = (string)GetResourceString(45970);
                SleepThread(iCatchKey);

                Dictionary<string, List<string>> perameters = new Dictionary<string, List<string>>();
                List<string> newNeedRepalceString;
                // Mail declaration mode passes three replacement entries, one of them empty, while
                // other modes pass two; they travel under the 需要替换字符 key.
                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.MailDeclaration)
                {
                    newNeedRepalceString = new List<string>() { "BuyQty", "", "开发票的" };
                }
                else
                {
                    newNeedRepalceString = new List<string>() { "BuyQty", (string)GetResourceString(43140) };
                }

                perameters.Add("需要替换字符", newNeedRepalceString);
                perameters.Add((string)GetResourceString(27998), new List<string>() { (string)GetResourceString(44312), (string)GetResourceString(44302) });
                perameters.Add("Summary", new List<string>() { $"检查经贸部关账" });

                switch (_cargoOrProduct)
                {
                    case Inquire.Cargo:
                        perameters.Add("CargoNoList", _customsDeclarationCopy.Select(AsNoteText).ToList());
                        // checkMessages is added only when the switch is on, and the same rule is
                        // repeated in the Product branch.
                        if (GetIsWelviZoSwitch())
                        {
                            perameters.Add((string)GetResourceString(42336), checkMessages);
                        }
                        exports = new ObservableCollection<CustomsDeclarationForExport>(declarationQuery.GetTableAsDetails<CustomsDeclarationForExport>("CheckDataYfQnt", "NonIdentityDeclaration", perameters));
                        break;
                    case Inquire.Product:
                        perameters.Add("ProdRecNoList", _customsDeclarationCopy.Select(AsRefText).ToList());
                        if (GetIsWelviZoSwitch())
                        {
                            perameters.Add((string)GetResourceString(42336), checkMessages);
                        }
                        exports = new ObservableCollection<CustomsDeclarationForExport>(declarationQuery.GetTableAsDetails<CustomsDeclarationForExport>("CheckDataYfQnt", "NonIdentityDeclaration", perameters));
                        break;
                }

                // A null or empty result counts as success; only rows matching IsZeroAmount fail
                // the check and fill the flyout collection.
                if (exports != null && exports.Count > 0)
                {
                    var yfNotPass = exports.Where(IsZeroAmount);
                    if (yfNotPass.Any())
                    {
                        YfQntShowCollection = new ObservableCollection<CustomsDeclarationForExport>(yfNotPass);
                        IsOpen_FlyYfQnt = true;
                        SetItemState(ItemState.Error);
                        CheckBgdStatus = TelriRix.Model.CheckBgdStatus.Error;
                    }
                    else
                    {
                        CheckBgdStatus = TelriRix.Model.CheckBgdStatus.Succeed;
                    }
                }
                else
                {
                    CheckBgdStatus = TelriRix.Model.CheckBgdStatus.Succeed;
                }
                // This runs after either branch, so the item state ends as Default even when Error
                // was set just above; only the catch leaves it at Error.
                SetItemState(ItemState.Default);
            }
            catch (Exception ex)
            {
                SetItemState(ItemState.Error);
                CheckBgdStatus = TelriRix.Model.CheckBgdStatus.Error;
                LogException(ex, "CheckYfQnt");
            }
        }

        /// <summary>
        /// 插入延法相符数据
        /// </summary>
        public bool InsertYfQntData()
        {
            try
            {
                List<string> safeSql = new List<string>();
                // One insert string per export row, built from CargoNo and GetDeclarationId; a
                // null exports throws inside the try and yields false.
                foreach (CustomsDeclarationForExport export in exports)
                {
                    safeSql.Add(declarationQuery.GetInsertString("InfoDetect_InsertYf", export.CargoNo.ToString(), GetDeclarationId(export)));
                }
                // All statements go to UserDefineExecute as one list; with no rows nothing
                // executes and the method returns true.
                if ((safeSql.Count > 0) && !declarationQuery.UserDefineExecute(safeSql))
                    return false;
            }
            catch (Exception ex)
            {
                LogException(ex, "InsertYfQntData");
                return false;
            }
            return true;
        }

        public ICommand btnOkYfQnt_Click
        {
            get
            {
                // Each read of the property builds a new RelayCommand wrapping CheckAndImport.
                return new RelayCommand(CheckAndImport);
            }
        }
    }
}
