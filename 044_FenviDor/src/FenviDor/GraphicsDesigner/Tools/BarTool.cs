/*
 * Supplies the single shared tool that creates bar components. Callers set BarShape on the
 * instance before creation, and CreateModel copies that shape into each new model and sets the
 * scale direction from it.
 */
using FenviDor.Components.Parts.BarPart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Runtime.CompilerServices;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class BarTool : SettingFirstCreateComponentTool < Bar > {
        
        private static BarTool instance;
        /// <summary>
        /// Because the tool is shared, this value stays in place between creations until it is set
        /// again.
        /// </summary>
        private BarShape barShape;
        public static BarTool Instance {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                if (instance == null) {
                    instance = new BarTool();
                }
                return instance;
            }
        }

        public BarShape BarShape {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return barShape;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                barShape = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override IGraphic CreateModel() {
            BarInfo bar = BarInfo.CreateAsChild(GenerateComponentId(typeof (BarInfo)));
            bar.Generic.BarShape = BarShape;
            // Reverses the scale only for horizontal bars: Horizontal gives IsReverse true, and
            // any other shape gives false.
            bar.BarScaleAndMarkInfo.ScalePropertyInfo.IsReverse = bar.Generic.BarShape == BarShape.Horizontal;
            return bar;
        }
    }
}
