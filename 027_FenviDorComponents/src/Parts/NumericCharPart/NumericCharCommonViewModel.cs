/*
 * Edits the shared settings of a numeric/character part: which operation mode it uses, its read
 * and write addresses, its encoding and its password flag. It listens to the model only between
 * activation and deactivation. Changes to the operation mode refresh the visibility, the help key
 * and the ASCII-only message. Changes to the Unicode flag clear the byte-swap option and re-check
 * the parent font. Loading the view, and each mode action, runs SelectWindowTitle, which writes
 * MainWindow.Title, so MainWindow must be assigned before the view loads.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Components.DataSource;
using FenviDor.Hmi.Models;
using ICSharpCode.Core;
using FenviDor.View;
using Csla;

namespace FenviDor.Components.Parts.NumericCharPart {
  /// <summary>
  /// Numeric Char View Model
  /// </summary>
  public class NumericCharCommonViewModel : ScreenBase<NumericCharCommonPropertyInfo> {
    /// <summary>
    /// Gets or sets the keys.
    /// </summary>
    /// <value>The keys.</value>
    public Collection<KeyInfo> Keys { get; set; }

    /// <summary>
    /// Stays false until SelectWindowTitle enables it for an input mode.
    /// </summary>
    private bool _isReadAndWriteAddressDifferentEnable = false;

    /// <summary>
    /// Gets or sets a value indicating whether [is read and write address different enable].
    /// </summary>
    /// <value>
    /// <c>true</c> if [is read and write address different enable]; otherwise, <c>false</c>.
    /// </value>
    public bool IsReadAndWriteAddressDifferentEnable {
      get { return _isReadAndWriteAddressDifferentEnable; }
      set {
        _isReadAndWriteAddressDifferentEnable = value;
        NotifyOfPropertyChange(() => IsReadAndWriteAddressDifferentEnable);
      }
    }

    /// <summary>
    /// Assigned from outside; SelectWindowTitle dereferences it on every call.
    /// </summary>
    public System.Windows.Window MainWindow;

    /// <summary>
    /// Initializes a new instance of the <see cref="NumericCharCommonViewModel"/> class.
    /// </summary>
    public NumericCharCommonViewModel(NumericCharCommonPropertyInfo info) {
      DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharCommonViewModel.DisplayName}");
      Model = info;
      // Shares the key list from KeysSource rather than building one per screen.
      Keys = KeysSource.Keys;
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDeactivate keeps exactly one handler attached across
    /// repeated activations.
    /// </summary>
    protected override void OnActivate() {
      base.OnActivate();
      Model.PropertyChanged += Model_PropertyChanged;
    }

    private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e) {
      // The help key and the ASCII-only flag both depend on the operation mode, so all three are
      // refreshed together.
      if(e.PropertyName == NumericCharCommonPropertyInfo.OPAttribProperty.Name) {
        NotifyOfPropertyChange(() => IsVisibility);
        NotifyOfPropertyChange(() => HelpContextKey);
        PublishIsOnlyAscii();
      }
      else if(e.PropertyName == NumericCharCommonPropertyInfo.IsUnicodeProperty.Name) {
        // Turning Unicode on forces the byte-swap flag to false, while turning it off keeps the
        // current value. For example, IsUnicode=true with swap=true gives swap=false.
        Model.IsExchangedHighAndLowBit = !Model.IsUnicode && Model.IsExchangedHighAndLowBit;
        NotifyOfPropertyChange(() => IsExchangedHighAndLowBitVisibility);
        ((NumericCharInfo) Model.Parent).FontProperty.CheckIsMonospacedRule();
      }
      else if(e.PropertyName == NumericCharCommonPropertyInfo.IsOnlyASCIIProperty.Name) {
        PublishIsOnlyAscii();
      }
    }

    protected override void OnDeactivate(bool close) {
      base.OnDeactivate(close);
      Model.PropertyChanged -= Model_PropertyChanged;
    }

    /// <summary>
    /// Order matters here: the title and the address flags are set first, then both addresses are
    /// validated, then the ASCII state is broadcast for the other pages.
    /// </summary>
    protected override void OnViewLoaded(object view) {
      base.OnViewLoaded(view);
      SelectWindowTitle(Model.OPAttrib);
	  Model.ReadAddress.CheckRules();
	  Model.WriteAddress.CheckRules();
      PublishIsOnlyAscii();
    }

    private void PublishIsOnlyAscii() {
      // Numeric modes always count as ASCII-only. Character modes pass the model's own IsOnlyASCII
      // flag through unchanged.
      EventAggregator.Publish(new IsOnlyASCIIChangedMessage() {
        IsOnlyASCII = Model.IsOnlyASCII || Model.OPAttrib == Hmi.Components.Parts.NumericCharPart.OperationAttrib.NumericDisplay ||
                      Model.OPAttrib == Hmi.Components.Parts.NumericCharPart.OperationAttrib.NumericInput
      });
    }

    /// <summary>
    /// The switch reads Model.OPAttrib. A value outside the four cases leaves the title empty and
    /// the enable flag unchanged.
    /// </summary>
    private void SelectWindowTitle(Hmi.Components.Parts.NumericCharPart.OperationAttrib opa) {
      string title = string.Empty;
      switch(Model.OPAttrib) {
        case Hmi.Components.Parts.NumericCharPart.OperationAttrib.NumericDisplay:
          title = StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharCommonPropertyInfo.OPAttrib_NumericDisplay}");
          // Display modes turn off the option for separate addresses and also clear the model
          // flag, so an earlier split is not kept.
          IsReadAndWriteAddressDifferentEnable = false;
          Model.IsReadAndWriteAddressDifferent = false;
          break;
        case Hmi.Components.Parts.NumericCharPart.OperationAttrib.NumericInput:
          title = StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharCommonPropertyInfo.OPAttrib_NumericInput}");
          // Input modes only enable the option and keep whatever the model flag already holds.
          IsReadAndWriteAddressDifferentEnable = true;
          break;
        case Hmi.Components.Parts.NumericCharPart.OperationAttrib.CharDisplay:
          title = StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharCommonPropertyInfo.OPAttrib_CharDisplay}");
          IsReadAndWriteAddressDifferentEnable = false;
          Model.IsReadAndWriteAddressDifferent = false;
          break;
        case Hmi.Components.Parts.NumericCharPart.OperationAttrib.CharInput:
          title = StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharCommonPropertyInfo.OPAttrib_CharInput}");
          IsReadAndWriteAddressDifferentEnable = true;
          break;
      }
      MainWindow.Title = title;
      // Tells subscribers which mode is now selected.
      EventAggregator.Publish(new OPAttribChangedMessage() {
        OPAttrib = Model.OPAttrib
      });
    }

    /// <summary>
    /// Gets the is visibility.
    /// </summary>
    /// <value>The is visibility.</value>
    public Visibility IsVisibility {
      // The extra input settings are shown only for the two input modes.
      get {
        if(Model.OPAttrib == Hmi.Components.Parts.NumericCharPart.OperationAttrib.CharInput ||
            Model.OPAttrib == Hmi.Components.Parts.NumericCharPart.OperationAttrib.NumericInput) {
          return Visibility.Visible;
        }
        return Visibility.Collapsed;
      }
    }

    /// <summary>
    /// Numerics the display.
    /// </summary>
    public void NumericDisplay() {
      // Uses Model.OPAttrib, not the method name, so the model must already hold the new mode when
      // this action runs.
      SelectWindowTitle(Model.OPAttrib);
      // Forces the option off again after SelectWindowTitle, whatever mode the model reports.
      IsReadAndWriteAddressDifferentEnable = false;
    }

    /// <summary>
    /// Numerics the input.
    /// </summary>
    public void NumericInput() {
      SelectWindowTitle(Model.OPAttrib);
    }

    /// <summary>
    /// Chars the display.
    /// </summary>
    public void CharDisplay() {
      SelectWindowTitle(Model.OPAttrib);
    }

    /// <summary>
    /// Chars the input.
    /// </summary>
    public void CharInput() {
      SelectWindowTitle(Model.OPAttrib);
    }

    /// <summary>
    /// Writes through to the parent's number format, and does nothing when the parent is not a
    /// NumericCharInfo.
    /// </summary>
    public void PassWordChecked() {
      var numeric = Model.Parent as NumericCharInfo;
      if(numeric != null) {
        numeric.NumberFormatProperty.IsPassword = true;
      }
    }

    public void PassWordUnChecked() {
      var numeric = Model.Parent as NumericCharInfo;
      if (numeric != null) {
        numeric.NumberFormatProperty.IsPassword = false;
      }
    }

    /// <summary>
    /// Creates the view.
    /// </summary>
    /// <returns>The view.</returns>
    protected override object CreateView() {
      return new NumericCharCommonView();
    }

    /// <summary>
    /// Gets a value indicating whether this instance is exchanged high and low bit visibility.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is exchanged high and low bit visibility; otherwise, <c>false</c>.
    /// </value>
    public bool IsExchangedHighAndLowBitVisibility {
      // Mirrors the rule in Model_PropertyChanged: byte swapping applies only to non-Unicode text.
      get { return !Model.IsUnicode; }
    }

    #region IHelpSource Members

    /// <summary>
    /// Gets the help context key.
    /// </summary>
    /// <value>The help context key.</value>
    public string HelpContextKey {
      get {
        // Returns null for any value outside the four modes. Model_PropertyChanged raises a change
        // for this key whenever the mode changes.
        switch(Model.OPAttrib) {
          case Hmi.Components.Parts.NumericCharPart.OperationAttrib.NumericDisplay:
            return "NumericDisplay";
          case Hmi.Components.Parts.NumericCharPart.OperationAttrib.NumericInput:
            return "NumericInput";
          case Hmi.Components.Parts.NumericCharPart.OperationAttrib.CharDisplay:
            return "CharDisplay";
          case Hmi.Components.Parts.NumericCharPart.OperationAttrib.CharInput:
            return "CharInput";
        }
        return null;
      }
    }
    #endregion
  }
  /// <summary>
  /// NumericCharCommonView视图模型的消息, 用来存储View在ViewModel需要参数
  /// </summary>
  public class OPAttribChangedMessage {
    public Hmi.Components.Parts.NumericCharPart.OperationAttrib OPAttrib;
  }
}
