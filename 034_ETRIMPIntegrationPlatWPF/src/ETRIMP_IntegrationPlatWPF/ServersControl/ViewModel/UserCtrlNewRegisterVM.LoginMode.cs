/*
 * Handles the registration view's verification fields, its switch between single, multiple and
 * distributed login modes, and its enabled state when the login control loads. Mode changes are
 * saved to the option XML, and then a new login view model is assigned to the main view model's
 * schema. Both the mode switch and the load handler log exceptions instead of rethrowing them.
 */
using ETRIMP_Common;
using EvmeBex;
using DradaZo;
using System;
using System.Windows.Forms;
using ETRIMP_IntegrationPlatWPF.Model;
using Entities.PlatFormEntities;
using System.Windows;
using ETRIMP_BusinessLogic;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Windows.Threading;
using static Entities.PlatFormEntities.SystemInfoEntities;
using Newtonsoft.Json;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using ElraDor.Helper;
using ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel;
namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
  public partial class UserCtrlNewRegisterVM : ObservableObject
  {
    void RefreshNewLoginData()
    {
      // Both branches clear the two paths and mark them required. Only type 0 can show the count
      // and network indicators, and only when the count is nonzero and the verification text is
      // disabled; otherwise type 0 leaves their visibility unchanged.
      if (SelectIndexVerificationType == 0)
      {
        VerificationFilePath = "";
        VerificationDLFilePath = "";
        VerificationFilePathErrorText = "校验服务必填";
        VerificationDLFilePathErrorText = "校验服务必填";
        if (ShowRemianNum != 0 && VerificationTextIsEnabled == false)
        {
          RemianNumVisibility = Visibility.Visible;
          NetState = Visibility.Visible;
        }
      }
      else{
        VerificationFilePath = "";
        VerificationDLFilePath = "";
        VerificationFilePathErrorText = "校验服务必填";
        VerificationDLFilePathErrorText = "校验服务必填";
        RemianNumVisibility = Visibility.Collapsed;
        NetState = Visibility.Collapsed;
      }
    }

    private void ChangeLoginMode()
    {
      try
      {
        OptionXMLManager oPTionXMLManagerJ = new OptionXMLManager();
        // The exact radio-button name strings are matched, so any unmatched name returns without
        // saving or switching views.
        if (this.MultiUserRadioButton == "SingleUserModeRadioButton")
        {
          GlobalSystemParam.CurrentLoginStatus = CommonEnum.LoginStatus.Single;
        }
        else if (this.MultiUserRadioButton == "MultiUserRadioButton")
        {
          GlobalSystemParam.CurrentLoginStatus = CommonEnum.LoginStatus.Multiple;
        }
        else
        {
          // Distributed management rewrites the node with its current value and switches views,
          // skipping the status update and schema replacement below.
          if (this.MultiUserRadioButton == "NetWorkDistributedManagement")
          {
            oPTionXMLManagerJ.XmlSetValue(CommonEnum.SystemNodeName.LoginStatus.ToString(), oPTionXMLManagerJ.XmlGetValue(CommonEnum.SystemNodeName.LoginStatus.ToString()));
            this.SwitchLoginView();
          }
          return;
        }
        // The node is first set to its existing value, then updated to the new status.
        oPTionXMLManagerJ.XmlSetValue(CommonEnum.SystemNodeName.LoginStatus.ToString(), oPTionXMLManagerJ.XmlGetValue(CommonEnum.SystemNodeName.LoginStatus.ToString()));
        oPTionXMLManagerJ.XmlUpdateValue(CommonEnum.SystemNodeName.LoginStatus.ToString(), GlobalSystemParam.CurrentLoginStatus.ToString());
        IntegrationPlatViewModel.instance.schema = new UserCtrlNewLoginVM();
      }
      catch (Exception exception)
      {
        CommonFunctions.WriteExceptionLog(exception, "切换登录方式-NewRegister");
      }
    }

    private void UserCtrlNewLoginLoaded()
    {
      try
      {
        // IsEnabled is always the inverse of this flag.
        if (!this.yQw6ny6175q)
        {
          this.IsEnabled = true;
        }
        else
        {
          this.IsEnabled = false;
        }
        this.SetGridVisible(1);
      }
      catch (Exception exception)
      {
        CommonFunctions.WriteExceptionLog(exception, "LoadUserCtrlNewLogin");
      }
    }
  }
}
