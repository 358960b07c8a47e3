/*
 * Holds two string values, Name and Num, on an ObservableObject base.
 */
using ElraDor.Helper;

namespace ZaltaVik.Model
{
    public class CertificationFeedBackDataColumn : ObservableObject
    {
        /// <summary>
        /// Both fields start empty, so the getters return an empty string rather than null until
        /// another value is assigned.
        /// </summary>
        private string name = "";
        private string num = "";

        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        public string Num
        {
            get
            {
                return num;
            }

            set
            {
                num = value;
            }
        }
    }
}
