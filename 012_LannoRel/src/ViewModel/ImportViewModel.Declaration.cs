namespace LannoRel.ViewModel
{
    using ElraDor.Helper;

    public partial class ImportViewModel : ObservableObject
    {
    }
}
