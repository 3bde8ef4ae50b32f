namespace FenviDor.Hmi.Audio
{
    /// <summary>
    /// The audio library service of a project, as the project's services hand it out.
    /// </summary>
    public interface IAudioService : IReadonlyAudioService
    {
    }
}
