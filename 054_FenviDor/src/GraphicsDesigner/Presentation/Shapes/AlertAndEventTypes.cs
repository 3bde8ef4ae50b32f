namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of AlertAndEventTypesDto; the converters map the two by member name.
    /// </summary>
    public enum AlertAndEventTypes
    {
        EventIndex,
        RowNo = 99,
        EventNo = 100,
        EventGroup = 101,
        EventLevel = 102,
        EventOccurDate = 103,
        EventOccurTime = 104,
        EventStatus = 105,
        EventOccurCount = 106,
        EventContent = 107,
        TriggerStatus = 108,
        ConfirmStatus = 109,
        RestoreDate = 110,
        RestoreTime = 111,
        ConfirmDate = 112,
        ConfirmTime = 113,
        ContinuedTime = 114,
        // Column types of older files that 045's AlertAndEventNormalModel upgrades (ConfirmMethod becomes ConfirmationType).
        ConfirmMethod = 115,
        ConfirmationType = 116,
        MultiColumnContinuedTime = 117,
        TriggerValue,
        ResumeValue
    }
}
