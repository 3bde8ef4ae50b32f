/*
 * Editable, serializable sound settings for a component, covering buzzer, timeout, sound and
 * loop-play options, mapped one to one to and from SoundSettingsDto. Every field is copied in both
 * directions regardless of the enabling flags, so a disabled option keeps its values through a
 * save and reload.
 */
using System;
using Csla;
using FenviDor.Components.Common.Sound;
using FenviDor.Hmi.Components.Common.Sound;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Components.Common.Sound
{
    [Serializable]
    public class SoundSettingsData : ReversableBusinessBase<SoundSettingsData>, ISoundSettingsData
    {
        public static readonly PropertyInfo<bool> UseBuzzerProperty = RegisterProperty(c => c.UseBuzzer);

        public bool UseBuzzer
        {
            get { return GetProperty(UseBuzzerProperty); }
            set { SetProperty(UseBuzzerProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseTimeOutProperty = RegisterProperty(c => c.UseTimeOut);

        public bool UseTimeOut
        {
            get { return GetProperty(UseTimeOutProperty); }
            set { SetProperty(UseTimeOutProperty, value); }
        }

        /// <summary>
        /// TimeOutSeconds is not range-checked here and is kept even when UseTimeOut is false. Any
        /// meaning of zero or negative values is left to the code that reads it.
        /// </summary>
        public static readonly PropertyInfo<int> TimeOutSecondsProperty = RegisterProperty(c => c.TimeOutSeconds);

        public int TimeOutSeconds
        {
            get { return GetProperty(TimeOutSecondsProperty); }
            set { SetProperty(TimeOutSecondsProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseSoundProperty = RegisterProperty(c => c.UseSound);

        public bool UseSound
        {
            get { return GetProperty(UseSoundProperty); }
            set { SetProperty(UseSoundProperty, value); }
        }

        /// <summary>
        /// Audio is stored and saved as a Guid, with no check here against any list of sounds.
        /// </summary>
        public static readonly PropertyInfo<Guid> AudioProperty = RegisterProperty(c => c.Audio);

        public Guid Audio
        {
            get { return GetProperty(AudioProperty); }
            set { SetProperty(AudioProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsLoopPlayProperty = RegisterProperty(c => c.IsLoopPlay);

        public bool IsLoopPlay
        {
            get { return GetProperty(IsLoopPlayProperty); }
            set { SetProperty(IsLoopPlayProperty, value); }
        }

        /// <summary>
        /// Property checks are bypassed while loading, so the six assignments run no business rules
        /// or authorization.
        /// </summary>
        public SoundSettingsData(SoundSettingsDto dto)
        {
            using (BypassPropertyChecks)
            {
                UseBuzzer = dto.UseBuzzer;
                UseTimeOut = dto.UseTimeOut;
                TimeOutSeconds = dto.TimeOutSeconds;
                UseSound = dto.UseSound;
                Audio = dto.Audio;
                IsLoopPlay = dto.IsLoopPlay;
            }
        }

        public SoundSettingsDto SaveTo()
        {
            // Each call builds a fresh DTO carrying the current value of each of the six
            // properties.
            return new SoundSettingsDto
                       {
                           UseBuzzer = UseBuzzer,
                           UseTimeOut = UseTimeOut,
                           TimeOutSeconds = TimeOutSeconds,
                           UseSound = UseSound,
                           Audio = Audio,
                           IsLoopPlay = IsLoopPlay
                       };
        }
    }
}
