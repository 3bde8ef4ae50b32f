namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of StateAttribTypeDto; the converters map the two by member name.
    /// </summary>
    public enum StateAttribType
    {
        ListingAndCheckBox,
        DropDownListing,
        // Read by 045's ComponentSizeLimtFactory (the selector's text and graphics states).
        Text,
        Graphics,
        Bit
    }
}
