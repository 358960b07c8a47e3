/*
 * WPF validation rule that checks a string shaped as four year digits followed by two month
 * digits, accepting partial input while it is typed.
 */
using System;
using System.Windows.Controls;
using System.Globalization;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public class DateValidationRule : ValidationRule
    {
        #region Public Methods
        /// <summary>
        /// Checks step by step: under four characters passes, then the year is checked, and the
        /// month only once six characters exist; characters after the sixth are never checked.
        /// </summary>
        public override ValidationResult Validate(object value,
          CultureInfo cultureInfo)
        {
            string data = value as string;

            decimal month;
            decimal year;

            if (data.Length < 4)
                return ValidationResult.ValidResult;

            string dateYear = data.Substring(0, 4);

            // The year must fall between 2000 and next year, e.g. "1999" fails.
            if (!decimal.TryParse(dateYear, out year) || (year > DateTime.Now.Year + 1) || (year < 2000))
                return new ValidationResult(false,
                                                "Vrednost v mestecu leto mora biti between 2000 and 3000");

            if (data.Length < 6)
                return ValidationResult.ValidResult;

            string dateMonth = data.Substring(4, 2);

            // Characters four and five form the month, e.g. "202413" fails, "202401" passes.
            if (!decimal.TryParse(dateMonth, out month) || (month < 1) || (month > 12))
            {
                return new ValidationResult(false,
                                            "Vrednost v mestecu mora biti med 1 in 12");
            }

            return ValidationResult.ValidResult;
        }
        #endregion
    }
}
