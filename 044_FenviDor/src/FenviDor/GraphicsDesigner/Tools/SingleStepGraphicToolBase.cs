/*
 * Specializes single-step creation for GraphicsBase graphics that have a settings dialog. The
 * graphic is put in Drawing mode when built, the settings dialog is shown when the drag ends, and
 * the item is kept only if the dialog returns true. Whether the item is committed or cancelled,
 * its view is set back to Normal mode.
 */
using System.Windows;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.Hmi.Locating;

namespace FenviDor.GraphicsDesigner.Tools
{
    /// <summary>
    /// 用于一步式创建图元的基类。这些图元具有设置窗口。
    /// 例如基本图形、色块、文本等。
    /// 如果一个图元创建时不需要设置窗口，那么应该直接从 SingleStepCreateComponentTool 继承。
    /// </summary>
    /// <typeparam name = "T"> The type of the graphic created. </typeparam>
    public abstract class SingleStepGraphicToolBase<T>
        : SingleStepCreateComponentTool<T>
        where T : GraphicsBase
    {

        protected override void OnGraphicCreated(T graphic)
        {
            base.OnGraphicCreated(graphic);
            graphic.DrawingMode = DrawingMode.Drawing;
        }

        protected override bool OnCommiting(DesignItem createdItem)
        {
            IGraphic g = createdItem.Services.GetGraphicsProvider().GetGraphic(createdItem);

            createdItem.Services.GetSerializationService().Stop();

            bool? result = SettingOperation.ShowSetting(g, createdItem, null);

            // A null or false dialog result both count as a cancel.
            return (result == true);
        }

        protected override void OnCommited(DesignItem createdItem)
        {
            base.OnCommited(createdItem);
            (createdItem.View as GraphicsBase).DrawingMode = DrawingMode.Normal;
        }

        protected override void OnCanceled(DesignItem createdItem)
        {
            base.OnCanceled(createdItem);
            (createdItem.View as GraphicsBase).DrawingMode = DrawingMode.Normal;
        }

        /// <summary>
        /// Passes false, so shape properties are applied once at drag completion rather than on
        /// each move.
        /// </summary>
        protected SingleStepGraphicToolBase()
            : base(false)
        { }
    }
}
