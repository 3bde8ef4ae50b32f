/*
 * Pairs a database operation switch with GUI import and export settings from the recipe query
 * namespace.
 */
namespace FenviDor.Hmi.Components.Parts.DbOperation
{
    using Components.Parts.Recipe.Query;

    /// <summary>
    ///     表示数据库操作组件的接口。
    /// </summary>
    public interface IDbOperation
    {
        bool UseDbOpeartion { get; }

        IGuiImport GuiImport { get; }

        IGuiExport GuiExport { get; }
    }
}
