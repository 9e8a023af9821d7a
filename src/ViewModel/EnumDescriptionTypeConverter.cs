/*
 * Only conversion to string is changed; other conversion directions, and values without a
 * Description, fall back to EnumConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace ExcelAddIn1.ViewModel
{
    /// <summary>
    /// Shows an enum value as the text of its [Description] attribute, e.g. ZoomEntry.ZOOM150 as "150%".
    /// </summary>
    public class EnumDescriptionTypeConverter : EnumConverter
    {
        public EnumDescriptionTypeConverter(Type type) : base(type) { }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null)
            {
                // value.ToString() names the enum member; for a combined flags value or an
                // undefined number no field has that name, so field is null and the base result is
                // used.
                var field = value.GetType().GetField(value.ToString());
                var attributes = field?.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attributes != null && attributes.Length > 0)
                    return ((DescriptionAttribute)attributes[0]).Description;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
