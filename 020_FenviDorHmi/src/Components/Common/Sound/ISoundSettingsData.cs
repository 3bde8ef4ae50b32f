/*
 * Sound setting: a flag to use sound and the Guid of its audio entry.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Audio;

namespace FenviDor.Hmi.Components.Common.Sound
{
    public interface ISoundSettingsData
    {
        bool UseSound{ get;}
        System.Guid Audio{ get;}
    }
}
