namespace TableResize
{
    using ICSharpCode.WpfDesign.Extensions;
    using FenviDor.GraphicsDesigner.Extensions.Resize;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    /// <summary>
    /// Represents the thumb that used to changing width and height of table element.
    /// </summary>
    [ExtensionFor(typeof(Table), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    internal class TableResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TableResizeThumbExtension"/> class.
        /// </summary>
        public TableResizeThumbExtension()
            : base(true, true)
        {
        }
        #endregion
    }
}
