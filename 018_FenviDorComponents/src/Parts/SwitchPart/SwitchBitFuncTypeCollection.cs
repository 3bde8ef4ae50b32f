/*
 * Builds a CSLA name/value list that pairs each of the six bit-function types (on, off, switch,
 * reset, on-pulse, off-pulse) with display text. The text comes from the same resource keys
 * SwitchBitFuncInfo uses in its summary, so list entries and summaries read alike.
 */
using System;
using Csla;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.SwitchPart
{
 [Serializable]
 public class SwitchBitFuncTypeCollection : NameValueListBase<SwitchBitFuncType, string>
 {
  #region Factory Methods

  /// <summary>
  /// Private, so the list is obtained only through Fetch and the data portal.
  /// </summary>
  private SwitchBitFuncTypeCollection()
  {
  }

  public static SwitchBitFuncTypeCollection Fetch()
  {
   return DataPortal.Fetch<SwitchBitFuncTypeCollection>();
  }

  #endregion

  #region Data Access

  /// <summary>
  /// Items are added in the declared order, which is the order a consumer enumerating the list
  /// sees.
  /// </summary>
  private void DataPortal_Fetch()
  {
   Items.Add(new NameValuePair(SwitchBitFuncType.On, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchBitFuncType.On}")));
   Items.Add(new NameValuePair(SwitchBitFuncType.Off, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchBitFuncType.Off}")));
   Items.Add(new NameValuePair(SwitchBitFuncType.Switch, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchBitFuncType.Switch}")));
   Items.Add(new NameValuePair(SwitchBitFuncType.Reset, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchBitFuncType.Reset}")));
   Items.Add(new NameValuePair(SwitchBitFuncType.OnPulse, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchBitFuncType.OnPulse}")));
   Items.Add(new NameValuePair(SwitchBitFuncType.OffPulse, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchBitFuncType.OffPulse}")));
  }

  #endregion
 }
}
