using System.Collections.Generic;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Services;
using ICSharpCode.WpfDesign.Designer.Xaml;
using Xunit;

namespace FenviDor.Tests.Designer
{
    /// <summary>
    /// The screen editor's undo history (044's DesignerUndoRedoSession, which GraphicsViewContent.cs starts on its design
    /// context's UndoService): each change group the design surface commits is one step of it; undoing and redoing the
    /// step undoes and redoes the designer's change with the graphics bindings off meanwhile, and an aborted group
    /// leaves no step.
    /// </summary>
    public class DesignerUndoTests
    {
        public class Box
        {
            double width;
            public Binder Binder;
            public readonly List<bool> BindingWhenSet = new List<bool>();

            public double Width
            {
                get { return width; }
                set { width = value; if (Binder != null) BindingWhenSet.Add(Binder.EnableBinding); }
            }
        }

        public sealed class Binder : IGraphicBinder
        {
            public bool EnableBinding { get; set; } = true;
            public void BindGraphic(IGraphic graphic, DesignItem designItem) { }
            public void UnbindGraphic(IGraphic graphic, DesignItem designItem) { }
        }

        static DesignerUndoRedoSession Start(Box box, out DesignItem item)
        {
            // No designer extensions: the stand-in's own name WPF types in their attributes, which Mono lacks.
            var settings = new XamlLoadSettings();
            settings.DesignerAssemblies.Clear();
            var context = new XamlDesignContext(box, settings);
            var session = new DesignerUndoRedoSession();
            box.Binder = new Binder();
            session.Init(context.Services.GetService<UndoService>(), box.Binder);
            item = context.RootItem;
            return session;
        }

        [Fact]
        public void ACommittedDesignerChangeIsUndoneAndRedoneWithBindingsOff()
        {
            var box = new Box { Width = 40 };
            DesignItem item;
            var session = Start(box, out item);

            var group = item.OpenGroup("Width");
            item.Properties["Width"].SetValue(80.0);
            group.Commit();

            Assert.True(session.CanUndo());
            session.Undo();
            Assert.Equal(40, box.Width);
            Assert.True(session.CanRedo());
            session.Redo();
            Assert.Equal(80, box.Width);
            Assert.Equal(new[] { true, false, false }, box.BindingWhenSet);
            Assert.True(box.Binder.EnableBinding);
        }

        [Fact]
        public void AnAbortedDesignerChangeLeavesNoStep()
        {
            var box = new Box { Width = 40 };
            DesignItem item;
            var session = Start(box, out item);
            var group = item.OpenGroup("Width");
            item.Properties["Width"].SetValue(80.0);
            group.Commit();

            var aborted = item.OpenGroup("Width");
            item.Properties["Width"].SetValue(120.0);
            aborted.Abort();

            Assert.Equal(80, box.Width);
            Assert.True(box.Binder.EnableBinding);
            session.Undo();
            Assert.Equal(40, box.Width);
            Assert.False(session.CanUndo());
        }

        [Fact]
        public void AScreensChangeIsAStepOfItsOwnWhileAnotherWindowsEditIsOpen()
        {
            var box = new Box { Width = 40 };
            DesignItem item;
            var session = Start(box, out item);
            int changes = 0;
            session.HistoryChanged += (sender, e) => changes++;
            // A modeless editor (the macro editor, the watch table) keeps its edit open meanwhile.
            var other = Reversible.UndoRedoSession.Create().Begin(new FenviDor.UndoRedo.FsTransaction(null, "Macro"));
            try
            {
                var group = item.OpenGroup("Width");
                item.Properties["Width"].SetValue(80.0);
                group.Commit();

                Assert.True(session.CanUndo());
                Assert.Equal(1, changes);
            }
            finally
            {
                other.Dispose();
            }
        }
    }
}
