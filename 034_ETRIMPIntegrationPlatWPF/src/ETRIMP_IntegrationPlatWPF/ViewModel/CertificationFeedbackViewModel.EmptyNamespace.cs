using System.Windows;
using Entities.PlatFormEntities;
using ElraDor.UserControls;
using DradaZo;
using System.Windows.Controls;
using WelveLio;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
}
