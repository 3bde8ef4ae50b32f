/*
 * Defines the tab-level location frame for the operation log, named "OperationLog", whose
 * description comes from a localized resource string; it holds no other state, so Clone simply
 * builds a new one.
 */
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Configurations.OperationLog
{
  public class OperationLogFrame : TabItemLocationFrame
  {
    public OperationLogFrame() : base("OperationLog")
    {
    }

    public override string GetDescription()
    {
      return StringParser.Parse("${res:XML.MainMenu.StudioSetup.OperationRecord}");
    }

    public override LocationFrame Clone()
    {
      return new OperationLogFrame();
    }
  }
}
