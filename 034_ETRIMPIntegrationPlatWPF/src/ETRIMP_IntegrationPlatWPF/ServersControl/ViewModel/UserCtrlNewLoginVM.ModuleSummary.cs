using System.Windows;
using System.Windows.Controls;


using ETRIMP_Common;
using Entities;
using ElraDor.Helper;
using DradaZo;
using ETRIMP_BusinessLogic;
using EvmeBex;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    /// <summary>
    /// 系统登录模块
    /// </summary>
    public partial class UserCtrlNewLoginVM:ObservableObject
    {
    }
}
