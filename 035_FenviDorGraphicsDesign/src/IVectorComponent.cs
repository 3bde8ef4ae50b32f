namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 图形组件接口.
    /// </summary>
    public interface IVectorComponent
    {
        /// <summary>
        /// 获取组件显示的图形对象是否为图符库中的图符.
        /// </summary>
        bool IsGraphLibraryComponent
        {
            // When true, the graphic comes from the symbol library and pastes may need the library
            // addition.
            get;
        }
    }
}
