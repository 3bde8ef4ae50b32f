/*
 * Holds the buzzer and sound options of a component as a CSLA object: buzzer use, an optional
 * timeout in seconds, whether a sound plays, which audio id and whether it loops. Load copies
 * every value from SoundSettingsData with checks bypassed, so no rule runs while loading.
 * Validation lives in AudioRule on Audio. A Dependency rule reruns it whenever UseSound changes,
 * so switching sound on or off updates the audio error at once. CheckRules lets a caller run all
 * rules on demand, for example to show errors for freshly loaded data.
 */
#region usings

using System;
using System.Runtime.CompilerServices;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Infrastructure;
using FenviDor.HMI;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.Sound;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Services;
using FenviDor.Model;

#endregion

namespace FenviDor.Hmi.Components.Common.Sound
{
    public class SoundSettingsInfo : DataModelBase<SoundSettingsInfo, SoundSettingsData>
    {
        #region Fields

        private readonly IDependencyResolver _resolver;
        public static readonly PropertyInfo<bool> UseBuzzerProperty = RegisterProperty<bool>(c => c.UseBuzzer);
        public static readonly PropertyInfo<bool> UseTimeOutProperty = RegisterProperty<bool>(c => c.UseTimeOut);
        public static readonly PropertyInfo<int> TimeOutSecondsProperty = RegisterProperty<int>(c => c.TimeOutSeconds);

        public static readonly PropertyInfo<bool> UseSoundProperty = RegisterProperty<bool>(c => c.UseSound);

        /// <summary>
        /// Id of an audio file in the current project's audio library; Guid.Empty means none is
        /// chosen.
        /// </summary>
        public static readonly PropertyInfo<Guid> AudioProperty = RegisterProperty<Guid>(c => c.Audio);

        public static readonly PropertyInfo<bool> IsLoopPlayProperty = RegisterProperty<bool>(c => c.IsLoopPlay);

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SoundSettingsInfo"/> class.
        /// </summary>
        /// <param name="resolver"></param>
        public SoundSettingsInfo([NotNull]IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        #endregion

        #region Public Properties

        public bool UseBuzzer
        {
            get { return GetProperty(UseBuzzerProperty); }
            set { SetProperty(UseBuzzerProperty, value); }
        }

        public bool UseTimeOut
        {
            get { return GetProperty(UseTimeOutProperty); }
            set { SetProperty(UseTimeOutProperty, value); }
        }

        public int TimeOutSeconds
        {
            get { return GetProperty(TimeOutSecondsProperty); }
            set { SetProperty(TimeOutSecondsProperty, value); }
        }

        public bool UseSound
        {
            get { return GetProperty(UseSoundProperty); }
            set { SetProperty(UseSoundProperty, value); }
        }

        public Guid Audio
        {
            get { return GetProperty(AudioProperty); }
            set { SetProperty(AudioProperty, value); }
        }

        /// <summary>
        /// 是否循环播放
        /// </summary>
        public bool IsLoopPlay
        {
            get { return GetProperty(IsLoopPlayProperty); }
            set { SetProperty(IsLoopPlayProperty, value); }
        }

        #endregion

        #region Method

        public SoundSettingsInfo Load([NotNull]SoundSettingsData data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            using (BypassPropertyChecks)
            {
                UseBuzzer = data.UseBuzzer;
                UseTimeOut = data.UseTimeOut;
                TimeOutSeconds = data.TimeOutSeconds;
                UseSound = data.UseSound;
                Audio = data.Audio;
                IsLoopPlay = data.IsLoopPlay;
            }
            return this;
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            //规则
            BusinessRules.AddRule(new AudioRule());
            // Makes a change to UseSound rerun the rules attached to Audio, because AudioRule's
            // result depends on UseSound.
            BusinessRules.AddRule(new Dependency(UseSoundProperty, AudioProperty));
        }

        /// <summary>
        /// Validates Audio only while UseSound is on, with the checks in this order. An empty id
        /// asks the user to choose an audio. An id unknown to the current project's audio service
        /// gives the audio error, and so does one whose file path is empty or points to a missing
        /// file. The first failing check adds its error and stops.
        /// </summary>
        private class AudioRule : PropertyRule
        {

            public AudioRule()
                : base(AudioProperty)
            {

            }

            protected override void Execute(RuleContext context)
            {
                var target = (SoundSettingsInfo)context.Target;
                if (!target.UseSound)
                {
                    return;
                }
                if (target.Audio == Guid.Empty)
                {
                    context.AddErrorResult(ControlSettingsPropertyChecker.GetChooseAnAudioError());
                    return;
                }

                // Checked before the file lookup, so an id removed from the project is reported
                // without touching the file system.
                if (!HmiServices.ProjectService.CurrentProject.Services.AudioService.Exists(target.Audio))
                {
                    context.AddErrorResult(ControlSettingsPropertyChecker.GetAudioError());
                    return;
                }

                var filePath = AppService.Invoke<string>("HMI.GetHMIAudioFilePathById", target.Audio);
                if (string.IsNullOrEmpty(filePath) || !new System.IO.FileInfo(filePath).Exists)
                {
                    context.AddErrorResult(ControlSettingsPropertyChecker.GetAudioError());
                }
            }
        }

        /// <summary>
        /// Runs every rule of this object, including AudioRule, so errors appear even for data that
        /// Load set with checks bypassed.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        #endregion
    }
}
