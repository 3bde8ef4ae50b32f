/*
 * Exposes a GraphicsFill record through the IFill interface, and each property read or write goes
 * straight to the wrapped record. The static constructor links each record field to the adapter
 * property that reads it, so an edit made on the record itself raises a change notice for the
 * matching adapter property and bindings stay current. Colours are kept on the record as strings
 * and converted on each access. The texture is kept as a URI and mapped to and from an index
 * through TextureCollection. The record is set once in the constructor and may not be null.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Media;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Graphic;
using FenviDor.Hmi.Models.Components.Graphicses;

namespace FenviDor.Components.GraphicAdapters
{
    /// <summary>
    /// 实现填充接口
    /// </summary>
    public class FillAdapter : ReactiveObject, IFill
    {
        static FillAdapter()
        {
            // Runs once for the type, before any instance exists, so every FillAdapter shares
            // these links; each path starts at GraphicsFill, whose setter raises its own notice.
            var dependsOn = Register<FillAdapter>();
            dependsOn.Call(t => t.OnPropertyChanged(()=>t.IsFillUsed))
            .OnChanged(t => t.GraphicsFill.UseFill);

            dependsOn.Call(t => t.OnPropertyChanged(()=>t.CanFillChanged))
            .OnChanged(t => t.GraphicsFill.FillCanChanged);

            dependsOn.Call(t => t.OnPropertyChanged(()=>t.ForegroundFillColor))
            .OnChanged(t => t.GraphicsFill.ForegroundFillColor);

            dependsOn.Call(t => t.OnPropertyChanged(()=>t.BackgroundFillColor))
            .OnChanged(t => t.GraphicsFill.BackgroundFillColor);

            dependsOn.Call(t => t.OnPropertyChanged(()=>t.FillType))
            .OnChanged(t => t.GraphicsFill.FillType);

            dependsOn.Call(t => t.OnPropertyChanged(()=>t.GradientOrientation))
            .OnChanged(t => t.GraphicsFill.GradientOrientation);

            dependsOn.Call(t => t.OnPropertyChanged(()=>t.GradientType))
            .OnChanged(t => t.GraphicsFill.GradientType);

            // TextureIndex is linked to TextureUri because the index is derived from the URI on
            // each read and never stored.
            dependsOn.Call(t => t.OnPropertyChanged(()=>t.TextureIndex))
            .OnChanged(t => t.GraphicsFill.TextureUri);
        }

        private GraphicsFill _graphicsFill;
        /// <summary>
        /// 填充数据
        /// </summary>
        [NotNull]
        public GraphicsFill GraphicsFill
        {
            get
            {
                return _graphicsFill;
            }
            private set
            {
                // A reference equal to the current record returns early, so assigning the same
                // record again raises no notice.
                if (value == _graphicsFill)
                {
                    return;
                }
                _graphicsFill = value;
                OnPropertyChanged(() => GraphicsFill);
            }
        }

        #region IFill 接口实现

        /// <summary>
        /// 填充是否使用
        /// </summary>
        public bool IsFillUsed
        {
            get { return GraphicsFill.UseFill; }
            set { GraphicsFill.UseFill = value; }
        }

        /// <summary>
        /// 填充是否允许替换
        /// </summary>
        public bool CanFillChanged
        {
            get { return GraphicsFill.FillCanChanged; }
            set { GraphicsFill.FillCanChanged = value; }
        }

        /// <summary>
        /// 前景填充颜色：功能同BackgroundFillColor相同。Fill属性作用分别作用于不同的1图元控件,以及它们子类。最好是用Background,Foreground分开容易理解
        /// </summary>
        public Color ForegroundFillColor
        {
            // GetColor parses the stored string on every read, and the setter stores
            // Color.ToString(), so opaque red is written as "#FFFF0000".
            get { return GraphicsFill.ForegroundFillColor.GetColor(); }
            set { GraphicsFill.ForegroundFillColor = value.ToString(); }
        }

        /// <summary>
        /// 背景填充颜色：功能同ForegroundFillColor相同。Fill属性作用分别作用于不同的1图元控件,以及它们子类。最好是用Background,Foreground分开容易理解
        /// </summary>
        public Color BackgroundFillColor
        {
            get { return GraphicsFill.BackgroundFillColor.GetColor(); }
            set { GraphicsFill.BackgroundFillColor = value.ToString(); }
        }

        /// <summary>
        /// 填充类型
        /// </summary>
        public BackgroundFillType FillType
        {
            get { return GraphicsFill.FillType; }
            set { GraphicsFill.FillType = value; }
        }

        /// <summary>
        /// 渐变方向类型
        /// </summary>
        public GradientOrientationType GradientOrientation
        {
            get { return GraphicsFill.GradientOrientation; }
            set { GraphicsFill.GradientOrientation = value; }
        }

        /// <summary>
        /// 渐变类型
        /// </summary>
        public GradientType GradientType
        {
            get { return GraphicsFill.GradientType; }
            set { GraphicsFill.GradientType = value; }
        }

        /// <summary>
        /// 纹理序号
        /// </summary>
        public int TextureIndex
        {
            // Each read looks the current URI up in TextureCollection, and each write replaces the
            // URI with the texture found at that index.
            get { return TextureCollection.GetTextureIndex(GraphicsFill.TextureUri); }
            set { GraphicsFill.TextureUri = TextureCollection.GetTextureByIndex(value); }
        }

        #endregion

        /// <summary>
        /// A null fill throws ArgumentNullException; otherwise this record stays for the adapter's
        /// whole life, since the GraphicsFill setter is private.
        /// </summary>
        public FillAdapter([NotNull] GraphicsFill fill)
        {
            if (fill == null)
            {
                throw new ArgumentNullException("fill");
            }
            GraphicsFill = fill;
        }
    }
}
