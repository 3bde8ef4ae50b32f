/*
 * Maps numeric component type codes to a display name and a constructor delegate, so binary data
 * carrying a type code can be turned into the matching StructBase subclass. A static dictionary is
 * built once, when the class is first used. CreateComponent and GetComponentName both resolve the
 * code through GetComponentInfo, which throws on any code not in the table. Neither caller sees a
 * null result or a default object. Callers never touch the dictionary directly, and nothing here
 * adds or removes entries after it is built, so the set of known codes is fixed at compile time.
 */
using System;
using System.Collections.Generic;
using FenviDor.Build.Common.Structs;

namespace FenviDor.Build.Common
{
    /// <summary>
    /// Static, so all lookups share the one table, and the factory has no instance state or setup
    /// call.
    /// </summary>
    internal static class ComponentFactory
    {
        /// <summary>
        /// Each entry is keyed by a type code and holds a ComponentInfo with a code, a display name
        /// and a lambda that builds a fresh instance on every call. Lookups use only the dictionary
        /// key; the ComponentTypeId stored inside the ComponentInfo is not consulted here. Entries
        /// appear out of key order, which does not matter for a Dictionary. Because a collection
        /// initializer calls Add, an entry whose key is already present throws ArgumentException
        /// during type initialization. The class would then fail with TypeInitializationException
        /// on every later access. New codes must therefore be unique keys.
        /// </summary>
        private static readonly Dictionary<uint, ComponentInfo> ComponentGeneraters = new Dictionary<uint, ComponentInfo>
                                                                                          {
                                                                                              {
                                                                                                  0x0101,
                                                                                                  new ComponentInfo(0x0101,
                                                                                                                    "折线",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpLine
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0102,
                                                                                                  new ComponentInfo(0x0102,
                                                                                                                    "矩形",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpRect
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0103,
                                                                                                  new ComponentInfo(0x0103,
                                                                                                                    "多边形",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpPolygon
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0104,
                                                                                                  new ComponentInfo(0x0104,
                                                                                                                    "椭圆",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpEllipse
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0105,
                                                                                                  new ComponentInfo(0x0105,
                                                                                                                    "弧",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpArc
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0106,
                                                                                                  new ComponentInfo(0x0106,
                                                                                                                    "扇形",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpPie
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x010a,
                                                                                                  new ComponentInfo(0x010a,
                                                                                                                    "刻度",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpScale
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x010d,
                                                                                                  new ComponentInfo(0x010d,
                                                                                                                    "静态文本",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpText
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x010e,
                                                                                                  new ComponentInfo(0x010e,
                                                                                                                    "点阵图片",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpPic
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x010f,
                                                                                                  new ComponentInfo(0x010F,
                                                                                                                    "静态图",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpGallery
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0201,
                                                                                                  new ComponentInfo(0x0201,
                                                                                                                    "按钮",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpButton
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0202,
                                                                                                  new ComponentInfo(0x0202,
                                                                                                                    "字开关",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpWordSw
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0203,
                                                                                                  new ComponentInfo(0x0203,
                                                                                                                    "移动",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpMove
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0204,
                                                                                                  new ComponentInfo(0x0204,
                                                                                                                    "轨迹",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpLocus
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0205,
                                                                                                  new ComponentInfo(0x0205,
                                                                                                                    "位开关",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpBitSw
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0206,
                                                                                                  new ComponentInfo(0x0206,
                                                                                                                    "清单",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpMenu
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0301,
                                                                                                  new ComponentInfo(0x0301,
                                                                                                                    "字符框",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpTxtEdit
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0302,
                                                                                                  new ComponentInfo(0x0302,
                                                                                                                    "数值框",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpDatEdit
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0401,
                                                                                                  new ComponentInfo(0x0401,
                                                                                                                    "棒图",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpBar
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0402,
                                                                                                  new ComponentInfo(0x0402,
                                                                                                                    "表针",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpMeter
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0403,
                                                                                                  new ComponentInfo(0x0403,
                                                                                                                    "表格",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpTable
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0404,
                                                                                                  new ComponentInfo(0x0404,
                                                                                                                    "滑动块",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpSlide
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0405,
                                                                                                  new ComponentInfo(0x0405,
                                                                                                                    "饼图",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpPieChart
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0501,
                                                                                                  new ComponentInfo(0x0501,
                                                                                                                    "弹出窗口",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpPopWin
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0601,
                                                                                                  new ComponentInfo(0x0601,
                                                                                                                    "报警事件显示",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpEvtLst
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0602,
                                                                                                  new ComponentInfo(0x0602,
                                                                                                                    "历史数据显示",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpDatLst
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0603,
                                                                                                  new ComponentInfo(0x0603,
                                                                                                                    "操作日志显示",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpLogLst
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0604,
                                                                                                  new ComponentInfo(0x0604,
                                                                                                                    "用户权限浏览",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpUserLst
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0701,
                                                                                                  new ComponentInfo(0x0701,
                                                                                                                    "趋势图",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpTrend
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0702,
                                                                                                  new ComponentInfo(0x0702,
                                                                                                                    "XY图",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpXy
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0703,
                                                                                                  new ComponentInfo(0x0703,
                                                                                                                    "数据块",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpDatBlk
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0801,
                                                                                                  new ComponentInfo(0x0801,
                                                                                                                    "定时器",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpTimer
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0605,
                                                                                                  new ComponentInfo(0x0605,
                                                                                                                    "文件浏览",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpFileLst
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0110,
                                                                                                  new ComponentInfo(0x0110,
                                                                                                                    "画布",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpCanvas
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0901,
                                                                                                  new ComponentInfo(0x0901,
                                                                                                                    "触控触发",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpTouchSrc
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0111,
                                                                                                  new ComponentInfo(0x0111,
                                                                                                                    "管道",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpPipe
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0303,
                                                                                                  new ComponentInfo(0x0303,
                                                                                                                    "时钟",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpClockEdit
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0704,
                                                                                                  new ComponentInfo(0x0704,
                                                                                                                    "圆盘曲线",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpDisc
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0112,
                                                                                                  new ComponentInfo(0x0112,
                                                                                                                    "二维码",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpQr
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0xa01,
                                                                                                  new ComponentInfo(0xa01,
                                                                                                                    "PDF/图形文档",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpPdfView
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0606,
                                                                                                  new ComponentInfo(0x0606,
                                                                                                                    "配方显示元件",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpRcpLst
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0xa02,
                                                                                                  new ComponentInfo(0xa02,
                                                                                                                    "媒体播放元件",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpMPlayer
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0xa03,
                                                                                                  new ComponentInfo(0xa03,
                                                                                                                    "VNC客户端",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpVncViewer
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0xf01,
                                                                                                  new ComponentInfo(0xf02,
                                                                                                                    "组合元件",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpGroup
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0xf02,
                                                                                                  new ComponentInfo(0xf02,
                                                                                                                    "饼图群组",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpGroupPieChart
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0xf03,
                                                                                                  new ComponentInfo(0xf03,
                                                                                                                    "配方群组",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpGroupRcpLst
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0a04,
                                                                                                  new ComponentInfo(0x0a04,
                                                                                                                    "G代码编辑器",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpGcodeEdit
                                                                                                                        ())
                                                                                                  },
                                                                                              {
                                                                                                  0x0a05,
                                                                                                  new ComponentInfo(0x0a04,
                                                                                                                    "网络摄像头",
                                                                                                                    () =>
                                                                                                                    new
                                                                                                                        TCmpIpCamera
                                                                                                                        ())
                                                                                                  },
                                                                                              };

        /// <summary>
        /// Returns a new, unpopulated object for the code. Filling it from the binary stream is
        /// left to the caller. For example, 0x0102 yields a new TCmpRect each time it is called.
        /// </summary>
        public static StructBase CreateComponent(uint componentType)
        {
            // Invokes the stored lambda, so two calls with the same code return two distinct
            // instances rather than a shared one.
            return GetComponentInfo(componentType).ComponentCreator();
        }

        /// <summary>
        /// Returns the display name string from the same table entry that CreateComponent uses, so
        /// a name and a created object always agree for a given code.
        /// </summary>
        public static string GetComponentName(uint componentType)
        {
            // An unknown code throws here as well, so callers that only want a label still need a
            // known code or must handle InvalidOperationException.
            return GetComponentInfo(componentType).ComponentName;
        }

        /// <summary>
        /// The single lookup path shared by both public methods, so the unknown-code rule lives in
        /// one place.
        /// </summary>
        private static ComponentInfo GetComponentInfo(uint componentType)
        {
            // Checks membership first so an unknown code raises InvalidOperationException with a
            // readable message instead of the dictionary's KeyNotFoundException.
            if (!ComponentGeneraters.ContainsKey(componentType))
            {
                // The code is concatenated with uint.ToString, so it appears in decimal: an
                // unknown 0x0107 shows as 263, not in hex.
                throw new InvalidOperationException("未知的元件类型：" + componentType);
            }
            // Reached only for keys known to be present, so the indexer cannot throw here.
            return ComponentGeneraters[componentType];
        }
    }
}
