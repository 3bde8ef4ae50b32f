// The build mode ids for DecompileService, which compares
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
