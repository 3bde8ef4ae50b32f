/*
 * Exposes an IGraphicsDashStyle record through ILine, and each property read or write goes
 * straight to the wrapped record. The static constructor links each record field to the adapter
 * property that reads it, so an edit made on the record raises a change notice for that adapter
 * property. LineStyle follows LineDashStyle and CanLineChanged follows LineCanChanged, whose names
 * differ. The line colour is a string on the record and is converted on each access. The record is
 * set once in the constructor and may not be null.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Media;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Graphic;

namespace FenviDor.Components.GraphicAdapters
{
    /// <summary>
    /// 实现线条接口
    /// </summary>
    public class LineAdapter : ReactiveObject, ILine
    {
        static LineAdapter()
        {
            // Runs once for the type, before any instance exists, so every LineAdapter shares
            // these five links.
            var dependsOn = Register<LineAdapter>();
            dependsOn.Call(t => t.OnPropertyChanged(()=>t.IsLineUsed))
            .OnChanged(t => t.GraphicsDashStyle.IsLineUsed);

            dependsOn.Call(t => t.OnPropertyChanged(()=>t.CanLineChanged))
            .OnChanged(t => t.GraphicsDashStyle.LineCanChanged);

            dependsOn.Call(t => t.OnPropertyChanged(()=>t.LineColor))
            .OnChanged(t => t.GraphicsDashStyle.LineColor);

            dependsOn.Call(t => t.OnPropertyChanged(()=>t.LineStyle))
            .OnChanged(t => t.GraphicsDashStyle.LineDashStyle);

            dependsOn.Call(t => t.OnPropertyChanged(()=>t.LineWidth))
            .OnChanged(t => t.GraphicsDashStyle.LineWidth);
        }

        private IGraphicsDashStyle _graphicsDashStyle;

        #region ILine 接口实现

        /// <summary>
        ///  边框是否使用
        /// </summary>
        public bool IsLineUsed
        {
            get { return GraphicsDashStyle.IsLineUsed; }
            set { GraphicsDashStyle.IsLineUsed = value; }
        }

        /// <summary>
        /// 线条颜色
        /// </summary>
        public Color LineColor
        {
            // GetColor parses the stored string on every read, and the setter writes
            // Color.ToString(), so opaque black is stored as "#FF000000".
            get { return GraphicsDashStyle.LineColor.GetColor(); }
            set { GraphicsDashStyle.LineColor = value.ToString(); }
        }

        /// <summary>
        /// 线条宽度
        /// </summary>
        public double LineWidth
        {
            get { return GraphicsDashStyle.LineWidth; }
            set { GraphicsDashStyle.LineWidth = value; }
        }

        /// <summary>
        /// 样式
        /// </summary>
        public DashStyleType LineStyle
        {
            get { return GraphicsDashStyle.LineDashStyle; }
            set { GraphicsDashStyle.LineDashStyle = value; }
        }

        /// <summary>
        /// 是否允许线属性替换
        /// </summary>
        public bool CanLineChanged
        {
            get { return GraphicsDashStyle.LineCanChanged; }
            set { GraphicsDashStyle.LineCanChanged = value; }
        }
        #endregion

        /// <summary>
        /// 线条属性
        /// </summary>
        [NotNull]
        public IGraphicsDashStyle GraphicsDashStyle
        {
            get
            {
                return _graphicsDashStyle;
            }
            private set
            {
                // A reference equal to the current one returns early without raising a notice.
                if (value == _graphicsDashStyle)
                {
                    return;
                }
                _graphicsDashStyle = value;
                OnPropertyChanged(() => GraphicsDashStyle);
            }
        }

        /// <summary>
        /// This parameter carries no NotNull attribute, but a null value is still rejected with
        /// ArgumentNullException before anything is stored.
        /// </summary>
        public LineAdapter(IGraphicsDashStyle borderStyle)
        {
            if (borderStyle == null)
            {
                throw new ArgumentNullException("borderStyle");
            }
            GraphicsDashStyle = borderStyle;
        }
    }
}
