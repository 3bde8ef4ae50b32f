/*
 * Specializes single-step creation for GraphicsBase graphics, which stay in temporary drawing mode
 * during the drag. On release a settings dialog decides whether to commit, and the graphic returns
 * to normal drawing mode whether it is committed or canceled.
 */
using System.Windows;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Tools
{
    public abstract class SingleStepGraphicToolBase<T> : SingleStepCreateComponentTool<T>
        where T : GraphicsBase
    {
        /// <summary>
        /// Passing false means the shape layout is synced once when the drag completes rather than
        /// on every move.
        /// </summary>
        protected SingleStepGraphicToolBase() : base(false)
        {
        }

        protected override void OnGraphicCreated(T graphic)
        {
            base.OnGraphicCreated(graphic);
            graphic.DrawingMode = DrawingMode.TemporaryDrawing;
        }

        protected override bool OnCommiting(DesignItem createdItem)
        {
            // Looks up the graphic for the item and clears the serialization cache before the
            // settings dialog is shown.
            var graphic = createdItem.Services.GetGraphicsProvider().GetGraphic(createdItem);
            ServiceContainerExtension.GetSerializationService(createdItem.Services).CleanCache();
            var showSetting = SettingOperation.ShowSetting(graphic, createdItem);
            // A null dialog result is treated like false, so the creation is canceled.
            return showSetting != null && showSetting.Value;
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
    }
}
