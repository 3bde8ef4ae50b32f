/*
 * Multi-binding converter that decides whether a row may go into the current box. It returns true
 * only while the box state is Packing. In that state, the package rule is applied to the box's
 * current series id, the row's series id and a comma-separated enabled-box list.
 */
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.FBox;
using FenviDor.Project;
using System;
using System.Globalization;
using System.Linq;

namespace FenviDor.Build.Views.Converters
{
    public class CloudDownloadBoxStatusConverter : ValueConverter<CanDownloadConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            //判断箱子是否已满
            if (values.Any(t => t == null) || values.Any(t => t == System.Windows.DependencyProperty.UnsetValue))
                return false;
            var tag = (BoxState)values[0];
            var boxCurrentSeziesId = (int)values[1];
            var rowSeziesId = (int)values[2];
            // The rule comes in as any object whose text names a PackageRule member; Enum.Parse
            // throws if the text does not.
            PackageRule rule = (PackageRule)Enum.Parse(typeof(PackageRule), values[3].ToString());
            var enableBoxJson = values[4]?.ToString();
            bool returnBool = false;//箱子是否已满, 机种是否一致
            if (tag == BoxState.Packing)
            {
                switch (rule)
                {
                    case PackageRule.SameSeries:
                        returnBool = FPGHelper.IsSameSeries(boxCurrentSeziesId, rowSeziesId);
                        // A direct series match ends the check, and so does having no enabled list
                        // to search.
                        if (returnBool || string.IsNullOrEmpty(enableBoxJson))
                            break;
                        // Otherwise each entry that parses as an int is tried against the box
                        // series and the loop stops at the first match; for example, "3,x,7" tries
                        // 3 and then 7, and skips "x".
                        var arr = enableBoxJson.Split(',');
                        for (int i = 0; i < arr.Length; i++)
                        {
                            var seriesCode = arr[i];
                            if (int.TryParse(seriesCode, out int r))
                            {
                                returnBool = FPGHelper.IsSameSeries(boxCurrentSeziesId, r);
                                if (returnBool)
                                    break;
                            }
                        }
                        break;
                    case PackageRule.OnlySameModel:
                        //多机型联合生产
                        if (FsProjectService.ProjectBuildModeId == 2)
                        {
                            // Contains is a text test, so box id 1 is also found in "12,30".
                            returnBool = enableBoxJson != null && enableBoxJson.Contains(boxCurrentSeziesId.ToString());
                            break;
                        }
                        // Outside mode 2, an exact id match is enough; otherwise the same list
                        // test applies.
                        if (boxCurrentSeziesId == rowSeziesId)
                        {
                            returnBool = true;
                            break;
                        }
                        returnBool = enableBoxJson != null && enableBoxJson.Contains(boxCurrentSeziesId.ToString());
                        break;
                    case PackageRule.AllSeries:
                        returnBool = true;
                        break;
                }
            }
            // Any state other than Packing, and any rule without a case, leaves false.
            return returnBool;
        }
    }
}
