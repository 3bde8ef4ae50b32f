namespace FenviDor.Hmi.Device {
  using System.ComponentModel;
  using Torvoto.Annotations;
  using Configuration;
  using Torvoto.Obdetor.Commons.Windows;

  /// <summary>
  /// The type converter controls how these values are shown and parsed.
  /// </summary>
  [TypeConverter(typeof (PLCControlTypeConverter))]
  public enum PLCControlType {
    SwitchBasicWindow,
    ReportCurWindowID,
    BGLightControl,
    ProcessMacro,
    SoundControl,
    PrintScreen,
    ForceBuzzer,
    CaptureScreen,
    // Read by 058's PLC control page (its trigger address is always a word).
    DateTimeCorrection,
    // Read by 008's PLC control builder (code 6: back to the previous page on the trigger address).
    JumpToPreviousPage
  }

  public enum TPType {
    Res, Cap, NA,
    /// <summary>A panel with the drop-down screen region (InitializationTaskForWindow); read by name from the device index.</summary>
    Regional,
    // A simulated panel (read by 058's ExtendedPropertyViewModel, which then shows no operation tips).
    SimulatorType,
    // The panel kind whose window effects 008's window builder writes (flag bits 8 and 9).
    TKD,
    // The panel whose new basic windows get the default horizontal slide actions (039's HMIWindowService).
    OP320_A
  }

  public enum KeyboardType {
    EXT, AscII, KeyBoard, None, USB
  }

  public enum KeyboardPortType {
    USB, Serial,
    None
  }

  /// <summary>
  /// Each member carries a resource key for its display text, so renaming a member does not change
  /// what the user sees.
  /// </summary>
  public enum ParityType {
    [ResourceKey("FenviDor.HMIWizard.ParityType.None")] None,

    [ResourceKey("FenviDor.HMIWizard.ParityType.Odd")] Odd,

    [ResourceKey("FenviDor.HMIWizard.ParityType.Even")] Even
  }

  public enum ModeType {
    Master, Slave,
    // Read by 013's Ethernet and Internet PLC models (the local ports they leave out of the alias list).
    Serial, HMI,
    // A driver mode of the controller catalogue (read by 056's NetServiceDetailsViewModel: the
    // word order of its first register).
    Source_Station
  }

  public enum RetryType {
    Retry, Cut
  }
}
