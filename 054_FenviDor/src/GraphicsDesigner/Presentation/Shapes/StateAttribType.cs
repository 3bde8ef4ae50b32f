namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of StateAttribTypeDto; the converters map the two by member name.
    /// </summary>
    public enum StateAttribType
    {
        ListingAndCheckBox,
        DropDownListing,
        Text,
        Graphics,
        Bit
    }
}
