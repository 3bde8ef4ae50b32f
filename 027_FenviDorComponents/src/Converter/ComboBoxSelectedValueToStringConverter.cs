/*
 * Builds the display text for a table's selection mode from a multi-binding that pairs a selection
 * enum value with an AddressInfo. The first bound value is parsed by name into TableSelectedType,
 * and the second supplies register abbreviations at indexes 0 and 1. Each abbreviation is joined
 * with a localized caption that StringParser resolves from a resource key.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Models.HMI;
using ICSharpCode.Core;

namespace FenviDor.Components.Converter
{
    public class ComboBoxSelectedValueToStringConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
                return "";
            // values[0] must hold the selection type, whose ToString text is parsed as an enum
            // name, and values[1] the address; an array shorter than two throws here.
            var value = values[0];
            var addressValue = values[1];
            if (value == null || addressValue == null)
                return "";
            var addressInfo = addressValue as AddressInfo;
            // Enum.Parse throws on a name that is not a TableSelectedType member. Because it runs
            // before the address check, it can fail even when the address would have produced an
            // empty result.
            var tag = (TableSelectedType)Enum.Parse(typeof(TableSelectedType), value.ToString());
            // An address with an empty Id yields no text.
            if (addressInfo == null || addressInfo.Id == Guid.Empty)
                return "";
            var rowAbbreviation = addressInfo.GetRegAbbreviation(0);
            var columnAbbreviation = addressInfo.GetRegAbbreviation(1);
            var str = "";
            switch (tag)
            {
                case TableSelectedType.SelectedRow:
                    str = $"{rowAbbreviation}:{StringParser.Parse("${res:FenviDor.Components.Graphicses.TableSettingView.SelectedOneRow}")}";
                    break;
                case TableSelectedType.SelectedColumn:
                    str = $"{rowAbbreviation}:{StringParser.Parse("${res:FenviDor.Components.Graphicses.TableSettingView.SelectedOneColumn}")}";
                    break;
                case TableSelectedType.SelectedUnit:
                    // A unit selection spans two lines joined by CRLF: the row abbreviation with
                    // the row caption, then the column abbreviation with the column caption.
                    str = $"{rowAbbreviation}:{StringParser.Parse("${res:FenviDor.Components.Graphicses.TableSettingView.SelectedOneRow}")}" + "\r\n" +
                          $"{columnAbbreviation}:{StringParser.Parse("${res:FenviDor.Components.Graphicses.TableSettingView.SelectedOneColumn}")}";
                    break;
            }
            return str;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
