/*
 * Static accessors in the designer's public-property view model read and write single members of
 * graphic models and their DTOs through untyped object parameters. Each method casts its instance
 * argument to one concrete type and touches one member. A wrong type throws InvalidCastException,
 * and a null instance fails on member access. Position is read through GraphicBase<T> for the
 * matching info type, while display settings are read from the info type itself under one of four
 * member names. The remaining methods walk the display-setting DTO tree from the condition control
 * down to bit-logic addresses, and also cover the current language and the font-style name.
 */
namespace FenviDor.GraphicsDesigner.PublicProperty
{
	using Hmi.Address;
	using Hmi.FontStyleLibrary;
	using Models.HMI;
	using Components;
	using Components.Common.Condition;
	using Components.Graphicses;
	using Components.Parts.CanvasComponentPart;
	using Components.Parts.DisplaySettingsWithoutPosition;
	using Components.Parts.ElbowPart;
	using Components.Parts.HelpToolsPart;
	using Components.Parts.HistoryDataPart;
	using Components.Parts.MediaPlayerPart;
	using Components.Parts.OperateLogPart;
	using Components.Parts.PDFPart;
	using Components.Parts.PipelinePart;
	using Components.Parts.QRCodePart;
	using Components.Parts.RecipePart;
	using Components.Parts.TouchSourcePart;
	using Components.Parts.VNCClientPart;
	using GraphicsDesign;
	using HMI;
	using Project;
	using View;

