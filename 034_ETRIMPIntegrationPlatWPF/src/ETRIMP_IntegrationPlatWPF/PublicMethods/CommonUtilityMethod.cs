using System.Windows;
using System.Windows.Forms;
using System.Windows.Resources;

using ETRIMP_IntegrationPlatWPF.ViewModel;
using ETRIMP_IntegrationPlatWPF.ConfigFiles;
using ElraDor.Model;
using EvmeBex;
using System.Windows.Threading;
using CaldaNia;
using Entities;
using ElraDor.UserControls;

namespace ETRIMP_IntegrationPlatWPF.PublicMethods
{
}
