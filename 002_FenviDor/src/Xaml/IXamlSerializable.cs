namespace FenviDor.Xaml
{
    /// <summary>
    /// Marks a type that the designer's XAML schema context writes and reads through its
    /// registered properties (see DefaultXamlSchemaContext).
    /// </summary>
    public interface IXamlSerializable
    {
    }
}
