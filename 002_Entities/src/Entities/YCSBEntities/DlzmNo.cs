/*
 * Holds one DLZM_NO string and is the element type of DlzmExist.DLZM_NOS.
 */
namespace Entities.YCSBEntities
{
    public class DlzmNo
    {
        public string DLZM_NO { get; set; }

    }
}
