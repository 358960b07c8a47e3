/*
 * Holds a key and a value string for a single combo box entry.
 */
namespace ETRIMP_MatchingDocumentsApp.Model
{
    public class ComboBoxItemSource
    {

        public string Key { get; set; }
        public string value { get; set; }
    }

}
