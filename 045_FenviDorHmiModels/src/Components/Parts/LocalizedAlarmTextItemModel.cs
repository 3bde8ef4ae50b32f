/*
 * Marker subclass of LocalizedItemModel with no members of its own.
 */
using System;
using Csla;

namespace FenviDor.Hmi.Models.Components.Parts
{
  [Serializable]
  public class LocalizedAlarmTextItemModel : LocalizedItemModel
  { }
}
