namespace FenviDor.Build.Views.CloudDownLoad
{
    /// <summary>
    /// The server's answer for one box password: Success lets the box be downloaded to.
    /// </summary>
    public enum ServerPasswordCheckState
    {
        Success,
        Failure,
    }
}
