namespace FenviDor.Hmi
{
    /// <summary>
    /// Model side of TitleSettingTypeDto; the converters map the two by member name.
    /// </summary>
    public enum TitleSettingType
    {
        TextLib,
        Label
    }
}
