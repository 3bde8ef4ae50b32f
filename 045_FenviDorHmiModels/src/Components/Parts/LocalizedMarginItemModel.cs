/*
 * Marker subclass of LocalizedItemModel adding no members of its own.
 */
using System;
namespace FenviDor.Hmi.Models.Components.Parts
{
  [Serializable]
  public class LocalizedMarginItemModel : LocalizedItemModel
  { }
}
