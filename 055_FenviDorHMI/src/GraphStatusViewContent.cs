/*
 * Hosts the designer for a single graph status, built on a designer view content over
 * GraphStatusInfo. The constructor flags the design context as a graph designer once loaded, then
 * loads immediately. DesignerLoading registers undo/redo commands over the shared session and a
 * property handler tied to the owning GraphInfo. Copied data is tagged with the status index, so
 * IsPasteToSameDesigner can tell a paste back into the same status from one into another. After
 * loading, the root canvas size is two-way bound to the graph's width and height, and each arrange
 * pass notifies the status model.
 */
using FenviDor.GraphicsDesign.GraphicsClipboard;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows;
using System.Windows.Data;
using ICSharpCode.Core.Presentation;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.WpfDesign.Designer;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Services;
using FenviDor.HMI.Designer;
using Microsoft.Win32;
using Torvoto.Annotations;
using Reversible;

namespace FenviDor.HMI
{
    public class GraphStatusViewContent : DesignerViewContent<GraphStatusInfo>
    { 
        private readonly GraphInfo _graphInfo;
        private readonly GraphDesignerUndoRedoSession _undoRedoSession;

        /// <summary>
        /// The base file name comes from info's own GraphInfo, not from the graphInfo argument; the
        /// two nulls checked below throw ArgumentNullException.
        /// </summary>
        public GraphStatusViewContent([NotNull]GraphInfo graphInfo, GraphStatusInfo info, [NotNull]GraphDesignerUndoRedoSession undoRedoSession)
            : base(info, info.GraphInfo.FileName)
        {
            if (graphInfo == null) throw new ArgumentNullException("graphInfo");

            if (undoRedoSession == null) throw new ArgumentNullException("undoRedoSession");

            _graphInfo = graphInfo;
            _undoRedoSession = undoRedoSession;

            RegisterWhenDesignerLoaded(context => context.Services.GetDesignerOptions().IsGraphDesigner = true);

            Load(PrimaryFile, new System.IO.MemoryStream());
        }

        protected override void SetTitleName()
        {
            TitleName = Model.Name;
        }

        public override bool CanPaste()
        {
            // Without a design context (designer not loaded yet) pasting is refused; otherwise the
            // clipboard service must be a vector graphics clipboard that currently holds vector
            // graphics.
            if (DesignContext == null)
                return false;

            var clipboard = DesignContext.Services.GetGraphicsClipboard() as IVectorGraphicsClipboard;
            return clipboard != null && clipboard.HasVectorGraphics;
        }

        protected override void DesignerLoading(FenviDor.GraphicsDesign.IGraphicsDesignContext designContext)
        {
            base.DesignerLoading(designContext);
            
            // Added after the base services, so undo and redo in this designer go through the
            // session passed in by the owner, and property setting goes through the graph's
            // handler.
            designContext.Services.AddService<IUndoRedoCommands>(new FenviDor.GraphicsDesigner.Services.UndoRedoCommands(_undoRedoSession));
            designContext.Services.AddService(typeof(IHandleSetProperties), new GraphHandleSetProperties(_graphInfo));
        }

        protected override void InitContextMenu()
        {
            base.InitContextMenu();

            // The menu comes from the graph designer's add-in tree path and is shown for the
            // element where the event originated.
            DesignSurface.ContextMenuOpening += (sender, e) => MenuService.ShowContextMenu(e.OriginalSource as UIElement, DesignSurface, @"/AddIns/GraphDesigner/ContextMenu");
        }

        protected override void OnDesignerDoubleClicked() 
        {
            base.OnDesignerDoubleClicked();

            // After the base handling, the root item and the owning graph are handed to
            // GraphHandleSetProperties.EditRoot.
            GraphHandleSetProperties.EditRoot(DesignContext.RootItem, _graphInfo); 
        }

        protected override IEnumerable<AdditionalData> GetCurOrCopyAdditionalDatas()
        {
            foreach (var item in base.GetCurOrCopyAdditionalDatas())
                yield return item;

            // Appends the status index to the base data, so a copy records which status it came
            // from.
            yield return new AdditionalData(typeof(GraphAddition), new GraphAddition { StatusId = Model.Index });
        }

        protected override GraphicsClipboardParameters GetGraphicsClipboardParameters()
        {
            // The parameters carry this status's width and height and mark the source as the graph
            // designer.
            return new GraphicsClipboardParameters(Model.Position.Width, Model.Position.Height, FenviDor.GraphicsDesign.DesignerType.GraphDesigner);
        }

        protected override bool IsPasteToSameDesigner(FenviDor.GraphicsDesign.GraphicsClipboard.IGraphicsClipboard clipboard)
        {
            var graphAddition = clipboard.GetAdditionlData<GraphAddition>();
            // Data without a GraphAddition counts as coming from another designer; otherwise the
            // index must match and the base check must pass too, e.g. a copy from status 2 pasted
            // into status 3 is not the same designer.
            if (graphAddition == null)
                return false;

            return graphAddition.StatusId == Model.Index && base.IsPasteToSameDesigner(clipboard);
        }

        protected override void DesignerLoaded(FenviDor.GraphicsDesign.IGraphicsDesignContext designContext)
        {
            base.DesignerLoaded(designContext);

            // The cast throws if the root view is not a GraphStatusCanvas.
            var rootView = (GraphStatusCanvas)DesignContext.RootItem.View;
            rootView.Arranged += RootViewArranged;

            // Two-way bindings by the dependency properties' names keep the canvas size and the
            // graph's Width/Height in step in both directions.
            rootView.SetBinding(FrameworkElement.WidthProperty, new Binding(GraphInfo.WidthProperty.Name) { Source = _graphInfo, Mode = BindingMode.TwoWay });
            rootView.SetBinding(FrameworkElement.HeightProperty, new Binding(GraphInfo.HeightProperty.Name) { Source = _graphInfo, Mode = BindingMode.TwoWay });
        }

        private void RootViewArranged(object sender, EventArgs e)
        {
            // Forwards every arrange of the root canvas to the status model.
            Model.OnLayoutUpdated();
        }

        protected override void CustomSettings(ICSharpCode.WpfDesign.Designer.Xaml.XamlLoadSettings settings)
        {
            base.CustomSettings(settings);

            // Adds this class's assembly to the designer assemblies used by the XAML load
            // settings.
            settings.DesignerAssemblies.Add(typeof(GraphStatusViewContent).Assembly);
        }
    }
}
