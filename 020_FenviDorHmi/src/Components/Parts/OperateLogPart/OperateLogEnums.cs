/*
 * Enumerations for the operation-log part: query kind, sort order, date and time layout, and log
 * column or category types.
 */
namespace FenviDor.Hmi.Components.Parts.OperateLogPart
{
	#region OperateLogQueryType
	public enum OperateLogQueryType
	{
		ByDate = 0,
		ByTimeRange = 1,
		ByOrder = 2,
		ByUsername = 3,
		RegisterControl = 4,
		// Read by 027's operation-log query page (searched like a user name); another version's name with no plain pairing.
		CustomString = 5
	}
	#endregion

	#region SortOrder
	public enum SortOrder
	{
		Ascending = 0,

		Descending = 1
	}
	#endregion

	#region DateFormat
	public enum DateFormat
	{
		Date_Month_Year = 0,

		Month_Date_Year = 1,

		Year_Month_Date = 2,
		/// <summary>
		/// NotDisplay has no explicit value, so it takes 3, the next value after Year_Month_Date =
		/// 2.
		/// </summary>
		NotDisplay
	}
	#endregion

	#region DateTimeSplit
	public enum DateTimeSplit
	{
		Slash = 0,

		Line = 1,

		Dot = 2
	}
	#endregion

	#region TimeFormat
	public enum TimeFormat
	{
		Hour_Min_Second_Millisecond = 0,

		Hour_Min_Second = 1,

		Hour_Min = 2,
		/// <summary>
		/// NotDisplay takes 3 implicitly, following Hour_Min = 2.
		/// </summary>
		NotDisplay
	}
	#endregion

	#region OperateLogTypes
	public enum OperateLogTypes
	{
		/// <summary>
		/// No member has an explicit value, so SequenceId is 0 and each later member is one more,
		/// up to AlarmAffect at 23. Inserting a member mid-list renumbers every member after it.
		/// </summary>
		SequenceId,

		Date,

		Time,

		UserName,

		OperLog,

		RowNo,

		WindowNo,

		Action,

		Information,

		ControlName,

		Address,
		WindowName,
		User,
		All,
		Device,
		RecipeSet,
		ParamSet,
		FileLink,
		Sample,
		Alarm,
		AlarmShield,
		FileSave,
		AlarmWarning,
		AlarmAffect
	}
	#endregion
}
