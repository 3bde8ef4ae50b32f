/*
 * Multi-value converter that builds a localized display string. values[0] is an AddressInfo and
 * values[1] an offset. Its abbreviation and a register abbreviation derived from the offset fill
 * the template's two placeholders.
 */
using System;
using System.Windows;
using ICSharpCode.Core;
using FenviDor.Hmi.Device;

namespace FenviDor.Components.Parts.IOT.Converter
{
	/// <summary>
	/// 转换为显示字符串
	/// </summary>
	public class VariableTypeAddressTostringConverter : System.Windows.Data.IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// An unset binding source yields an empty string before any cast is tried.
			if (values[0] == System.Windows.DependencyProperty.UnsetValue)
			{
				return "";
			}

		  var info=(FenviDor.Models.HMI.AddressInfo)values[0];
		  if (info == null)
		  {
		    return "";
		  }
		  if (info.DeviceId == Guid.Empty)
		  {
		    return "";
		  }
		  // An odd offset is rounded up, then halved, and the register one below that is looked
		  // up. For example, 5 becomes 6, then 3, giving register 2; 4 gives 2, then register 1.
		  var address=System.Convert.ToInt32(values[1]);
		   
		   if (address % 2 != 0)
		   {
		     address++;
		   }
		   address /= 2;
		   var addresName=info.Abbreviation;
		   var nextaddressName=info.Abbreviation;
		   // An offset of 0 gives address 0, so both placeholders show the plain abbreviation.
		   if (address-1<0)
			{
				nextaddressName = info.Abbreviation;
			}
		   else
			{
				// addresName was read before this refresh, so it holds the abbreviation from
				// before UpdateAbbreviation.
				info.UpdateAbbreviation();
				nextaddressName = info.GetRegAbbreviation(System.Convert.ToUInt32(address - 1));
			}
		    
		  
			return string.Format(StringParser.Parse("${res:FenviDor.iotmqtt.The.device.ID.can.be.dynamically}"), addresName,nextaddressName);
		  
		  
			
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new System.NotImplementedException();
		}
	}
}
