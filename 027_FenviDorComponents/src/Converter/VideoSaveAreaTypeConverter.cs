/*
 * Maps one VideoSaveAreaType to the checked state of a set of radio buttons. Each button's
 * converter parameter names the member it stands for: "SD" or "USB1" through "USB4". Convert
 * returns true only for the button whose member equals the bound value. ConvertBack writes that
 * member back when its button becomes checked.
 */
using System;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.VideoMediaPart;


namespace FenviDor.Components.Converter
{
    public class VideoSaveAreaTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null source leaves every button unchecked, since each one receives false.
            if (value == null)
            {

                return false;
            }
            // The cast unboxes the value, so a non-null value must be a VideoSaveAreaType. The
            // comparisons below are made on the int values of the members.
            VideoSaveAreaType btnValue = (VideoSaveAreaType)value;
            
            // Parameter names are matched exactly and case-sensitively. For a bound USB2, the
            // "USB2" button gets true and all the others get false.
            if (parameter.ToString() == "SD")
            {
                if (btnValue == (int)VideoSaveAreaType.SD)
                {
                    return true;
                }
                return false;
            }
            else if (parameter.ToString() == "USB1")
            {
                if ((int)btnValue == (int)VideoSaveAreaType.USB1)
                {
                    return true;
                }
                return false;
            }
            else if(parameter.ToString()=="USB2")
            {
                if((int)btnValue==(int)VideoSaveAreaType.USB2)
                {
                    return true;
                }
                return false;
            }
            else if(parameter.ToString()=="USB3")
            {
                if((int)btnValue==(int)VideoSaveAreaType.USB3)
                {
                    return true;
                }
                return false;
            }
            else if(parameter.ToString()=="USB4")
            {
                if((int)btnValue==(int)VideoSaveAreaType.USB4)
                {
                    return true;
                }
                return false;
            }
            // An unrecognised parameter returns null instead of a bool.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The incoming checked state is read as a nullable bool.
            bool? IsChecked = (bool?)value;

            if (parameter.ToString() == "SD")
            {
                if ((bool)IsChecked)
                {
                    return VideoSaveAreaType.SD;
                }
            }
            else if(parameter.ToString() == "USB1")
            {
                if ((bool)IsChecked)
                {
                    return VideoSaveAreaType.USB1;
                }
            }
            else if(parameter.ToString() == "USB2")
            {
                if ((bool)IsChecked)
                {
                    return VideoSaveAreaType.USB2;
                }
            }
            else if (parameter.ToString() == "USB3")
            {
                if ((bool)IsChecked)
                {
                    return VideoSaveAreaType.USB3;
                }
            }
            else if (parameter.ToString() == "USB4")
            {
                if ((bool)IsChecked)
                {
                    return VideoSaveAreaType.USB4;
                }
            }

            // Unchecked buttons and unknown parameters return UnsetValue. So when the selection
            // moves from SD to USB1, only the USB1 button writes back, and SD's unchecking does
            // not reset the source.
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
