using System.Windows;
using Entities.PlatFormEntities;
using ComboxNameSpace.Setting;
using ElraDor.Views;
using ElraDor.UserControls;
using ETRIMP_ActiveXControlLibrary;
using DradaZo;
using ETRIMP_ControlLibrary.Controls;
using System.Windows.Controls;
using WelveLio;
using ControlLibrary;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
}
