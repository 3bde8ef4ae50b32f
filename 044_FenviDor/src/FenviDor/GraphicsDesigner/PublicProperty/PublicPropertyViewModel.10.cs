namespace FenviDor.GraphicsDesigner.PublicProperty
{
    public partial class PublicPropertyViewModel : FenviDor.View.DialogScreenBase<PublicPropertyInfo>
    {
    }
}
