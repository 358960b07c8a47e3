/*
 * Adds a nested delegate type to the partial view model, giving a named signature for a method
 * that takes no arguments and returns nothing.
 */
using HtmlAgilityPack;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Threading;
using System.Linq.Expressions;
using ETRIMP_BusinessLogic;
using ElraDor;
using ElraDor.Helper;
using ETRIMP_Common;
using WelveLio;
using DalraRex.Model;
using Newtonsoft.Json.Linq;
using Entities;
using DataAccess_CustomsDeclaration;
using TalviFen;
namespace DalraRex.ViewModel
{
    public partial class CustomsDownloadViewModel:ObservableObject
    {
        #region===声明变量============================================       
        #region 读卡
        /// <summary>
        /// Because it is nested, outside code refers to it as CustomsDownloadViewModel.WBReadCard.
        /// </summary>
        public delegate void WBReadCard();// 创建一个委托
        #endregion
        #endregion
    }
}
