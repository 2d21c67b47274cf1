using System;

namespace PPM.Utils
{
    /// <summary>
    /// How the DateTimePicker shows its value. The values are those of the framework's own
    /// format, so that the picker can hand them on.
    /// </summary>
    public enum DateTimePickerFormat
    {
        Long = 1,
        Short = 2,
        Time = 4,
        Custom = 8
    }
}
