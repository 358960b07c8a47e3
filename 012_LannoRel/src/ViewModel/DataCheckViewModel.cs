using LannoRel.Model;
using System.Runtime.CompilerServices;
using Entities;
using Entities.InvoiceEntities;
using ElraDor.Helper;

namespace LannoRel.ViewModel
{
    public partial class DataCheckViewModel:ObservableObject
    {
    }
}
