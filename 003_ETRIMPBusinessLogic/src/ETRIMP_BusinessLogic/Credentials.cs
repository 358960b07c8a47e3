namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// Storage-access credentials carried in the OSSAccessDto reply (OssHelper reads them). The
    /// lowercase property names match the reply's field names.
    /// </summary>
    public class Credentials
    {
        public string endPoint { get; set; }
        public string accessKeyId { get; set; }
        public string accessKeySecret { get; set; }
        public string securityToken { get; set; }
        public string bucketName { get; set; }
    }
}
