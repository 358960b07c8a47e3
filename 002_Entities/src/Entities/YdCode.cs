/*
 * A plain record of ten string properties with no logic. Times and user IDs are strings too, so
 * nothing here checks their format or order.
 */
namespace Entities
{
    public class YdCode
    {
        public string ydcode_ID { get; set; }
        public string ydcode { get; set; }
        public string IndustryName { get; set; }
        public string CompanyName { get; set; }
        public string BusinessName { get; set; }
        public string InvestmentMethod { get; set; }
        public string AddUserID { get; set; }
        public string AddTime { get; set; }
        public string UpdateUserID { get; set; }
        public string UpdateTime { get; set; }
    }
}
