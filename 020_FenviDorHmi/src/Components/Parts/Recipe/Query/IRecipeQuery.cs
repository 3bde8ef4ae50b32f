/*
 * Recipe GUI settings split into three features: query, export and import. Each has its own Use
 * flag and a trigger address. Query adds control, search, keyword, extension and parameter
 * addresses. Export adds a location type with a position address, a sub-directory given as a flag,
 * an address and a string, progress, a custom file name, and a password flag with a string. Import
 * adds a path address and progress.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
namespace FenviDor.Hmi.Components.Parts.Recipe.Query
{
    public interface IRecipeQuery
    {
        IGuiQuery GuiQuery { get; }

        IGuiExport GuiExport { get; }

        IGuiImport GuiImport { get; }
    }

    public interface IGuiQuery
    {
        bool UseQuery { get; }

        SearchType QureyType { get; }

        INewAddress ControlAddress { get; }

        INewAddress TriggerAddress { get; }

        INewAddress SearchAddress { get; }

        INewAddress KeywordSearchAddress { get; }

        INewAddress SearchExtensionAddress { get; }

        INewAddress ParameterAddress { get; }
    }

    public interface IGuiExport
    {
        bool UseExport { get; }

        INewAddress TriggerAddress { get; }

        CSVExportLocationType LocationType { get; }

        INewAddress PositionAddress { get; }

        bool UseRegSubDir { get; }

        INewAddress SubDirAddress { get; }

        string SubDir { get; }

        bool UseProgress { get; }

        INewAddress ProgressAddress { get; }

        bool UseCustomFileName { get; }

        INewAddress CustomFileNameAddress { get; }

        bool UsePassword { get; }

        string Password { get; }
    }

    public interface IGuiImport
    {
        bool UseImport { get; }

        INewAddress TriggerAddress { get; }

        INewAddress PathAddress { get; }

        bool UseProgress { get; }

        INewAddress ProgressAddress { get; }
    }
}
