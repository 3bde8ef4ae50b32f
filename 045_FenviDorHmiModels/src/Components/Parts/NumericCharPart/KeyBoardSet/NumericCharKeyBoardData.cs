/*
 * Holds the editable keyboard settings of a numeric/char part: the keyboard configuration,
 * input-order flags and value, and group flag and value. It loads them from a DTO and writes them
 * back to a new DTO. It exposes the keyboard configuration to checkers through
 * INumericCharKeyBoard.
 */
using System;
using Csla;
using FenviDor.Hmi.Models.Common;
using FenviDor.Components.Parts.NumericCharNewPart;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Models.Components.Common.Keyboard;
using FenviDor.Hmi.Components.Parts.NumericCharPart.KeySet;
using System.Linq.Expressions;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet;

[Serializable]
public class NumericCharKeyBoardData : ReversableBusinessBase<NumericCharKeyBoardData>, INumericCharKeyBoard
{
    /// <summary>
    /// KeyBoard holds a nested KeyboardConfigData built from the DTO's keyboard data in the
    /// constructor and converted back in SaveTo.
    /// </summary>
    public static readonly PropertyInfo<KeyboardConfigData> KeyBoardProperty = RegisterProperty<KeyboardConfigData>(c => c.KeyBoard, RelationshipTypes.None);
    public KeyboardConfigData KeyBoard
    {
        get => GetProperty(KeyBoardProperty);
        set => SetProperty(KeyBoardProperty, value);
    }
    public static readonly PropertyInfo<bool> UseInputOrderProperty = RegisterProperty<bool>(c => c.UseInputOrder);
    public bool UseInputOrder
    {
        get => GetProperty(UseInputOrderProperty);
        set => SetProperty(UseInputOrderProperty, value);
    }
    public static readonly PropertyInfo<bool> UseNotInputOrderProperty = RegisterProperty<bool>(c => c.UseNotInputOrder);
    public bool UseNotInputOrder
    {
        get => GetProperty(UseNotInputOrderProperty);
        set => SetProperty(UseNotInputOrderProperty, value);
    }
    public static readonly PropertyInfo<int> InputOrderProperty = RegisterProperty<int>(c => c.InputOrder);
    public int InputOrder
    {
        get => GetProperty(InputOrderProperty);
        set => SetProperty(InputOrderProperty, value);
    }
    public static readonly PropertyInfo<bool> UseGroupProperty = RegisterProperty<bool>(c => c.UseGroup);
    public bool UseGroup
    {
        get => GetProperty(UseGroupProperty);
        set => SetProperty(UseGroupProperty, value);
    }
    public static readonly PropertyInfo<int> GroupProperty = RegisterProperty<int>(c => c.Group);
    public int Group
    {
        get => GetProperty(GroupProperty);
        set => SetProperty(GroupProperty, value);
    }

	#region Constructor ==============================================================

	/// <summary>
	/// The DTO must be non-null. Only the keyboard configuration is wrapped in a new object; the
	/// remaining values are copied as they are.
	/// </summary>
	public NumericCharKeyBoardData(NumericCharKeyBoardDto dto)
	{
		// Assignments run inside BypassPropertyChecks, so loading does not trigger CSLA property
		// rules or authorization for each setter.
		using (BypassPropertyChecks)
		{
			KeyBoard = new KeyboardConfigData(dto.KeyBoard);
			UseInputOrder = dto.UseInputOrder;
			UseNotInputOrder = dto.UseNotInputOrder;
			InputOrder = dto.InputOrder;
			UseGroup = dto.UseGroup;
			Group = dto.Group;
		}
	}
	
	#endregion
	#region Public Method ============================================================

	/// <summary>
	/// Writes each property back in the same shape the constructor reads. KeyBoard must be set,
	/// since its own SaveTo is called.
	/// </summary>
	public NumericCharKeyBoardDto SaveTo()
	{
		return new NumericCharKeyBoardDto()
		{
			KeyBoard = KeyBoard.SaveTo(),
			UseInputOrder = UseInputOrder,
			UseNotInputOrder = UseNotInputOrder,
			InputOrder = InputOrder,
			UseGroup = UseGroup,
			Group = Group
		};
	}
	#endregion

	#region INumericCharKeyBoard ==========================================================

	/// <summary>
	/// The interface sees the configuration as IKeyBoradConfig; the checker reads UsePopKeyBoard
	/// and the keyboard ids through it.
	/// </summary>
	IKeyBoradConfig INumericCharKeyBoard.KeyBoradConfig => KeyBoard;

	#endregion
}
