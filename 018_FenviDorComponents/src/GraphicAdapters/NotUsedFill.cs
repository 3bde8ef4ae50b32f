/*
 * Supplies one shared IFill for shapes that have no fill record. Every getter returns a fixed
 * value and every setter discards its input, so edits made through the interface never change
 * anything. The static constructor creates the single instance and exposes it through Instance,
 * and the private constructor keeps other code from making more. The class itself raises no change
 * notices.
 */
using System.Windows.Media;
using Torvoto.Model;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Graphic;

namespace FenviDor.Components.GraphicAdapters
{
    class NotUsedFill : PropertyChangedBase, IFill
    {
        /// <summary>
        /// Reporting false lets callers treat fill as off for this shape, and the empty setter
        /// ignores any attempt to turn it on.
        /// </summary>
        public bool IsFillUsed {
            get
            {
                return false;
            }
            set
            {
                
            }
        }
        public bool CanFillChanged {
            get
            {
                return false;
            }
            set
            {
                
            }
        }

        /// <summary>
        /// 前景填充颜色：功能同BackgroundFillColor相同。Fill属性作用分别作用于不同的1图元控件,以及它们子类。最好是用Background,Foreground分开容易理解
        /// </summary>
        public Color ForegroundFillColor
        {
            // default(Color) has every channel at zero, alpha included, which gives fully
            // transparent black.
            get { return default(Color); }
            set { }
        }

        /// <summary>
        /// 背景填充颜色：功能同ForegroundFillColor相同。Fill属性作用分别作用于不同的1图元控件,以及它们子类。最好是用Background,Foreground分开容易理解
        /// </summary>
        public Color BackgroundFillColor
        {
            get { return default(Color); }
            set { }
        }

        /// <summary>
        /// 填充类型
        /// </summary>
        public BackgroundFillType FillType
        {
            // The fixed values here, None, Vertical, Solid and index 0, are what
            // bindings show for a shape with no fill.
            get { return BackgroundFillType.None; }
            set { }
        }

        /// <summary>
        /// 渐变方向类型
        /// </summary>
        public GradientOrientationType GradientOrientation
        {
            get { return GradientOrientationType.Vertical; }
            set { }
        }

        /// <summary>
        /// 渐变类型
        /// </summary>
        public GradientType GradientType
        {
            get { return GradientType.Solid; }
            set { }
        }

        /// <summary>
        /// 纹理序号
        /// </summary>
        public int TextureIndex
        {
            // Zero is returned whatever value was last set.
            get { return 0; }
            set { }
        }

        /// <summary>
        /// The private setter is assigned only once, in the static constructor.
        /// </summary>
        public static IFill Instance { get; private set; }

        static NotUsedFill()
        {
            Instance = new NotUsedFill();
        }

        private NotUsedFill()
        {
            
        }
    }
}
