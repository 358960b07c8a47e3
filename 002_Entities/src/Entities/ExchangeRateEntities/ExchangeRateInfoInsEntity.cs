/*
 * Holds a currency code, a date string and that currency's rate to CNY as a double. Each value is
 * a plain get/set property over a private field, with no checks.
 */
namespace Entities.ExchangeRateEntities
{
   public class ExchangeRateInfoInsEntity : ParentClass
    {
       private string hl_date_;
       public  string hl_date
       {
           get { return hl_date_; }
           set { hl_date_ = value; }
       }
       private string bicode_;
       public  string bicode
       {
           get { return bicode_; }
           set { bicode_ = value; }
       }
       private double exchangeRateToCny_;
       public  double ExchangeRateToCny
       {
           get { return exchangeRateToCny_; }
           set { exchangeRateToCny_ = value; }
       }
    }
}
