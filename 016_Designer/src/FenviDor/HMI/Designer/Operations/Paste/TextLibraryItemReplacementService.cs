/*
 * Settles a text library conflict during paste by asking the user. It builds a view model from the
 * conflict parameter, shows it as a modal dialog through the injected window manager, and returns
 * the choice the view model recorded.
 */
using System;
using Caliburn.Micro;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Operations.Paste.PastePreProcess;
using FenviDor.View;

namespace FenviDor.HMI.Designer.Operations.Paste
{
    /// <summary>
    /// 貼り付け時にテキストライブラリが衝突した場合のサービスを定義します。
    /// </summary>
    internal class TextLibraryItemReplacementService : ITextLibraryItemReplacementService
    {
        private readonly IWindowManager _windowManager;

        public TextLibraryItemReplacementService(
            [NotNull] IWindowManager windowManager
            )
        {
            if (windowManager == null) throw new ArgumentNullException("windowManager");
            _windowManager = windowManager;
        }

        public TextLibraryItemReplacementResult AskReplacement(AskReplacementParameter askReplacementParameter)
        {
            var vm = new TextLibraryItemReplacementViewModel(askReplacementParameter);
            // ShowDialog blocks until the window closes. If the window is closed without a button,
            // Result keeps the Replace value set in the view model's constructor.
            _windowManager.ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings);
            return vm.Result;
        }
    }
}
