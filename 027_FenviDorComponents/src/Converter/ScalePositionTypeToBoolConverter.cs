/*
 * Links a ScalePositionType property to a group of radio buttons, one per position. The
 * ConverterParameter on each button is the member name: "Up", "Down", "Left", "Right", "Inside" or
 * "Outside". Convert checks a button only when the bound value equals its member. ConvertBack
 * writes the member back only when its button becomes checked; in every other case it returns
 * DependencyProperty.UnsetValue. Unchecking a button therefore never clears or overwrites the
 * position.
 */
using System;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// ScalePositionType相关控件的绑定
    /// </summary>
    public class ScalePositionTypeToBoolConverter : System.Windows.Data.IValueConverter
    {
        //当绑定数据源发生改变的时候调用
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null source shows every button unchecked, before the unbox cast could throw.
            if (value == null)
            {
                return false;
            }

            // This is an unbox cast, so a boxed value of any other type throws
            // InvalidCastException. The parameter must be non-null, since each branch calls
            // ToString on it.
            ScalePositionType type = (ScalePositionType)value;

            // The parameter text is compared exactly and case-sensitively, so "up" matches no
            // branch and falls through to null.
            if (parameter.ToString() == "Up")
            {
                if (type == ScalePositionType.Up)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (parameter.ToString() == "Down")
            {
                if (type == ScalePositionType.Down)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (parameter.ToString() == "Left")
            {
                if (type == ScalePositionType.Left)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (parameter.ToString() == "Right")
            {
                if (type == ScalePositionType.Right)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (parameter.ToString() == "Inside")
            {
                if (type == ScalePositionType.Inside)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (parameter.ToString() == "Outside")
            {
                if (type == ScalePositionType.Outside)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // An unrecognised parameter returns null, so the button gets no checked state from
                // this binding.
                return null;
            }
        }

        //当控件的值发生改变的时候调用
        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="value">数据源</param>
        /// <param name="targetType">绑定控件</param>
        /// <param name="parameter">绑定控件的标识，就是你在radiobutton中设置的那个Content</param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed bool; null throws here.
            bool selected = (bool)value;
            
            // Each branch returns its member only when selected is true. A false value for a
            // recognised parameter drops out of its branch to the UnsetValue return at the end.
            if (parameter.ToString() == "Up")
            {
                if (selected)
                {
                    return ScalePositionType.Up;
                }
            }
            else if (parameter.ToString() == "Down")
            {
                if (selected)
                {
                    return ScalePositionType.Down;
                }
            }
            else if (parameter.ToString() == "Left")
            {
                if (selected)
                {
                    return ScalePositionType.Left;
                }
            }
            else if (parameter.ToString() == "Right")
            {
                if (selected)
                {
                    return ScalePositionType.Right;
                }
            }
            else if (parameter.ToString() == "Inside")
            {
                if (selected)
                {
                    return ScalePositionType.Inside;
                }
            }
            else if (parameter.ToString() == "Outside")
            {
                if (selected)
                {
                    return ScalePositionType.Outside;
                }
            }

            // Example: the position is Left and the user checks "Inside". The Inside button writes
            // Inside, and the Left button turns false and returns UnsetValue here, so Inside
            // remains the stored value.
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
