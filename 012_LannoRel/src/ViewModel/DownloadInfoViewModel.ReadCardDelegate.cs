/*
 * Nests in this partial view model a delegate type for methods with no parameters and no return
 * value.
 */
namespace LannoRel.ViewModel
{
    using ElraDor.Helper;
    using SeldaLix;
    using Entities.PlatFormEntities;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;

    public partial class DownloadInfoViewModel : ObservableObject
    {
        /// <summary>
        /// Any method with that signature, static or instance, can be assigned to an instance of
        /// this type.
        /// </summary>
        public delegate void WBReadCard();
    }
}
