/*
 * Describes one export column by number, name and key. Each setter stores the value and then calls
 * the inherited NotifyPropertyChanged with a constant from Consts.MemberNames.
 */
namespace Entities
{
    public class ExportColumnEntity : ParentClass
    {
        public ExportColumnEntity()
        {
        }

        private string columnNumber;
        public string ColumnNumber
        {
            get { return columnNumber; }
            set 
            { 
                columnNumber = value;
                // This property reports its change under the constant no, not under a ColumnNumber
                // name.
                NotifyPropertyChanged(Consts.MemberNames.no);
            }
        }

        private string columnName;
        public string ColumnName
        {
            get { return columnName; }
            set 
            { 
                columnName = value;

                NotifyPropertyChanged(Consts.MemberNames.ColumnName);
            }
        }

        private string columnKey;
        /// <summary>
        /// Marks ColumnKey as the key member.
        /// </summary>
        [Property("Key")]
        public string ColumnKey
        {
            get { return columnKey; }
            set 
            { 
                columnKey = value;

                NotifyPropertyChanged(Consts.MemberNames.ColumnKey);
            }
        }

    }
}
