using System.ComponentModel;
using System.Windows;
using Caliburn.Micro;
using FenviDor.HMI.Controls;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Models.HMI;
using ICSharpCode.Core;
using FenviDor.View;
using Csla;

namespace FenviDor.Components.Parts.NumericCharPart {
  /// <summary>
  /// NumericCharCharSetViewModel class.
  /// </summary>
  public class NumericCharCharSetViewModel : ScreenBase<NumericCharCharSetInfo> {
    /// <summary>
    /// Initializes a new instance of the <see cref="NumericCharCharSetViewModel"/> class.
    /// </summary>
    /// <param name="info">The info.</param>
    public NumericCharCharSetViewModel(NumericCharInfo info)
      : base(info.CharSetProperty) {
      // The display name comes from the resource table so that the page title follows the user
      // interface language.
      DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharPart.NumericCharCharSet.Name}");
      // This subscription is removed in OnViewClosed. Without that, the model would keep this view
      // model alive after the page closes.
      Model.PropertyChanged += ModelOnPropertyChanged;
    }

    /// <summary>
    /// Called when on view closed
    /// </summary>
    protected override void OnViewClosed() {
      base.OnViewClosed();
      // This unsubscribes the handler added in the constructor. It runs after the base close
      // logic.
      Model.PropertyChanged -= ModelOnPropertyChanged;
    }

    private void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs) {
      // IsVisible only mirrors Model.IsEnabled, so it must be re-raised whenever that model
      // property changes.
      if (propertyChangedEventArgs.PropertyName == NumericCharCharSetInfo.IsEnabledProperty.Name)
        NotifyOfPropertyChange(() => IsVisible);
    }

    /// <summary>
    /// Sets the word span.
    /// </summary>
    public void SetWordSpan() {
      var numeric = Model.Parent as NumericCharInfo;
      if (numeric != null) {
        // Font edits go through the CSLA edit level. Cancelling the dialog rolls every change
        // back, and accepting it commits them as one edit.
        numeric.FontProperty.BeginEdit();
        var manage = IoC.Get<IWindowManager>();
        var viewmodel = new FontBoxAdvancedViewModel(numeric.FontProperty.NumericCharFont);
        // A null or false result, for example when the dialog is closed with the window button, is
        // treated as a cancel.
        bool? result = manage.ShowDialog(viewmodel);
        if (result == true)
          numeric.FontProperty.ApplyEdit();
        else
          numeric.FontProperty.CancelEdit();
      }
    }

    /// <summary>
    /// Creates the view.
    /// </summary>
    /// <returns>The view object.</returns>
    protected override object CreateView() {
      return new NumericCharCharSetView();
    }

    /// <summary>
    /// Gets a value indicating whether this instance is visible.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is visible; otherwise, <c>false</c>.
    /// </value>
    public bool IsVisible {
      get { return Model.IsEnabled; }
    }

    #region IHelpSource Members

    /// <summary>
    /// Gets the help context key.
    /// </summary>
    /// <value>The help context key.</value>
    public string HelpContextKey {
      get { return "NumericCharCharSettings"; }
    }

    #endregion
  }
}
