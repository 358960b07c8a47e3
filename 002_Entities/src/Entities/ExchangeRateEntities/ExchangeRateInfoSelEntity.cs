/*
 * Carries hl_date, hl_date_end and bicode as plain strings, on top of ParentClass.
 */
namespace Entities.ExchangeRateEntities
{
    public class ExchangeRateInfoSelEntity : ParentClass
    {
        public string hl_date { get; set; }

        public string hl_date_end { get; set; }

        public string bicode { get; set; }
    }
}
