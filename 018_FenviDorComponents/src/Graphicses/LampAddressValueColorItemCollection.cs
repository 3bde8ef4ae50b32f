/*
 * Holds the lamp address/value/color items as a CSLA child list and converts them to and from
 * DTOs. FetchAsChild hands the DTO sequence through the data portal to Child_Fetch, which builds
 * one item per DTO in order. Save appends one new DTO per item to the caller's list. Because the
 * constructor is private, instances come only from the two factories.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.Model;

namespace FenviDor.Components.Graphicses
{
  [Serializable]
  public class LampAddressValueColorItemCollection : XmlModelList<LampAddressValueColorItemCollection, LampAddressValueColorItemInfo>
  {

    [NotNull]
    public static LampAddressValueColorItemCollection CreateAsChild()
    {
      return DataPortal.CreateChild<LampAddressValueColorItemCollection>();
    }

    [NotNull]
    public static LampAddressValueColorItemCollection FetchAsChild(
      IEnumerable<LampAddressValueColorItemInfoDto> lampWordAddressInfoDtos)
    {
      return DataPortal.FetchChild<LampAddressValueColorItemCollection>(lampWordAddressInfoDtos);
    }

    /// <summary>
    /// Throws on a null sequence. Items are added in enumeration order, so the list mirrors the DTO
    /// sequence.
    /// </summary>
    [Obfuscation]
    [UsedImplicitly]
    private void Child_Fetch([NotNull] IEnumerable<LampAddressValueColorItemInfoDto> lampWordAddressInfoDtos)
    {
      if (lampWordAddressInfoDtos == null) throw new ArgumentNullException("lampWordAddressInfoDtos");
      foreach (LampAddressValueColorItemInfoDto lampAddressValueColorItemInfoDto in lampWordAddressInfoDtos)
      {
        this.Add(LampAddressValueColorItemInfo.FetchAsChild(lampAddressValueColorItemInfoDto));
      }
    }

    /// <summary>
    /// Appends to the given list without clearing it, so any existing entries stay ahead of the new
    /// ones. It returns that same list.
    /// </summary>
    public IList<LampAddressValueColorItemInfoDto> Save(
      [NotNull] IList<LampAddressValueColorItemInfoDto> lampWordAddressInfoDtos)
    {
      if (lampWordAddressInfoDtos == null) throw new ArgumentNullException("lampWordAddressInfoDtos");
      foreach (LampAddressValueColorItemInfo lampWordAddressInfo in this)
      {
        var lampWordAddressInfoDto = new LampAddressValueColorItemInfoDto();
        lampWordAddressInfo.Save(lampWordAddressInfoDto);
        lampWordAddressInfoDtos.Add(lampWordAddressInfoDto);
      }

      return lampWordAddressInfoDtos;
    }

    #region Construct Function

    private LampAddressValueColorItemCollection()
    {
    }

    #endregion

  }
}
