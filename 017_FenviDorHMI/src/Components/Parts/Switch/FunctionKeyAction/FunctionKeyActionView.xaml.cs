/*
 * Forwards a locating request to the child editor that matches the next identity frame on the
 * locating context. The keyboard frame goes to the keyboard child and the macro-id frame goes to
 * the macro selector. Each dispatch is marshalled onto the message loop and deferred until this
 * view has loaded. Any other frame throws.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.LocationTableForScreen;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Components.Parts.Switch.FunctionKeyAction
{
  public partial class FunctionKeyActionView : ILocator
  {
    public FunctionKeyActionView()
    {
      InitializeComponent();
    }

    public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
    {
      var viewModel = DataContext as FunctionKeyActionViewModel;

      var peek = locatingContext.Peek<IdentityLocationFrame>();

      if (peek == SwitchSettingsLocationTable.Keyboard)
        return MessageLoop.InvokeAsync(() =>
        {
          // When the DataContext is not a FunctionKeyActionViewModel, the returned task still
          // completes but nothing is located.
          if (viewModel != null)
            Caliburn.Micro.View.ExecuteOnLoad(this, (sender, e) =>
              viewModel.KeyboardFuncActionView.Locate(locatingContext, token, errorCallback));
        });

      if (peek == MacroSelectorLocationTable.MacroId)
        return MessageLoop.InvokeAsync(() =>
        {
          if (viewModel != null)
            Caliburn.Micro.View.ExecuteOnLoad(this, (sender, e) => viewModel.MacroSelectorView.Locate(locatingContext, token, errorCallback));
        });

      // Only the two frames above are handled here, so a frame for the system or print editors
      // also ends up here.
      throw new NotRecognizedLocationFrameException(peek);
    }
  }
}
