/*
 * Holds one item's name, string value, field name and an integer len, all set by the constructor
 * and each readable and writable afterwards through plain pass-through properties.
 */
namespace ETRIMP_DetailCollectingApp.Model
{
    public class ItemSourceEntiy
    {




        private string _ItemName;

        public string ItemName
        {
            get { return _ItemName; }
            set
            {
                _ItemName = value;
            }
        }
        private string _Value;

        public string Value
        {
            get { return _Value; }
            set
            {
                _Value = value;
            }
        }
        private string _FieldName;

        public string FieldName
        {
            get { return _FieldName; }
            set
            {
                _FieldName = value;
            }
        }
        public ItemSourceEntiy(string itemName, string value,string fieldName,int len)
        {
            ItemName = itemName;
            Value = value;
            FieldName = fieldName;
            // The parameter shares the property's name, so "this." is needed; a bare len = len
            // would assign the parameter to itself and leave the property at 0.
            this.len = len;
        }


        public int len { get; set; }
    }
}
