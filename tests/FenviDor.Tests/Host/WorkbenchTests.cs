using FenviDor.UndoRedo;
using ICSharpCode.SharpDevelop.Gui;
using Reversible;
using Xunit;

namespace FenviDor.Tests.Host
{
    [Collection("IDE host")]
    public class WorkbenchTests
    {
        class DocumentView : AbstractViewContent, IUndoRedo
        {
            public UndoRedoSession UndoRedoSession { get; } = new UndoRedoSession();

            public override object Control => null;
        }

        class PlainView : AbstractViewContent
        {
            public override object Control => null;
        }

        [Fact]
        public void UndoHistoryFollowsTheActiveViewOfTheWorkbench()
        {
            var workbench = (DefaultWorkbench)WorkbenchSingleton.Workbench;
            UndoRedoService.Initialize();
            var document = new DocumentView();
            var plain = new PlainView();

            workbench.ShowView(document);
            Assert.Same(document.UndoRedoSession, UndoRedoService.CurrentSession);

            workbench.ShowView(plain);
            Assert.Null(UndoRedoService.CurrentSession);

            workbench.CloseView(plain);
            Assert.Same(document, workbench.ActiveViewContent);
            Assert.Same(document.UndoRedoSession, UndoRedoService.CurrentSession);
            workbench.CloseView(document);
        }
    }
}
