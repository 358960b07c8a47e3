/*
 * Holds two unvalidated text values from a certificate check.
 */
namespace Entities.PlatFormEntities
{
    public class CertificateInfo
    {
        public string sucessflag;
        public string end_date;
    }
}
