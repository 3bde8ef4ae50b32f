using FenviDor.DAL;
using FenviDor.Hmi;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using System.Collections.Generic;
using BitHelper = Torvoto.BitHelper;

namespace FenviDor.Utility
{
    /// <summary>
    /// Static wrappers over UsageInfoDAL for per-project usage statistics. Every method catches and
    /// discards any exception, so a statistics failure never reaches the caller and the caller gets
    /// no sign that nothing was stored.
    /// </summary>
    public class UsageInfoHelper
    {
        /// <summary>
        /// The resource ids UpdateUsageInfoResCount stores counts under, as its callers name them; the other callers pass
        /// the number (0 windows, 1 alarms, 3 components, 4 recipes, 5 recipe items), and the data samples take the free 2.
        /// </summary>
        public static class ResType
        {
            public const int UserDataSampleCount = 2;
        }

        /// <summary>
        /// 创建使用信息
        /// </summary>
        public static void CreateUsageInfo(string projectName, int pid)
        {
            try
            {
                // A null or empty project name stores nothing.
                if (!string.IsNullOrEmpty(projectName))
                {
                    UsageInfoDAL.LoadUsageInfo(projectName, pid);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 获取本地全部统计项
        /// </summary>
        public static List<string> GetAllUsageInfos()
        {
            // Stays null, not an empty list, when the DAL throws, so callers must handle null.
            List<string> infos = null;
            try
            {
                infos = UsageInfoDAL.GetAllUsageInfos();
            }
            catch
            {
            }
            return infos;
        }

        /// <summary>
        /// 保存当前项目的统计项
        /// </summary>
        public static void SaveCurrentUsageInfo()
        {
            try
            {
                // With no open project, CurrentProject is null, the name is null and the save is
                // skipped. A null ProjectInformation throws instead, and the catch below discards
                // that.
                string projectName = HmiServices.ProjectService.CurrentProject?.ProjectInformation.Name;
                if (!string.IsNullOrEmpty(projectName))
                {
                    UsageInfoDAL.SaveUsageInfo(projectName);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        public static void UpdateUsageInfo(string driveIds)
        {
            try
            {
                // The same open-project rule as SaveCurrentUsageInfo applies; driveIds goes to the
                // DAL unchanged, including when it is null or empty.
                string projectName = HmiServices.ProjectService.CurrentProject?.ProjectInformation.Name;
                if (!string.IsNullOrEmpty(projectName))
                {
                    UsageInfoDAL.UpdateUsageInfo(projectName, driveIds);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 更新控件量统计
        /// </summary>
        public static void UpdateUsageInfoComponentCount(GraphicType graphicType)
        {
            try
            {
                string projectName = HmiServices.ProjectService.CurrentProject?.ProjectInformation.Name;
                if (!string.IsNullOrEmpty(projectName))
                {
                    // Each graphic type maps to a fixed slot number from 1 to 57 that is passed to
                    // the DAL. Renumbering or reordering changes which stored counter a type
                    // feeds, so a new type needs a new number after 57. A type not listed keeps -1
                    // and is still passed on.
                    int index = -1;
                    // Each type is compared in turn and the first match wins. Similar names get
                    // separate slots: Slider is 13 and Sliding is 37, and DiskCurve is 22 and
                    // PieChart is 55.
                    if (graphicType == GraphicTypes.Window)
                    {
                        index = 1;  //窗口
                    }
                    else if (graphicType == GraphicTypes.StaticText)
                    {
                        index = 2;  //静态文本
                    }
                    else if (graphicType == GraphicTypes.Arc)
                    {
                        index = 3;  //静态弧线
                    }
                    else if (graphicType == GraphicTypes.Ellipse)
                    {
                        index = 4;  //静态椭圆
                    }
                    else if (graphicType == GraphicTypes.Line)
                    {
                        index = 5;  //静态直线
                    }
                    else if (graphicType == GraphicTypes.Pipe)
                    {
                        index = 6;  //静态管道
                    }
                    else if (graphicType == GraphicTypes.Polygon)
                    {
                        index = 7;  //静态多边形
                    }
                    else if (graphicType == GraphicTypes.PolyLine)
                    {
                        index = 8;  //静态折线
                    }
                    else if (graphicType == GraphicTypes.Rectangle)
                    {
                        index = 9;  //静态矩形
                    }
                    else if (graphicType == GraphicTypes.Scale)
                    {
                        index = 10;  //静态刻度
                    }
                    else if (graphicType == GraphicTypes.Sector)
                    {
                        index = 11;  //静态扇形
                    }
                    else if (graphicType == GraphicTypes.SectorRing)
                    {
                        index = 12;  //静态扇形环
                    }
                    else if (graphicType == GraphicTypes.Slider)
                    {
                        index = 13;  //静态滑杆
                    }
                    else if (graphicType == GraphicTypes.StaticPicture)
                    {
                        index = 14;  //静态图片
                    }
                    else if (graphicType == GraphicTypes.Table)
                    {
                        index = 15;  //静态表格
                    }
                    else if (graphicType == GraphicTypes.Group)
                    {
                        index = 16;  //静态组合图形
                    }
                    else if (graphicType == GraphicTypes.AlertAndEvent)
                    {
                        index = 17;  //报警通知
                    }
                    else if (graphicType == GraphicTypes.Bar)
                    {
                        index = 18;  //棒图
                    }
                    else if (graphicType == GraphicTypes.CanvasComponent)
                    {
                        index = 19;  //画布副本
                    }
                    else if (graphicType == GraphicTypes.DataBlock)
                    {
                        index = 20;  //数据块
                    }
                    else if (graphicType == GraphicTypes.DataTransmission)
                    {
                        index = 21;  //数据上传下载
                    }
                    else if (graphicType == GraphicTypes.DiskCurve)
                    {
                        index = 22;  //饼状图
                    }
                    else if (graphicType == GraphicTypes.ElbowComponent)
                    {
                        index = 23;  //弯头副本
                    }
                    else if (graphicType == GraphicTypes.FileBrowser)
                    {
                        index = 24;  //文件浏览
                    }
                    else if (graphicType == GraphicTypes.CalendarAndTime)
                    {
                        index = 25;  //日期时间设置
                    }
                    else if (graphicType == GraphicTypes.StopWatch)
                    {
                        index = 26;  //秒表
                    }
                    else if (graphicType == GraphicTypes.TimePiece)
                    {
                        index = 27;  //时间表格
                    }
                    else if (graphicType == GraphicTypes.HistoryData)
                    {
                        index = 28;  //数据来源
                    }
                    else if (graphicType == GraphicTypes.Meter)
                    {
                        index = 29;  //仪表盘
                    }
                    else if (graphicType == GraphicTypes.Locus)
                    {
                        index = 30;  //跟踪球
                    }
                    else if (graphicType == GraphicTypes.Move)
                    {
                        index = 31;  //动态移动
                    }
                    else if (graphicType == GraphicTypes.NumericChar)
                    {
                        index = 32;  //数据输入框
                    }
                    else if (graphicType == GraphicTypes.OperateLog)
                    {
                        index = 33;  //操作日志
                    }
                    else if (graphicType == GraphicTypes.Pipeline)
                    {
                        index = 34;  //流动管道
                    }
                    else if (graphicType == GraphicTypes.PopupWindow)
                    {
                        index = 35;  //弹出窗口
                    }
                    else if (graphicType == GraphicTypes.SingleSelector)
                    {
                        index = 36;  //单条切换
                    }
                    else if (graphicType == GraphicTypes.Sliding)
                    {
                        index = 37;  //滑杆
                    }
                    else if (graphicType == GraphicTypes.SwitchChange)
                    {
                        index = 38;  //切换
                    }
                    else if (graphicType == GraphicTypes.Switch)
                    {
                        index = 39;  //开关
                    }
                    else if (graphicType == GraphicTypes.Timer)
                    {
                        index = 40;  //定时器
                    }
                    else if (graphicType == GraphicTypes.TouchSource)
                    {
                        index = 41;  //触摸变量
                    }
                    else if (graphicType == GraphicTypes.TrendChart)
                    {
                        index = 42;  //趋势图
                    }
                    else if (graphicType == GraphicTypes.UserRightsBrowser)
                    {
                        index = 43;  //权限浏览器
                    }
                    else if (graphicType == GraphicTypes.Camera)
                    {
                        index = 44;  //摄像头
                    }
                    else if (graphicType == GraphicTypes.MediaPlayer)
                    {
                        index = 45;  //多媒体播放
                    }
                    else if (graphicType == GraphicTypes.StreamingMedia)
                    {
                        index = 46;  //多媒体流播放
                    }
                    else if (graphicType == GraphicTypes.WindowSelector)
                    {
                        index = 47;  //窗口切换选择
                    }
                    else if (graphicType == GraphicTypes.XYChart)
                    {
                        index = 48;  //XY图表
                    }
                    else if (graphicType == GraphicTypes.GraphStatus)
                    {
                        index = 49;  //设备状态
                    }
                    else if (graphicType == GraphicTypes.ComponentGraphic)
                    {
                        index = 50;  //矢量图形
                    }
                    else if (graphicType == GraphicTypes.QRCode)
                    {
                        index = 51;  //二维码
                    }
                    else if (graphicType == GraphicTypes.PDF)
                    {
                        index = 52;  //PDF
                    }
                    else if (graphicType == GraphicTypes.RecipeDisplay)
                    {
                        index = 53;  //配方显示
                    }
                    else if (graphicType == GraphicTypes.VNCClient)
                    {
                        index = 54;  //VNC客户端
                    }
                    else if (graphicType == GraphicTypes.PieChart)
                    {
                        index = 55;  //饼图
                    }
                    else if (graphicType == GraphicTypes.WebCamera)
                    {
                        index = 56;  //WEB摄像头
                    }
                    else if (graphicType == GraphicTypes.GCodeEditor)
                    {
                        index = 57;  //G代码显示
                    }
                    // Only the component slot is supplied here; the driveIds argument is null.
                    UsageInfoDAL.UpdateUsageInfo(projectName, null, index);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 更新功能标论
        /// </summary>
        public static void UpdateUsageInfoFeatureFlag(int feature, bool value)
        {
            try
            {
                string projectName = HmiServices.ProjectService.CurrentProject?.ProjectInformation.Name;
                if (!string.IsNullOrEmpty(projectName))
                {
                    // featureFlag holds one bit per feature, and feature is the bit position
                    // inside it.
                    uint featureFlag = 0;
                    UsageInfo usageInfo = UsageInfoDAL.GetSingleUsageInfo(projectName);
                    // With a stored record, the DAL is written only when the stored bit actually
                    // changes, so repeating a call with the same value causes no write.
                    if (usageInfo != null)
                    {
                        featureFlag = usageInfo.FeatureFlag;
                        uint bit = BitHelper.GetBit(featureFlag, feature);
                        if (value)
                        {
                            if (bit == 0)
                            {
                                BitHelper.SetBitOn(ref featureFlag, feature);
                                UsageInfoDAL.UpdateUsageInfo(projectName, null, null, featureFlag);
                            }
                        }
                        else
                        {
                            if (bit == 1)
                            {
                                BitHelper.SetBitOff(ref featureFlag, feature);
                                UsageInfoDAL.UpdateUsageInfo(projectName, null, null, featureFlag);
                            }
                        }
                    }
                    else
                    {
                        // With no stored record, the flag starts from zero with only the requested
                        // bit set, and it is written even when value is false.
                        if (value)
                        {
                            BitHelper.SetBit(ref featureFlag, feature, 1);
                        }
                        UsageInfoDAL.UpdateUsageInfo(projectName, null, null, featureFlag);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The resource ids UpdateUsageInfoResCount stores. The build passes the others as numbers (0 windows,
        /// 1 alarm items, 3 operation records, 4 recipes, 5 recipe items); the data-sample channel count, which
        /// 008's SampleSegmentBuilder names, takes the id none of them uses.
        /// </summary>
        public enum ResType
        {
            UserDataSampleCount = 2
        }

        /// <summary>
        /// 更新资源量
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="count"></param>
        public static void UpdateUsageInfoResCount(int resource, int count)
        {
            try
            {
                string projectName = HmiServices.ProjectService.CurrentProject?.ProjectInformation.Name;
                if (!string.IsNullOrEmpty(projectName))
                {
                    // Resource id and count go together as one KeyValuePair, and the three earlier
                    // arguments are null.
                    UsageInfoDAL.UpdateUsageInfo(projectName, null, null, null, new KeyValuePair<int, int>(resource, count));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 编译前先清空数据库中上次编译的加载信息
        /// </summary>
        public static void ClearForBuild()
        {
            try
            {
                string projectName = HmiServices.ProjectService.CurrentProject?.ProjectInformation.Name;
                if (!string.IsNullOrEmpty(projectName))
                {
                    // Runs before a build, so figures loaded by the previous build are cleared
                    // first.
                    UsageInfoDAL.ClearForBuild(projectName);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 清空所有统计项
        /// </summary>
        public static void ClearAllUsageInfos()
        {
            try
            {
                // This is the one method with no open-project check; it clears every stored item
                // regardless of project.
                UsageInfoDAL.ClearAllUsageInfos();
            }
            catch { }
        }
    }
}
