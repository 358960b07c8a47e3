namespace Entities.ExchangeRateEntities
{
  /// <summary>
  /// Exchange-rate record for one currency code and record month. Unlike flzl_info, its setters
  /// raise no change notice, so bound views won't see edits made after binding.
  /// </summary>
  public class HlCodeEntity:ParentClass
    {
      private string hlcode_ID_;
      public string hlcode_ID
      {
          get { return hlcode_ID_; }
          set { hlcode_ID_ = value; }
      }
      private string bicode_;
      /// <summary>The currency code under the name the produce check's rate join reads (034 ProduceAutotrophyViewModel.ExchangeRates).</summary>
      public string code { get { return bicode; } set { bicode = value; } }

      public string bicode
      {
          get { return bicode_; }
          set { bicode_ = value; }
      }
      private string biname_;
      public string biname
      {
          get { return biname_; }
          set { biname_ = value; }
      }
      private string recordYearMonth_;
      public string sb_ym
      {
          get { return recordYearMonth_; }
          set { recordYearMonth_ = value; }
      }
      /// <summary>
      /// Held as decimal so rates keep exact digits; ExchangeRateInfoInsEntity holds its rate as
      /// double, so moving values between the two may round.
      /// </summary>
      /// <summary>
      /// The currency name under the rate-table column name (biname).
      /// </summary>
      public string hlmc
      {
          get { return biname_; }
          set { biname_ = value; }
      }
      /// <summary>
      /// The record month under the rate-table column name (sb_ym).
      /// </summary>
      public string year_month
      {
          get { return recordYearMonth_; }
          set { recordYearMonth_ = value; }
      }
      private decimal exchangeRate_;
      public decimal hl
      {
          get { return exchangeRate_; }
          set { exchangeRate_ = value; }
      }
      private string hl_flag_;
      public string hl_flag
      {
          get { return hl_flag_; }
          set { hl_flag_ = value; }
      }
      private string addUserID_;
      public string AddUserID
      {
          get { return addUserID_; }
          set { addUserID_ = value; }
      }
      /// <summary>
      /// Audit times are kept as strings; their format is whatever the caller writes.
      /// </summary>
      private string addTime_;
      public string AddTime
      {
          get { return addTime_; }
          set { addTime_ = value; }
      }
      private string updateUserID_;
      public string UpdateUserID
      {
          get { return updateUserID_; }
          set { updateUserID_ = value; }
      }
      private string updateTime_;
      public string UpdateTime
      {
          get { return updateTime_; }
          set { updateTime_ = value; }
      }
     }
}
