/*
 * Declares an attached Guid property named "Id" that any DependencyObject can carry, read and
 * written through the static GetId and SetId pair. The static constructor registers the property
 * before IdProperty can be used, and each new instance is passed to InitializeInstance.
 */
namespace FenviDor.GraphicsDesign
{
    public partial class GrapiscModelExtension
    {
        public static readonly System.Windows.DependencyProperty IdProperty;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Guid GetId(System.Windows.DependencyObject obj)
        {
            // The stored object is unboxed straight to Guid, so a value of any other type causes
            // an InvalidCastException here.
            return (System.Guid)obj.GetValue(IdProperty);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetId(System.Windows.DependencyObject obj, System.Guid value)
        {
            obj.SetValue(IdProperty, value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GrapiscModelExtension()
        {
            InitializeInstance(this);
        }

        static GrapiscModelExtension()
        {
            // The registration uses the name "Id" with this class as owner, and the type argument
            // typeof(System.Guid) limits the values SetId can store.
            IdProperty = System.Windows.DependencyProperty.RegisterAttached("Id", typeof(System.Guid), typeof(GrapiscModelExtension), new System.Windows.UIPropertyMetadata(null));
        }
    }
}
