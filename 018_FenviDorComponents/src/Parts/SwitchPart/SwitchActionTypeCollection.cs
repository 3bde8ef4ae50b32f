/*
 * Builds a CSLA name/value list that pairs the key-down and key-up switch actions with display
 * text, which StringParser resolves from resource keys.
 */
using System;
using Csla;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.SwitchPart
{
 [Serializable]
 public class SwitchActionTypeCollection : NameValueListBase<SwitchActionType, string>
 {
  #region Factory Methods

  /// <summary>
  /// Private, so instances come only from Fetch through the data portal.
  /// </summary>
  private SwitchActionTypeCollection()
  {
  }

  public static SwitchActionTypeCollection Fetch()
  {
   return DataPortal.Fetch<SwitchActionTypeCollection>();
  }

  #endregion

  #region Data Access

  private void DataPortal_Fetch()
  {
   // The list order is key-down first, then key-up.
   Items.Add(new NameValuePair(SwitchActionType.KeyDown, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchActionType.KeyDown}")));
   Items.Add(new NameValuePair(SwitchActionType.KeyUp, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchActionType.KeyUp}")));
  }

  #endregion
 }
}
