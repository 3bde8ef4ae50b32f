/*
 * Multi-value converter that returns a bool saying whether a cloud download is allowed. It reads a
 * box state, the closed model's series id, the current series id, a package rule name and the
 * current model text. It returns true only when the box state is SubModelModified and the active
 * rule finds a series or model mismatch.
 */
using FenviDor.Hmi.FBox;
using System;
using System.Linq;
using System.Windows;

namespace FenviDor.Build.Views.Converters
{
    public class CloudDownloadToolTipVisibilityConverter : Torvoto.Obdetor.Commons.Windows.Converters.ValueConverter<CanDownloadConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any null or unset slot returns false before the casts and the parse below.
            if (values.Any(t => t == null)) return false;
            if (values.Any(t => t == DependencyProperty.UnsetValue)) return false;

            var boxState = (BoxState)values[0];

            var closedModelSeriesId = (int)values[1];
            var currentModelSeriesId = (int)values[2];

            // Enum.Parse throws if values[3]'s text is not a PackageRule name.
            var ruleParam = Enum.Parse(typeof(PackageRule), values[3].ToString());

            var currentModel = values[4]?.ToString();

            var bCanDownload = false;

            // Every other box state returns false.
            if (boxState != BoxState.SubModelModified) return bCanDownload;

            if ((PackageRule)ruleParam == PackageRule.OnlySameSeries)
            {
                bCanDownload = !FPGHelper.IsSameSeries(closedModelSeriesId, currentModelSeriesId);
            }
            else if ((PackageRule)ruleParam == PackageRule.OnlySameModel)
            {
                // Ids 12 and 15 with model "X120" give false because the text contains "12". With
                // model "X150" the result is true.
                if (closedModelSeriesId != currentModelSeriesId)
                {
                    if (currentModel?.Contains(closedModelSeriesId.ToString()) ?? false)
                    {
                        bCanDownload = false;
                    }
                    else
                    {
                        bCanDownload = true;
                    }
                }
                else
                {
                    bCanDownload = false;
                }
            }

            // Rules other than the two handled above leave false.
            return bCanDownload;
        }
    }
}
