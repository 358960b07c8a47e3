namespace Entities
{
    /// <summary>
    /// One entry of the declaration-exists check reply (the "Record"/"CkResult" JSON list): the declaration number and its return status.
    /// </summary>
    public class BgdExistCheckEntity
    {
        private string _BGD_NO;
        private string _RTN_STATUS;

        public string BGD_NO
        {
            get { return _BGD_NO; }
            set { _BGD_NO = value; }
        }
        public string RTN_STATUS
        {
            get { return _RTN_STATUS; }
            set { _RTN_STATUS = value; }
        }
    }
}
