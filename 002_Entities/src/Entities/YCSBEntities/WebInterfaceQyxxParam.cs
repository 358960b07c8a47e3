/*
 * A plain holder of five settable string parameters, with no logic or validation.
 */
namespace Entities.YCSBEntities
{
    public class WebInterfaceQyxxParam
    {
        public string cpcode { get; set; }

        public string nsrdjNo { get; set; }
        public string shxyNo { get; set; }
        public string tranSwcode { get; set; }
        public string action { get; set; }

        /// <summary>
        /// Every field starts null until assigned.
        /// </summary>
        public WebInterfaceQyxxParam ()
        {

        }
    }
}
