/*
 * Turns a Color into a radial brush for WPF binding: solid in that color out to 90% of the radius,
 * then a thin black rim. Converting back is not supported.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace RGBC555
{
    public class ColorToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if( value != null )
            {
                var col = (Color)value;
                var gsc = new GradientStopCollection();
                gsc.Add(new GradientStop(col, 0));
                // This stop and the next share offset 0.9, which gives a hard edge instead of a
                // fade into black.
                gsc.Add(new GradientStop(col, 0.9));
                gsc.Add(new GradientStop(Colors.Black, 0.9));
                gsc.Add(new GradientStop(Colors.Black, 1));
                return new RadialGradientBrush(gsc);
            }
            // A null value yields a default brush with no stops.
            return new RadialGradientBrush();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
