/*
 * Adds one string, LC_ID, to the members of TSYSUploadExpand.
 */
namespace Entities.YCSBEntities
{
    public class QTZSUploadExpand : TSYSUploadExpand
    {
        public string LC_ID { get; set; }
    }
}
