/*
 * Holds the editable character settings of a numeric/char part: row counts, characters per row,
 * encoding and browse mode. It loads them from a DTO and writes them back to a new DTO. It also
 * serves them to checkers through INumericCharCharSetting.
 */
using System;
using Csla;
using FenviDor.Hmi.Models.Common;
using FenviDor.Components.Parts.NumericCharNewPart;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.Hmi.Models.Components.Common.Encoding;
using System.Linq.Expressions;
using FenviDor.Hmi.Components.Parts.NumericCharPart.CharSet;
using FenviDor.Hmi.Components.Common;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.CharSet;

[Serializable]
public class NumericCharCharSettingData : ReversableBusinessBase<NumericCharCharSettingData>, INumericCharCharSetting
{
    public static readonly PropertyInfo<int> TotalRowCountProperty = RegisterProperty<int>(c => c.TotalRowCount);
    public int TotalRowCount
    {
        get => GetProperty(TotalRowCountProperty);
        set => SetProperty(TotalRowCountProperty, value);
    }
    public static readonly PropertyInfo<int> ShowRowCountProperty = RegisterProperty<int>(c => c.ShowRowCount);
    public int ShowRowCount
    {
        get => GetProperty(ShowRowCountProperty);
        set => SetProperty(ShowRowCountProperty, value);
    }
    public static readonly PropertyInfo<int> CharCountProperty = RegisterProperty<int>(c => c.CharCount);
    public int CharCount
    {
        get => GetProperty(CharCountProperty);
        set => SetProperty(CharCountProperty, value);
    }
    /// <summary>
    /// Encoding and BrowseMode hold nested data objects built from their own DTOs in the
    /// constructor and turned back into DTOs in SaveTo.
    /// </summary>
    public static readonly PropertyInfo<EncodingData> EncodingProperty = RegisterProperty<EncodingData>(c => c.Encoding, RelationshipTypes.None);
    public EncodingData Encoding
    {
        get => GetProperty(EncodingProperty);
        set => SetProperty(EncodingProperty, value);
    }
    public static readonly PropertyInfo<BrowseModeData> BrowseModeProperty = RegisterProperty<BrowseModeData>(c => c.BrowseMode, RelationshipTypes.None);
    public BrowseModeData BrowseMode
    {
        get => GetProperty(BrowseModeProperty);
        set => SetProperty(BrowseModeProperty, value);
    }

	#region Constructor ==============================================================

	/// <summary>
	/// The DTO must be non-null. Its nested BrowseMode and Encoding DTOs are each wrapped in a new
	/// data object rather than stored directly.
	/// </summary>
	public NumericCharCharSettingData(NumericCharCharSettingDto dto)
	{
		// Values are assigned inside BypassPropertyChecks, so loading from the DTO does not run
		// CSLA property rules or authorization for each setter.
		using (BypassPropertyChecks)
		{
			TotalRowCount = dto.TotalRowCount;
			ShowRowCount = dto.ShowRowCount;
			CharCount = dto.CharCount;
			BrowseMode = new BrowseModeData(dto.BrowseMode);
			Encoding = new EncodingData(dto.Encoding);
		}
	}
	
	#endregion

	#region Public Method ============================================================
	/// <summary>
	/// Mirrors the constructor field by field, so a DTO → data → SaveTo round trip reproduces the
	/// same values. BrowseMode and Encoding must be set, since their own SaveTo is called.
	/// </summary>
	public NumericCharCharSettingDto SaveTo()
	{
		return new NumericCharCharSettingDto()
		{
			TotalRowCount = TotalRowCount,
			ShowRowCount = ShowRowCount,
			CharCount = CharCount,
			BrowseMode = BrowseMode.SaveTo(),
			Encoding = Encoding.SaveTo()
		};
	}
	#endregion

	#region INumericCharCharSetting ==========================================================

	/// <summary>
	/// Explicit implementation exposes the concrete EncodingData through the IEncoding abstraction
	/// that checkers such as the font checker read IsUnicode and IsOnlyAscii from.
	/// </summary>
	IEncoding INumericCharCharSetting.Encoding => Encoding;

	#endregion
}
