/*
 * Computes a bool from five bound values in a fixed order: box state, current series id, new
 * series id, package rule and product UUID. The result is true only when the box is connected and
 * the package rule finds the new series incompatible. Null or unset inputs give false.
 */
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.FBox;
using System.Linq;
using System;
using System.Windows;

namespace FenviDor.Build.Views.Converters
{
    public class CloudDownloadToolTipVisibilityConverter : ValueConverter<CanDownloadConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {   
            // Dependency property not set
            if (values.Any(t => t == null))
                return false; 

            // Unset values, like nulls, give false before any cast runs, so the casts below can
            // assume every slot holds a value of the expected type.
            if (values.Any(t => t == DependencyProperty.UnsetValue))
                return false;

            var boxState = (BoxState)values[0];
            var seriesId = (int)values[1];
            var newSeriesId = (int)values[2];
            // The rule may arrive as any value whose text names a PackageRule member, and it is
            // parsed by that name.
            var packageProperties = (PackageRule)Enum.Parse(typeof(PackageRule), values[3].ToString());
            var productUUID = values[4]?.ToString();

            bool result = false;

            if(boxState == BoxState.Connected)
            {
                if (packageProperties == PackageRule.OnlySameSeries)
                {
                    result = !FPGHelper.IsSameSeries(seriesId, newSeriesId);
                }
                else if (packageProperties == PackageRule.OnlySameModel)
                {
                    // Equal ids never flag. Differing ids flag unless the UUID text contains the
                    // current id's digits, so id 12 with a UUID holding "12" gives false.
                    if(seriesId == newSeriesId)
                    {
                        result = false;
                    }
                    else
                    {
                        // Not same package
                        result = productUUID != null ? !productUUID.Contains(seriesId.ToString()) : true;
                    }
                }
            }

            return result;
        }
    }
}
