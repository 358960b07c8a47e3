/*
 * Holds one title and one count, both kept as strings, and passes each property's name to
 * RaisePropertyChanged whenever it is set, so views bound to it can refresh.
 */
using ElraDor.Helper;

namespace ElraDor.Model
{
    public class ReadInFeedbackInfoModel : ObservableObject
    {
        public ReadInFeedbackInfoModel()
        {
        }

        /// <summary>A line with its title and count (the read-in feedback summary).</summary>
        public ReadInFeedbackInfoModel(string title, string num)
        {
            // Assigning through the properties rather than the fields means the change notices are
            // raised during construction as well.
            Title = title;
            Num = num;
        }

        /// <summary>
        /// 标题
        /// </summary>
        private string TB;
        public string Title
        {
            get { return this.TB; }
            set
            {
                this.TB = value;
                RaisePropertyChanged("Title");
            }
        }
        private string NB;
        public string Num
        {
            get { return this.NB; }
            set
            {
                this.NB = value;
                RaisePropertyChanged("Num");
            }
        }
    }
}
