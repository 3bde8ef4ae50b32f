namespace FenviDor.GraphicsDesigner.Controls
{
    public enum ResizeType
    {
        /// <summary>
        /// only one   item selected.
        /// </summary>
        SingleSelection,

        /// <summary>
        /// Selection of a group treated as one unit.
        /// </summary>
        GroupSelection,

        /// <summary>
        /// 多选状态
        /// </summary>
        MultipleSelection,

        /// <summary>
        /// Selection while editing an element's contents.
        /// </summary>
        EditSelection
    }
}
