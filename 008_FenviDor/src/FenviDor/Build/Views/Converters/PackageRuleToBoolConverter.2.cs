/*
 * Maps a PackageRule to a checked state for the rule named in the converter parameter. In the
 * other direction it maps a checked option back to that rule, so several options can share one
 * rule property.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.Build.Views.Converters
{
  /// <summary>
  /// 为了命令栏和按钮栏下固定包规则的值
  /// </summary>
  public class PackageRuleToBoolConverter : IValueConverter
  {
    /// <summary>
    /// 值转换
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      PackageRule currentRule;
      if (value != null)
      {
        currentRule = (PackageRule)value;
        if (parameter.ToString() == "SameSeries")
        {
          // SameSeries is matched by its underlying value 0 rather than by its enum name.
          if ((int)currentRule == 0)
          {
            return true;
          }
          return false;
        }
        if (parameter.ToString() == "OnlySameModel")
        {
          return currentRule == PackageRule.OnlySameModel;
        }
        if (parameter.ToString() == "AllSeries")
        {
          return currentRule == PackageRule.AllSeries;
        }
        // An unrecognised parameter returns null, whereas a null value returns false.
        return null;
      }
      return false;
    }

    /// <summary>
    /// 值回转
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (parameter.ToString() == "SameSeries")
      {
        bool? sameSeriesFlag = (bool?)value;
        if (sameSeriesFlag.Value)
        {
          return PackageRule.SameSeries;
        }
      }
      else if (parameter.ToString() == "OnlySameModel")
      {
        bool? flag = (bool?)value;
        if (flag.Value)
        {
          return PackageRule.OnlySameModel;
        }
      }
      else if (parameter.ToString() == "AllSeries")
      {
        bool? flag2 = (bool?)value;
        if (flag2.Value)
        {
          return PackageRule.AllSeries;
        }
      }

      // An unchecked or unknown option yields UnsetValue, so the binding leaves the source
      // unchanged and only checking an option writes its rule.
      return DependencyProperty.UnsetValue;//返回空值，让proj没有此属性
    }
  }
}
