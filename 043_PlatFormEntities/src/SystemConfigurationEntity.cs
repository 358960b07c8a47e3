/*
 * Gathers the program's settings into one object: flags and path strings, plus nested online
 * filing, cloud, local filing and enterprise objects. The nested objects are created with the
 * instance, so their properties can be set straight away. The setters also accept null, and
 * reading a member of a nulled object would then throw.
 */
namespace Entities.PlatFormEntities
{
    public class SystemConfigurationEntity
    {
        #region 系统配置信息
        private bool followSystemBoot;

        public bool FollowSystemBoot
        {
            get { return followSystemBoot; }
            set { followSystemBoot = value; }
        }
        private DeclareOnline declareOnline = new DeclareOnline();

        public DeclareOnline DeclareOnline
        {
            get { return declareOnline; }
            set { declareOnline = value; }
        }
        private CloudInfo cloudApp = new CloudInfo();

        public CloudInfo CloudApp
        {
            get { return cloudApp; }
            set { cloudApp = value; }
        }
        private DeclareLocal declareLocal = new DeclareLocal();

        public DeclareLocal DeclareLocal
        {
            get { return declareLocal; }
            set { declareLocal = value; }
        }
        /// <summary>
        /// Text, not a number; whoever reads it must parse it and handle empty input.
        /// </summary>
        private string advanceDay;

        public string AdvanceDay
        {
            get { return advanceDay; }
            set { advanceDay = value; }
        }
        private bool onlineServiceOnOff;

        public bool OnlineServiceOnOff
        {
            get { return onlineServiceOnOff; }
            set { onlineServiceOnOff = value; }
        }

        private string exportFileAddress;

        public string ExportFileAddress
        {
            get { return exportFileAddress; }
            set { exportFileAddress = value; }
        }
        /// <summary>
        /// Exposed under the name Cpinfo; assigning replaces the whole object rather than copying
        /// into it.
        /// </summary>
        private EnterpriceEntity enterpriceStruct = new EnterpriceEntity();
        public EnterpriceEntity Cpinfo
        {
            get { return enterpriceStruct; }
            set { enterpriceStruct = value; }
        }
        private string skinStyle;

        public string SkinStyle
        {
            get { return skinStyle; }
            set { skinStyle = value; }
        }
        private string backupPath;

        public string BackupPath
        {
            get
            {
                return backupPath;
            }
            set
            {
                backupPath = value;
            }
        }
        #endregion
        /// <summary>
        /// Unlike the other CloudInfo member, this auto-property starts null, so check it before
        /// reading its members.
        /// </summary>
        public CloudInfo CheckDiskType { get; set; }
        /// <summary>
        /// A string, not a bool, so its accepted values are up to the reader.
        /// </summary>
        public string CheckWithOutExport { get; set; }
        public string Cpcode { get; set; }
        public string DaszxPath { get; set; }
        public string FlfgPath { get; set; }
        public string JyaqyPath { get; set; }
    }
}
