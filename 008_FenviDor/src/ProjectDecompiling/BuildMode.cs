// Written for the build: BuildMode is declared nowhere in the sources. DecompileService compares
// FsProjectService.ProjectBuildModeId with (int)BuildMode.Release where the other version of the service
// (Decompilation/DecompileService.cs) compares it with 0, the id of the project's own build.
namespace ProjectDecompiling
{
    /// <summary>
    /// The project's build mode ids (FsProjectService.ProjectBuildModeId).
    /// </summary>
    internal enum BuildMode
    {
        Release = 0
    }
}
