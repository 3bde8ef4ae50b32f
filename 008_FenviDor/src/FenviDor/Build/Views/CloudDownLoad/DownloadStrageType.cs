namespace FenviDor.Build.Views.CloudDownLoad
{
    /// <summary>
    /// What a cloud download sends to the boxes; the settings start at the current project.
    /// </summary>
    public enum DownloadStrageType
    {
        CurrentProject,
    }
}
