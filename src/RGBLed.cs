using System.Windows;
using System.Windows.Media;

namespace RGBC555
{
    /// <summary>
    /// One LED of the cube. State is a dependency property, so views bound to an LED follow the
    /// colour changes that CubeImage makes in place.
    /// </summary>
    public class RGBLed : DependencyObject
    {
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register("State", typeof(Color), typeof(RGBLed),
            new UIPropertyMetadata(Colors.Black));

        public RGBLed(Color state)
        {
            State = state;
        }

        public Color State
        {
            get { return (Color)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }
    }
}
