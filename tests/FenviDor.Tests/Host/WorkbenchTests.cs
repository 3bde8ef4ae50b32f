using System.Linq;
using FenviDor.Basic;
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

        [Fact]
        public void TheUndoHistoryKeepsTheStepsTheOptionsAllow()
        {
            var workbench = (DefaultWorkbench)WorkbenchSingleton.Workbench;
            UndoRedoService.Initialize();
            var document = new DocumentView();
            var value = 0;
            var config = UndoRedoConfigManager.Instance.Config;
            UndoRedoConfigManager.Instance.Config = new UndoRedoConfig { MaxStep = 2 };
            try
            {
                workbench.ShowView(document);
                for (var step = 1; step <= 3; step++)
                {
                    var transaction = document.UndoRedoSession.Begin("step " + step);
                    Transaction.AddPropertyChange(v => value = v, value, step);
                    value = step;
                    transaction.Commit();
                }

                Assert.Equal(new[] { "step 3", "step 2" }, UndoRedoService.UndoCollection.Select(u => u.Text));
                document.UndoRedoSession.Undo(3);
                Assert.Equal(1, value);
            }
            finally
            {
                UndoRedoConfigManager.Instance.Config = config;
                workbench.CloseView(document);
            }
        }
    }
}