	public partial class PublicPropertyViewModel : DialogScreenBase<PublicPropertyInfo>
	{
		/// <summary>
		/// The component parts from history data through recipe expose DisplaySettings only through
		/// getters like this one, with no matching setter. SaveDisplaySettings instead hands a DTO
		/// to a DisplaySettingInfo object.
		/// </summary>
		internal static object GetHistoryDataDisplaySettings ( object instance )
		{
			return ( ( HistoryDataInfo ) instance ).DisplaySettings;
		}
		/// <summary>
		/// The cast goes to GraphicBase&lt;OperateLogInfo&gt;, not to OperateLogInfo, so the
		/// instance must convert to that generic base. Position is read from there, and each
		/// Position getter below follows the same pattern with its own type argument.
		/// </summary>
		internal static object GetOperateLogPosition ( object instance )
		{
			return ( ( GraphicBase < OperateLogInfo > ) instance ).Position;
		}
		internal static object GetOperateLogDisplaySettings ( object instance )
		{
			return ( ( OperateLogInfo ) instance ).DisplaySettings;
		}
		internal static object GetTouchSourcePosition ( object instance )
		{
			return ( ( GraphicBase < TouchSourceInfo > ) instance ).Position;
		}
		internal static object GetCanvasComponentPosition ( object instance )
		{
			return ( ( GraphicBase < CanvasComponentInfo > ) instance ).Position;
		}
		internal static object GetCanvasComponentDisplaySettings ( object instance )
		{
			return ( ( CanvasComponentInfo ) instance ).DisplaySettings;
		}
		internal static object GetCalendarAndTimePosition ( object instance )
		{
			return ( ( GraphicBase < CalendarAndTimeInfo > ) instance ).Position;
		}
		internal static object GetCalendarAndTimeDisplaySettings ( object instance )
		{
			return ( ( CalendarAndTimeInfo ) instance ).DisplaySettings;
		}
		internal static object GetQRCodePosition ( object instance )
		{
			return ( ( GraphicBase < QRCodeInfo > ) instance ).Position;
		}
		internal static object GetQRCodeDisplaySettings ( object instance )
		{
			return ( ( QRCodeInfo ) instance ).DisplaySettings;
		}
		internal static object GetPdfPosition ( object instance )
		{
			return ( ( GraphicBase < PDFInfo > ) instance ).Position;
		}
		internal static object GetPdfDisplaySettings ( object instance )
		{
			return ( ( PDFInfo ) instance ).DisplaySettings;
		}
		internal static object GetMediaPlayerPosition ( object instance )
		{
			return ( ( GraphicBase < MediaPlayerInfo > ) instance ).Position;
		}
		internal static object GetMediaPlayerDisplaySettings ( object instance )
		{
			return ( ( MediaPlayerInfo ) instance ).DisplaySettings;
		}
		internal static object GetVncClientPosition ( object instance )
		{
			return ( ( GraphicBase < VNCClientInfo > ) instance ).Position;
		}
		internal static object GetVncClientDisplaySettings ( object instance )
		{
			return ( ( VNCClientInfo ) instance ).DisplaySettings;
		}
		internal static object GetPipelinePosition ( object instance )
		{
			return ( ( GraphicBase < PipelineInfo > ) instance ).Position;
		}
		internal static object GetPipelineDisplaySettings ( object instance )
		{
			return ( ( PipelineInfo ) instance ).DisplaySettings;
		}
		internal static object GetElbowPosition ( object instance )
		{
			return ( ( GraphicBase < ElbowComponentInfo > ) instance ).Position;
		}
		internal static object GetElbowDisplaySettings ( object instance )
		{
			return ( ( ElbowComponentInfo ) instance ).DisplaySettings;
		}
		internal static object GetRecipePosition ( object instance )
		{
			return ( ( GraphicBase < RecipeDisplayInfo > ) instance ).Position;
		}
		internal static object GetRecipeDisplaySettings ( object instance )
		{
			return ( ( RecipeDisplayInfo ) instance ).DisplaySettings;
		}
		/// <summary>
		/// From lines onward the basic shapes get a display getter and a setter. Each setter casts
		/// value to DisplaySettingInfo, so a value of another type throws before the assignment
		/// runs.
		/// </summary>
		internal static object GetLinePosition ( object instance )
		{
			return ( ( GraphicBase < LineInfo > ) instance ).Position;
		}
		internal static void SetLineDisplayInfo ( object instance, object value )
		{
			( ( LineInfo ) instance ).DisplayInfo = ( DisplaySettingInfo ) value;
		}
		internal static object GetLineDisplayInfo ( object instance )
		{
			return ( ( LineInfo ) instance ).DisplayInfo;
		}
		internal static object GetPolyLinePosition ( object instance )
		{
			return ( ( GraphicBase < PolyLineInfo > ) instance ).Position;
		}
		internal static void SetPolyLineDisplayInfo ( object instance, object value )
		{
			( ( PolyLineInfo ) instance ).DisplayInfo = ( DisplaySettingInfo ) value;
		}
		internal static object GetPolyLineDisplayInfo ( object instance )
		{
			return ( ( PolyLineInfo ) instance ).DisplayInfo;
		}
		internal static object GetRectanglePosition ( object instance )
		{
			return ( ( GraphicBase < RectangleInfo > ) instance ).Position;
		}
		internal static void SetRectangleDisplayInfo ( object instance, object value )
		{
			( ( RectangleInfo ) instance ).DisplayInfo = ( DisplaySettingInfo ) value;
		}
		internal static object GetRectangleDisplayInfo ( object instance )
		{
			return ( ( RectangleInfo ) instance ).DisplayInfo;
		}
		internal static object GetPolygonPosition ( object instance )
		{
			return ( ( GraphicBase < PolygonInfo > ) instance ).Position;
		}
		internal static void SetPolygonDisplayInfo ( object instance, object value )
		{
			( ( PolygonInfo ) instance ).DisplayInfo = ( DisplaySettingInfo ) value;
		}
		internal static object GetPolygonDisplayInfo ( object instance )
		{
			return ( ( PolygonInfo ) instance ).DisplayInfo;
		}
		internal static object GetEllipsePosition ( object instance )
		{
			return ( ( GraphicBase < EllipseInfo > ) instance ).Position;
		}
		/// <summary>
		/// Ellipse and static picture name the member DisplaySetting, and static text names it
		/// DisplaySettingInfo. Lines, polylines, rectangles, polygons, arcs, sectors and sector
		/// rings use DisplayInfo. A caller must pick the accessor for the exact type, because each
		/// one casts to its own type.
		/// </summary>
		internal static void SetEllipseDisplaySetting ( object instance, object value )
		{
			( ( EllipseInfo ) instance ).DisplaySetting = ( DisplaySettingInfo ) value;
		}
		internal static object GetEllipseDisplaySetting ( object instance )
		{
			return ( ( EllipseInfo ) instance ).DisplaySetting;
		}
		internal static object GetArcPosition ( object instance )
		{
			return ( ( GraphicBase < ArcInfo > ) instance ).Position;
		}
		internal static void SetArcDisplayInfo ( object instance, object value )
		{
			( ( ArcInfo ) instance ).DisplayInfo = ( DisplaySettingInfo ) value;
		}
		internal static object GetArcDisplayInfo ( object instance )
		{
			return ( ( ArcInfo ) instance ).DisplayInfo;
		}
		internal static object GetSectorPosition ( object instance )
		{
			return ( ( GraphicBase < SectorInfo > ) instance ).Position;
		}
		internal static void SetSectorDisplayInfo ( object instance, object value )
		{
			( ( SectorInfo ) instance ).DisplayInfo = ( DisplaySettingInfo ) value;
		}
		internal static object GetSectorDisplayInfo ( object instance )
		{
			return ( ( SectorInfo ) instance ).DisplayInfo;
		}
		internal static object GetSectorRingPosition ( object instance )
		{
			return ( ( GraphicBase < SectorRingInfo > ) instance ).Position;
		}
		internal static void SetSectorRingDisplayInfo ( object instance, object value )
		{
			( ( SectorRingInfo ) instance ).DisplayInfo = ( DisplaySettingInfo ) value;
		}
		internal static object GetSectorRingDisplayInfo ( object instance )
		{
			return ( ( SectorRingInfo ) instance ).DisplayInfo;
		}
		internal static object GetStaticPicturePosition ( object instance )
		{
			return ( ( GraphicBase < StaticPictureInfo > ) instance ).Position;
		}
		internal static void SetStaticPictureDisplaySetting ( object instance, object value )
		{
			( ( StaticPictureInfo ) instance ).DisplaySetting = ( DisplaySettingInfo ) value;
		}
		internal static object GetStaticPictureDisplaySetting ( object instance )
		{
			return ( ( StaticPictureInfo ) instance ).DisplaySetting;
		}
		/// <summary>
		/// Static text settings are reached in three steps, each taking the object one level down.
		/// NormalInfo comes from a StaticTextInfo, the content infos from a StaticTextNormalInfo,
		/// and the font style from a single StaticTextContentInfo.
		/// </summary>
		internal static object GetStaticTextNormalInfo ( object instance )
		{
			return ( ( StaticTextInfo ) instance ).NormalInfo;
		}
		internal static object GetStaticTextContentInfos ( object instance )
		{
			return ( ( StaticTextNormalInfo ) instance ).StaticTextContentInfos;
		}
		internal static object GetStaticTextFontStyleInfo ( object instance )
		{
			return ( ( StaticTextContentInfo ) instance ).FontStyleInfo;
		}
		internal static object GetStaticTextPosition ( object instance )
		{
			return ( ( GraphicBase < StaticTextInfo > ) instance ).Position;
		}
		internal static void SetStaticTextDisplaySettingInfo ( object instance, object value )
		{
			( ( StaticTextInfo ) instance ).DisplaySettingInfo = ( DisplaySettingInfo ) value;
		}
		internal static object GetStaticTextDisplaySettingInfo ( object instance )
		{
			return ( ( StaticTextInfo ) instance ).DisplaySettingInfo;
		}
		/// <summary>
		/// GetLanguageSn casts its argument to LanguageInfo. It can therefore take this result only
		/// if CurrentLanguage holds a LanguageInfo. The SN it yields is the int that
		/// SetCurrentLanguageSn accepts.
		/// </summary>
		internal static object GetCurrentLanguage (  )
		{
			return LanguageService.CurrentLanguage;
		}
		internal static int GetLanguageSn ( object instance )
		{
			return ( ( LanguageInfo ) instance ).SN;
		}
		/// <summary>
		/// No range or existence check happens here; the SN goes to LanguageService unchanged.
		/// </summary>
		internal static void SetCurrentLanguageSn ( int languageSn )
		{
			LanguageService.SetCurrentLanguageSn ( languageSn );
		}
		/// <summary>
		/// Despite the Get prefix, this calls OpenAndGetSelectedFontStyleName on the service passed
		/// as instance. The value is cast to string, so null passes through as null while a
		/// non-string throws. The returned object is whatever the service returns.
		/// </summary>
		internal static object GetSelectedFontStyleName ( object instance, object value )
		{
			return ( ( IFontStyleLibraryService ) instance ).OpenAndGetSelectedFontStyleName ( ( string ) value );
		}
		/// <summary>
		/// Writes onto PublicPropertyInfo, the type argument of the dialog base. The string cast
		/// lets null through and stores it as is.
		/// </summary>
		internal static void SetFontStyleName2 ( object instance, object value )
		{
			( ( PublicPropertyInfo ) instance ).FontStyleName = ( string ) value;
		}
		/// <summary>
		/// Unlike the property setters above, this replaces no settings object. It calls Save on
		/// the existing DisplaySettingInfo, handing it a DisplaySettingInfoDto, and what gets
		/// copied is decided by Save.
		/// </summary>
		internal static void SaveDisplaySettings ( object instance, object value )
		{
			( ( DisplaySettingInfo ) instance ).Save ( ( DisplaySettingInfoDto ) value );
		}
		/// <summary>
		/// Positions follow the same pattern: GraphicsPosition.Save takes a GraphicsPositionDto.
		/// None of the Position getters above has a matching setter.
		/// </summary>
		internal static void SaveGraphicsPosition ( object instance, object value )
		{
			( ( GraphicsPosition ) instance ).Save ( ( GraphicsPositionDto ) value );
		}
		/// <summary>
		/// ConditionControl lives on DisplaySettingsWithoutPositionDto, while VisibilityType and
		/// VisibilityInfo are read from DisplaySettingInfoDto. One DTO passed to both groups of
		/// methods must convert to both types.
		/// </summary>
		internal static void SetConditionControl2 ( object instance, object value )
		{
			( ( DisplaySettingsWithoutPositionDto ) instance ).ConditionControl = ( ConditionControlDto ) value;
		}
		internal static VisibilityTypeDto GetVisibilityType2 ( object instance )
		{
			return ( ( DisplaySettingInfoDto ) instance ).VisibilityType;
		}
		internal static object GetConditionControl2 ( object instance )
		{
			return ( ( DisplaySettingsWithoutPositionDto ) instance ).ConditionControl;
		}
		/// <summary>
		/// EffectiveType here, and LogicRelation and LogicCondition below, take typed parameters
		/// instead of object. These three setters apply no cast to the value, so a wrong value type
		/// is caught at compile time rather than at run time.
		/// </summary>
		internal static void SetEffectiveType ( object instance, EffectiveTypeDto value )
		{
			( ( ConditionControlDto ) instance ).EffectiveType = value;
		}
		/// <summary>
		/// EffectiveConditionDto holds three condition slots: user level, user permission and logic
		/// control. Each has a setter and a getter below.
		/// </summary>
		internal static void SetEffectiveCondition ( object instance, object value )
		{
			( ( ConditionControlDto ) instance ).EffectiveCondition = ( EffectiveConditionDto ) value;
		}
		internal static object GetVisibilityInfo2 ( object instance )
		{
			return ( ( DisplaySettingInfoDto ) instance ).VisibilityInfo;
		}
		/// <summary>
		/// IsControlUserLevel, MinEnableLevel, IsControlUserPermission, SelectedPermission and
		/// IsControlLogic all read from GraphicsVisibilityInfoDto. They return bool or int directly
		/// instead of object, so callers need no cast on the result.
		/// </summary>
		internal static bool IsControlUserLevel ( object instance )
		{
			return ( ( GraphicsVisibilityInfoDto ) instance ).IsControlUserLevel;
		}
		internal static void SetUserLevelCondition ( object instance, object value )
		{
			( ( EffectiveConditionDto ) instance ).UserLevelCondition = ( UserLevelConditionDto ) value;
		}
		internal static object GetUserLevelCondition2 ( object instance )
		{
			return ( ( EffectiveConditionDto ) instance ).UserLevelCondition;
		}
		/// <summary>
		/// MinEnableLevel is returned as stored, with no range check in this accessor.
		/// </summary>
		internal static int GetMinEnableLevel ( object instance )
		{
			return ( ( GraphicsVisibilityInfoDto ) instance ).MinEnableLevel;
		}
		internal static bool IsControlUserPermission ( object instance )
		{
			return ( ( GraphicsVisibilityInfoDto ) instance ).IsControlUserPermission;
		}
		internal static void SetUserPermissionCondition ( object instance, object value )
		{
			( ( EffectiveConditionDto ) instance ).UserPermissionCondition = ( UserPermissionConditionDto ) value;
		}
		internal static object GetUserPermissionCondition2 ( object instance )
		{
			return ( ( EffectiveConditionDto ) instance ).UserPermissionCondition;
		}
		internal static int GetSelectedPermission ( object instance )
		{
			return ( ( GraphicsVisibilityInfoDto ) instance ).SelectedPermission;
		}
		internal static bool IsControlLogic ( object instance )
		{
			return ( ( GraphicsVisibilityInfoDto ) instance ).IsControlLogic;
		}
		internal static void SetLogicControlCondition ( object instance, object value )
		{
			( ( EffectiveConditionDto ) instance ).LogicControlCondition = ( LogicControlConditionDto ) value;
		}
		internal static object GetLogicControlCondition ( object instance )
		{
			return ( ( EffectiveConditionDto ) instance ).LogicControlCondition;
		}
		/// <summary>
		/// LogicConditionItemDto carries a relation, a condition type and a BitLogic sub-object.
		/// BitLogicConditionDto in turn carries the Address written by SetBitLogicAddress.
		/// </summary>
		internal static void SetLogicRelation ( object instance, RelationshipTypeDto value )
		{
			( ( LogicConditionItemDto ) instance ).LogicRelation = value;
		}
		internal static void SetLogicCondition ( object instance, LogicConditionTypeDto value )
		{
			( ( LogicConditionItemDto ) instance ).LogicCondition = value;
		}
		/// <summary>
		/// ConditionModel, BitAddressInfo and IsConditionOn come from
		/// GraphicsVisibilityConditionInfoDto. That is a different type from the
		/// LogicConditionItemDto written by the neighbouring setters, so reads and writes here
		/// target separate objects.
		/// </summary>
		internal static AddressTypeDto GetConditionModel ( object instance )
		{
			return ( ( GraphicsVisibilityConditionInfoDto ) instance ).ConditionModel;
		}
		internal static void SetBitLogic ( object instance, object value )
		{
			( ( LogicConditionItemDto ) instance ).BitLogic = ( BitLogicConditionDto ) value;
		}
		internal static object GetBitLogic ( object instance )
		{
			return ( ( LogicConditionItemDto ) instance ).BitLogic;
		}
		/// <summary>
		/// The value must be an AddressDto. If the object returned by ToNewAddress is passed here,
		/// it must be one, or the cast throws.
		/// </summary>
		internal static void SetBitLogicAddress ( object instance, object value )
		{
			( ( BitLogicConditionDto ) instance ).Address = ( AddressDto ) value;
		}
		internal static object GetBitAddressInfo ( object instance )
		{
			return ( ( GraphicsVisibilityConditionInfoDto ) instance ).BitAddressInfo;
		}
		internal static bool UsesAddressReference ( object instance )
		{
			return ( ( AddressInfoDto ) instance ).UseAddressReference;
		}
		internal static bool UsesOffset ( object instance )
		{
			return ( ( AddressInfoDto ) instance ).UseOffset;
		}
		/// <summary>
		/// Offset is returned whether or not UseOffset is set. Combining the two is left to the
		/// caller.
		/// </summary>
		internal static int GetAddressOffset ( object instance )
		{
			return ( ( AddressInfoDto ) instance ).Offset;
		}
		/// <summary>
		/// The conversion is done by AddressInfoDto.ToNewAddress. This wrapper only casts the
		/// instance and returns the result typed as object.
		/// </summary>
		internal static object ToNewAddress ( object instance )
		{
			return ( ( AddressInfoDto ) instance ).ToNewAddress (  );
		}
		/// <summary>
		/// Returns the stored flag only; no address value is read here to decide it.
		/// </summary>
		internal static bool IsConditionOn ( object instance )
		{
			return ( ( GraphicsVisibilityConditionInfoDto ) instance ).IsConditionOn;
		}
	}
}
