/*
 * Builds a DropShadowEffect from four multi-binding values: an enable flag, a color string, and
 * the x and y offsets of the shadow. It returns null when the effect is off or the inputs do not
 * fit, so no effect is applied.
 */
using System.Windows.Data;
using System;
using System.Linq;
using System.Windows.Media.Effects;
using System.Windows.Media;

namespace FenviDor.HMI.Controls.Converters
{
    /// <summary>
    /// 影になるエフェクトを取得するコンバーター
    /// </summary>
    public class ShadowEffectConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DropShadowEffect ret = null;
            // Any other count, or values of other types, gives null rather than throwing.
            if (null != values && values.Count() == 4)
            {
                if (values[0] is bool && values[1] is string 
                    && values[2] is int && values[3] is int)
                {
                    bool isEnableEffect = (bool)values[0];
                    string colorExpression = (string)values[1];
                    int directionXPos = (int)values[2];
                    int directionYPos = (int)values[3];

                    if (isEnableEffect)
                    {
                        ret = new DropShadowEffect();
                        // The first character is skipped, and the next eight hex digits are read
                        // as alpha, red, green and blue. For example, "#80FF0000" gives A 128, R
                        // 255, G 0, B 0. Fewer than nine characters throws
                        // ArgumentOutOfRangeException, and non-hex digits throw FormatException.
                        ret.Color = Color.FromArgb(System.Convert.ToByte(colorExpression.Substring(1, 2), 16),
                            System.Convert.ToByte(colorExpression.Substring(3, 2), 16),
                            System.Convert.ToByte(colorExpression.Substring(5, 2), 16),
                            System.Convert.ToByte(colorExpression.Substring(7, 2), 16));

                        // The offset is turned into polar form; the depth is its length, so (3, 4)
                        // gives 5.
                        ret.ShadowDepth = System.Math.Sqrt(directionXPos * directionXPos + directionYPos * directionYPos);
                        // y is negated because WPF measures Direction counterclockwise from the
                        // right while positive y points down. So (3, 4) gives about -53.13
                        // degrees, a shadow to the lower right.
                        ret.Direction = System.Math.Atan2((double)(-1 * directionYPos), (double)(directionXPos)) * 180 / System.Math.PI;
                    }
                }
            }
            return ret;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
