/*
 * Code-behind for the declare-data user control, which only loads its XAML-defined content and
 * adds no logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Entities;
using ElraDor;
using ETRIMP_IntegrationPlatWPF.ViewModel;



namespace ETRIMP_IntegrationPlatWPF {
    /// <summary>
    /// 声明数据
    /// </summary>
    public partial class UserCtrlDeclareData {
        public UserCtrlDeclareData() {
            InitializeComponent();
        
        }

       


      
    }

   

}
