/*
 * An MvvmCross value converter whose Convert and ConvertBack both pass every argument unchanged to
 * MvxValueConverter, so it adds no behavior of its own and returns whatever the base class
 * returns.
 */
using System;
using System.Text;
using MvvmCross.Platform.Converters;

namespace MonoRummy
{
    public class VisibilityConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return base.Convert(value, targetType, parameter, culture);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return base.ConvertBack(value, targetType, parameter, culture);
        }
    }
}
