namespace FenviDor.Hmi.GraphLibrary {
    /// <summary>
    /// The graph library service of a project, as the project's services hand it out; the library
    /// views reach it through IGraphLibraryViewService.
    /// </summary>
    public interface IGraphLibraryService {
    }
}
