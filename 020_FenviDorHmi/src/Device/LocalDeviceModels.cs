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
    CaptureScreen
  }

  public enum TPType {
    Res, Cap, NA
  }

  public enum KeyboardType {
    EXT, AscII, KeyBoard, None, USB
  }

  public enum KeyboardPortType {
    USB, Serial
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
    Master, Slave
  }

  public enum RetryType {
    Retry, Cut
  }
}
