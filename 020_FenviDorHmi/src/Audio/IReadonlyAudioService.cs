/*
 * Read-only lookup that reports whether an audio entry exists for a Guid.
 */
using System;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Audio
{
    public interface IReadonlyAudioService
    {
        bool Exists(Guid id);
    }
}
