namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// User part of a cloud-storage address request (OssHelper.GetHttpUrl serializes it): the
    /// enterprise credit code and the storage folder. The property names are the request's field
    /// names.
    /// </summary>
    public class RCUserInfoDto
    {
        private string _SHXY_NO;
        private string _FOLDER;
        public string SHXY_NO { get { return _SHXY_NO; } set { _SHXY_NO = value; } }
        public string FOLDER { get { return _FOLDER; } set { _FOLDER = value; } }
    }
}
