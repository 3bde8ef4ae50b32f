namespace FenviDor.Components.Parts.MeterPart
{
    /// <summary>
    /// The eight needle styles of a meter, in the order of their preview images; the value is the
    /// meter's style index (the needle style the meter model stores as a number).
    /// </summary>
    public enum NeedleStyle
    {
        NeedleStyle1,
        NeedleStyle2,
        NeedleStyle3,
        NeedleStyle4,
        NeedleStyle5,
        NeedleStyle6,
        NeedleStyle7,
        NeedleStyle8
    }
}
