/*
 * Holds three display strings (a tab label, a count and an extra note) for a certification
 * feedback entry, each exposed as a plain property over a private field.
 */
using ElraDor.Helper;


namespace ETRIMP_IntegrationPlatWPF.Model
{
    public class CertificationFeedBackEnties : ObservableObject
    {
        private string _TabMeanText;
        public string TabMeanText
        {
            get { return _TabMeanText; }
            set { _TabMeanText = value; }
        }
        private string _CountText;
        public string CountText
        {
            get { return _CountText; }
            set { _CountText = value; }
        }
        private string _OtherText;
        public string OtherText
        {
            get { return _OtherText; }
            set { _OtherText = value; }
        }
        public CertificationFeedBackEnties()
        {
            // Starting every field as an empty string means readers and bindings get blank text
            // rather than null before any value is assigned.
            _CountText = "";
            _TabMeanText = "";
            _OtherText =  "";

        }

    }
}
