// The settings page as the foreign-trade service module opens it on one tab
// (FTCSViewModel: OptionViewModel.Instance.OptionMenuList[tabIndex]): the shared instance and the
// menus in tab order.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElraDor.ViewModel
{
    public partial class OptionViewModel
    {
        public static OptionViewModel Instance
        {
            get { return instance; }
        }

        public List<OptionMenu?> OptionMenuList
        {
            get { return Enum.GetValues(typeof(OptionMenu)).Cast<OptionMenu>().Select(m => (OptionMenu?)m).ToList(); }
        }
    }
}
