/*
 * Decides from five multi-binding values whether a box may be offered a download. Only a box in
 * the DownloadFailed state can get true, and the package rule then picks how the device series id
 * is compared with the work series and the device's entry models. Any null or unset input gives
 * false.
 */
using System;
using System.Globalization;
using System.Linq;
using Torvoto.Obdetor.Commons.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi;
using FenviDor.Hmi.FBox;
using FenviDor.Project;

namespace FenviDor.Build.Views.Converters
{
  /// <summary>
  /// 云端下载按钮状态显示专用转换器
  /// </summary>
  public class CloudDownloadBoxStatusConverter : ValueConverter<CanDownloadConverter>
  {
    public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      if (values.Any(t => t == null) || values.Any(t => t == System.Windows.DependencyProperty.UnsetValue))
      {
        return false;
      }
      BoxState boxState = (BoxState)values[0];
      int deviceMd5SeriesId = (int)values[1];
      int currentWorkSeriesId = (int)values[2];
      // The fourth value is parsed from its string form, so either the enum itself or its name
      // works, and an unknown name throws.
      PackageRule packageRule = (PackageRule)Enum.Parse(typeof(PackageRule), values[3].ToString());
      string curDeviceBoxEntryModelsStr = values[4]?.ToString();

      bool isDownload = false;
      if (boxState != BoxState.DownloadFailed)
      {
        return isDownload;
      }
      switch (packageRule)
      {
        case PackageRule.SameSeries:
          isDownload = FPGHelper.IsSameSeries(deviceMd5SeriesId, currentWorkSeriesId);
          break;
        case PackageRule.OnlySameModel:
          // Outside build mode 2, an exact series match is enough; otherwise the device id's text
          // is searched for in the raw entry model string.
          if (FsProjectService.ProjectBuildModeId != 2 && deviceMd5SeriesId == currentWorkSeriesId)
          {
            return true;
          }
          return curDeviceBoxEntryModelsStr?.Contains(deviceMd5SeriesId.ToString()) ?? false;
        case PackageRule.AllSeries:
          isDownload = true;
          break;
        default:
          return isDownload;
      }
      if (isDownload)
      {
        return isDownload;
      }
      // AllSeries has already returned true, so only a SameSeries mismatch reaches this point.
      // Each comma-separated entry that parses as an int is then checked with IsSameSeries, and
      // the first match returns true.
      if (string.IsNullOrEmpty(curDeviceBoxEntryModelsStr))
      {
        return isDownload;
      }
      string[] curDeviceModelList = curDeviceBoxEntryModelsStr.Split(',');
      foreach (string entryModel in curDeviceModelList)
      {
        if (string.IsNullOrEmpty(entryModel))
        {
          continue;
        }
        if (!int.TryParse(entryModel, out var modelFBoxSeriesId))
        {
          continue;
        }
        isDownload = FPGHelper.IsSameSeries(deviceMd5SeriesId, modelFBoxSeriesId);
        if (isDownload)
        {
          return isDownload;
        }
      }
      return isDownload;
    }
  }
}
