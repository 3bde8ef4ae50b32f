/*
 * Selects the sound source: the buzzer or a selected audio.
 */
namespace FenviDor.Hmi.Configurations
{
    public enum AudioType
    {
        Buzzer,
        SelectAudio
    }
}
