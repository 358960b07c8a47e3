using System.Windows;
using System.Windows.Controls;


using BELMETRA_Common;
using Entities;
using ElraDor.Interface;
using ElraDor.Helper;
using DradaZo;
using BELMETRA_BusinessLogic;
using EvmeBex;

namespace MilaVik.ServersControl.ViewModel
{
    /// <summary>
    /// 系统登录模块
    /// </summary>
    public partial class UserCtrlNewLoginVM:ObservableObject
    {
    }
}
