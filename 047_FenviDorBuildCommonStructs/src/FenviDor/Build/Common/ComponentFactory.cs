/*
 * Maps numeric component type codes to a display name and a delegate that creates the matching
 * StructBase reader. CreateComponent and GetComponentName both go through GetComponentInfo. That
 * method throws InvalidOperationException for a code that is not in the table, so an unknown code
 * never yields a default object or name. The table is a static readonly dictionary built once when
 * the type is first used. Each entry pairs a code with a ComponentInfo that holds the same code, a
 * name and a creator.
 */
using System;
using System.Collections.Generic;
using FenviDor.Build.Common.Structs;

namespace FenviDor.Build.Common
{
    /// <summary>
    /// 元素工厂
    /// </summary>
    static class ComponentFactory
    {
        /// <summary>
        /// 创建元件
        /// </summary>
        public static StructBase CreateComponent(uint componentType)
        {
            // Invokes the stored delegate on every call, and each delegate constructs a new
            // object, so callers never share an instance.
            return GetComponentInfo(componentType).ComponentCreator();
        }

        public static string GetComponentName(uint componentType)
        {
            return GetComponentInfo(componentType).ComponentName;
        }

        /// <summary>
        /// The explicit check replaces the dictionary's own KeyNotFoundException with a message
        /// that includes the unknown code.
        /// </summary>
        private static ComponentInfo GetComponentInfo(uint componentType)
        {
            if (!ComponentGeneraters.ContainsKey(componentType))
            {
                throw new InvalidOperationException("未知的元件类型：" + componentType);
            }
            return ComponentGeneraters[componentType];
        }

        /// <summary>
        /// Codes need not be in order. A repeated key makes the collection initializer throw
        /// ArgumentException during type initialization, after which every call fails with
        /// TypeInitializationException. To add a component, add one entry whose key equals the id
        /// passed to its ComponentInfo.
        /// </summary>
        private static readonly Dictionary<uint, ComponentInfo> ComponentGeneraters = new Dictionary
            <uint, ComponentInfo>
        {
            {0x0101, new ComponentInfo(0x0101, "折线", () => new TCmpLine())},
            {0x0102, new ComponentInfo(0x0102, "矩形", () => new TCmpRect())},
            {0x0103, new ComponentInfo(0x0103, "多边形", () => new TCmpPolygon())},
            {0x0104, new ComponentInfo(0x0104, "椭圆", () => new TCmpEllipse())},
            {0x0105, new ComponentInfo(0x0105, "弧", () => new TCmpArc())},
            {0x0106, new ComponentInfo(0x0106, "扇形", () => new TCmpPie())},
            {0x010A, new ComponentInfo(0x010A, "刻度", () => new TCmpScale())},
            {0x010D, new ComponentInfo(0x010D, "静态文本", () => new TCmpText())},
            {0x010E, new ComponentInfo(0x010E, "点阵图片", () => new TCmpPic())},
            {0x010F, new ComponentInfo(0x010F, "静态图", () => new TCmpGallery())},
            {0x0201, new ComponentInfo(0x0201, "按钮", () => new TCmpButton())},
            {0x0202, new ComponentInfo(0x0202, "字开关", () => new TCmpWordSw())},
            {0x0203, new ComponentInfo(0x0203, "移动", () => new TCmpMove())},
            {0x0204, new ComponentInfo(0x0204, "轨迹", () => new TCmpLocus())},
            {0x0205, new ComponentInfo(0x0205, "位开关", () => new TCmpBitSw())},
            {0x0206, new ComponentInfo(0x0206, "清单", () => new TCmpMenu())},
            {0x0301, new ComponentInfo(0x0301, "字符框", () => new TCmpTxtEdit())},
            {0x0302, new ComponentInfo(0x0302, "数值框", () => new TCmpDatEdit())},
            {0x0401, new ComponentInfo(0x0401, "棒图", () => new TCmpBar())},
            {0x0402, new ComponentInfo(0x0402, "表针", () => new TCmpMeter())},
            {0x0403, new ComponentInfo(0x0403, "表格", () => new TCmpTable())},
            {0x0404, new ComponentInfo(0x0404, "滑动块", () => new TCmpSlide())},
            {0x0501, new ComponentInfo(0x0501, "弹出窗口", () => new TCmpPopWin())},
            {0x0601, new ComponentInfo(0x0601, "报警事件显示", () => new TCmpEvtLst())},
            {0x0602, new ComponentInfo(0x0602, "历史数据显示", () => new TCmpDatLst())},
            {0x0603, new ComponentInfo(0x0603, "操作日志显示", () => new TCmpLogLst())},
            {0x0604, new ComponentInfo(0x0604, "用户权限浏览", () => new TCmpUserLst())},
            {0x0701, new ComponentInfo(0x0701, "趋势图", () => new TCmpTrend())},
            {0x0702, new ComponentInfo(0x0702, "XY图", () => new TCmpXy())},
            {0x0703, new ComponentInfo(0x0703, "数据块", () => new TCmpDatBlk())},
            {0x0801, new ComponentInfo(0x0801, "定时器", () => new TCmpTimer())},
            {0x0605, new ComponentInfo(0x0605, "文件浏览", () => new TCmpFileLst())},
            {0x0110, new ComponentInfo(0x0110, "画布", () => new TCmpCanvas())},
            {0x0901, new ComponentInfo(0x0901, "触控触发", () => new TCmpTouchSrc())},
            {0x0111, new ComponentInfo(0x0111, "管道", () => new TCmpPipe())},
            {0x0303, new ComponentInfo(0x0303, "时钟", () => new TCmpClockEdit())},
            {0x0704, new ComponentInfo(0x0704, "圆盘曲线", () => new TCmpDisc())},
            {0x0112, new ComponentInfo(0x0112, "二维码", () => new TCmpQr())},
            {0x0A01, new ComponentInfo(0x0A01, "PDF/图形文档", () => new TCmpPdfView())},
            {0x0606, new ComponentInfo(0x0606, "配方显示元件", () => new TCmpRcpLst())},
            {0x0A02, new ComponentInfo(0x0A02, "媒体播放元件", () => new TCmpMPlayer())}
        };
    }

    /// <summary>
    /// Read-only from outside, because the setters are private and only the constructor assigns
    /// them. A null creator throws ArgumentNullException, while a null name is accepted.
    /// </summary>
    internal class ComponentInfo
    {
        public uint ComponentTypeId { get; private set; }
        public string ComponentName { get; private set; }
        public Func<StructBase> ComponentCreator { get; private set; }

        public ComponentInfo(uint componentTypeId, string componentName, Func<StructBase> componentCreator)
        {
            ComponentName = componentName;
            if (componentCreator == null)
            {
                throw new ArgumentNullException("componentCreator");
            }
            ComponentCreator = componentCreator;
            ComponentTypeId = componentTypeId;
        }
    }
}
