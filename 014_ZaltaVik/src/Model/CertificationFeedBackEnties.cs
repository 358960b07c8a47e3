/*
 * Holds two text values, TabMeanText and CountText, which the constructor sets to empty strings so
 * neither reads as null before assignment.
 */
using ElraDor.Helper;

namespace ZaltaVik.Model
{
    public class CertificationFeedBackEnties:ObservableObject
    {
        public CertificationFeedBackEnties()
        {
            TabMeanText = "";
            CountText = "";
        }

        private string _tabMeanText;

        public string TabMeanText
        {
            get { return _tabMeanText; }
            // Stores the value as given, so null can still be assigned later.
            set { _tabMeanText = value; }
        }

        private string _countText;

        public string CountText
        {
            get { return _countText; }
            set { _countText = value; }
        }
    }
}
