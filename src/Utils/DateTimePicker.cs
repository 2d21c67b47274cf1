using System;
using System.Windows.Forms;

namespace PPM.Utils
{
    /// <summary>
    /// The date picker of the Details tab. The framework's picker does the work: this one only
    /// takes its Format as a PPM.Utils.DateTimePickerFormat.
    /// </summary>
    public class DateTimePicker : System.Windows.Forms.DateTimePicker
    {
        /// <summary>
        /// Hands the format on to the framework's picker.
        /// </summary>
        public new PPM.Utils.DateTimePickerFormat Format
        {
            get { return (PPM.Utils.DateTimePickerFormat)base.Format; }
            set { base.Format = (System.Windows.Forms.DateTimePickerFormat)value; }
        }
    }
}
