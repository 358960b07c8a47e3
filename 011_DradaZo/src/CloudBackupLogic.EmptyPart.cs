


namespace DradaZo
{
    public partial class CloudBackupLogic
    {

    }
}
