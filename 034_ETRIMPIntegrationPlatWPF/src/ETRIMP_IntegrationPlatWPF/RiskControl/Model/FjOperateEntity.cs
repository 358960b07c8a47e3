/*
 * Holds a named item's operation type, status and file path for UI binding. Each setter stores its
 * value, then raises a change notification under the property's name so bound views refresh.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    public class FjOperateEntity : ObservableObject
    {
        private string _fjname;
        private OperateType _optType;
        private OperateStatus _optStatus;
        private string _FilePath;
        public string Fjname { get => _fjname; set { this._fjname = value; this.RaisePropertyChanged("Fjname"); } }
        public OperateType OptType { get => _optType; set { this._optType = value; this.RaisePropertyChanged("OptType"); } }
        public OperateStatus OptStatus { get => _optStatus; set { this._optStatus = value; this.RaisePropertyChanged("OptStatus"); } }
        /// <summary>
        /// The constructor never sets FilePath, so it stays null until assigned.
        /// </summary>
        public string FilePath { get => _FilePath; set { this._FilePath = value; this.RaisePropertyChanged("FilePath"); } }

        /// <summary>
        /// Assigns through the setters, so construction raises three change notifications.
        /// </summary>
        public FjOperateEntity(string fjName, OperateType type, OperateStatus status)
        {
            this.Fjname = fjName;
            this.OptType = type;
            this.OptStatus = status;
        }
    }
}
