using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using MaterialDesignThemes.Wpf;

namespace UniversalTimingClient.Managers
{
    /// <summary>
    ///     Converter to change the foreground color of a number by corresponding boolean
    /// </summary>
    [ValueConversion(typeof(bool), typeof(System.Windows.Visibility))]
    public class BoolToGreenGrayM : Utility.MultiConverterMarkupExtension<BoolToGreenGrayM>
    {
        /// <summary>
        /// Expects values in the order: vehicle-in-class flag, position of any integer type, clear
        /// flag. The entry is green only when clear is true and it is either in the class or has a
        /// position other than -99.
        /// </summary>
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var clear = (bool) values[2];
                var veh_in_class = (bool) values[0];
                if (clear && veh_in_class)
                    return Brushes.LimeGreen;
                // The position is read only when needed, and compared by value whatever its
                // integer type; a null or unset position throws here and the entry shows gray.
                if (clear && ((IConvertible) values[1]).ToInt64(culture) != -99)
                    return Brushes.LimeGreen;
                return Brushes.Gray;
            }
            catch (Exception)
            {
                return Brushes.Gray;
            }
        }

        public override object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    [ValueConversion(typeof(bool), typeof(System.Windows.Visibility))]
    public class BoolToRedGreenM : Utility.MultiConverterMarkupExtension<BoolToRedGreenM>
    {
        /// <summary>
        /// Both flags true gives green, only the lower one gives yellow, and any other combination
        /// gives coral.
        /// </summary>
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var lower_threshold = (bool) values[0];
                var upper_threshold = (bool) values[1];
                if (lower_threshold && upper_threshold)
                    return Brushes.LimeGreen;
                if (lower_threshold && !upper_threshold)
                    return Brushes.Yellow;
                // The upper flag alone, without the lower one, also ends up coral.
                return Brushes.Coral;
            }
            catch (Exception)
            {
                return Brushes.Coral;
            }
        }

        public override object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    [ValueConversion(typeof(bool), typeof(System.Windows.Visibility))]
    public class BoolToIcon : Utility.ConverterMarkupExtension<BoolToIcon>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // True shows the EyeOff icon. A null or non-bool value falls back to Eye.
                return (bool) value ? PackIconKind.EyeOff : PackIconKind.Eye;
            }
            catch (Exception)
            {
                return PackIconKind.Eye;
            }
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throws, so this converter only works in one-way bindings.
            throw new NotImplementedException();
        }
    }
}
