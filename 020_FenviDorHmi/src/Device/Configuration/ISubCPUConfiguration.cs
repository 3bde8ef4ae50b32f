/*
 * Runtime settings of each sub CPU of a panel, plus the HexType number bases, which by declaration
 * order are Oct 0, Dec 1 and Hex 2.
 */
namespace FenviDor.Hmi.Device.Configuration {
  public interface ISubCPUConfiguration {
    int SubID { get; }
    string Runtime { get; }
    bool UseBgrFor16 { get; }
    string RuntimeName { get; }
  }
  public enum HexType {
    Oct, Dec,
    Hex
  }
}
