using Aliyun.OSS;



namespace DradaZo
{
    public partial class CloudBackupLogic
    {

    }
}
