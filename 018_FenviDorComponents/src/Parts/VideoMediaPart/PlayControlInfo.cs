/*
 * Holds the play-control settings of a video media part as a CSLA child business object: flags for
 * repeat, autoplay, the built-in play button, time display and fullscreen, plus six child
 * AddressInfo objects used when those features are driven by registers. Instances come from
 * CreateAsChild, which fills in defaults, or from FetchAsChild, which copies a PlayControlInfoDto
 * in; Save copies the state back into a dto. Lambda rules mark an address as an error when the
 * flags that enable it are on and it is empty, and Dependency rules re-run those checks when a
 * flag changes. Init subscribes to each address's PropertyChanged so that edits inside an address
 * also reach the rules, and it is called after creation, fetch and deserialization.
 */
using System;
using System.ComponentModel;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.VideoMediaPart;
using FenviDor.Hmi.Formula;
using FenviDor.Model;
using FenviDor.Models.HMI;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.VideoMediaPart
{
    /// <summary>
    /// Every setting is a registered CSLA managed property, so SetProperty drives change
    /// notification, dirty tracking and the rules attached in AddAusinessRules; the dto holds the
    /// persisted form.
    /// </summary>
    [Serializable]
    public class PlayControlInfo : XmlModelBase<PlayControlInfo>
    {
        #region Property

        /// <summary>
        /// The enum is converted with FromDto and ToDto on the way in and out, so the dto does not
        /// share this enum type.
        /// </summary>
        public static readonly PropertyInfo<MediaPlayerRepeatMode> RepeatModeProperty =
            RegisterProperty<MediaPlayerRepeatMode>(c => c.RepeatMode);

        public MediaPlayerRepeatMode RepeatMode
        {
            get { return GetProperty(RepeatModeProperty); }
            set { SetProperty(RepeatModeProperty, value); }
        }

        public static readonly PropertyInfo<bool> StopAfterPlayedAllProperty =
            RegisterProperty<bool>(c => c.StopAfterPlayedAll);

        public bool StopAfterPlayedAll
        {
            get { return GetProperty(StopAfterPlayedAllProperty); }
            set { SetProperty(StopAfterPlayedAllProperty, value); }
        }

        /// <summary>
        /// Turning this on makes RepeatModeControlBitAddress required; the Dependency rule re-runs
        /// that address check whenever this flag changes.
        /// </summary>
        public static readonly PropertyInfo<bool> RepeatModeFromRegisterProperty =
            RegisterProperty<bool>(c => c.RepeatModeFromRegister);

        public bool RepeatModeFromRegister
        {
            get { return GetProperty(RepeatModeFromRegisterProperty); }
            set { SetProperty(RepeatModeFromRegisterProperty, value); }
        }

        /// <summary>
        /// Registered as a child relationship, so the address object's own state counts as part of
        /// this object's state. Like the other five address properties, it has a private setter, so
        /// it is only replaced during create or fetch, and callers edit the existing instance in
        /// place.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> RepeatModeControlBitAddressProperty =
            RegisterProperty<AddressInfo>(c => c.RepeatModeControlBitAddress, RelationshipTypes.Child);

        public AddressInfo RepeatModeControlBitAddress
        {
            get { return GetProperty(RepeatModeControlBitAddressProperty); }
            private set { SetProperty(RepeatModeControlBitAddressProperty, value); }
        }

        public static readonly PropertyInfo<bool> StartPlayingWhenWindowOpenedProperty =
            RegisterProperty<bool>(c => c.StartPlayingWhenWindowOpened);

        public bool StartPlayingWhenWindowOpened
        {
            get { return GetProperty(StartPlayingWhenWindowOpenedProperty); }
            set { SetProperty(StartPlayingWhenWindowOpenedProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseBuiltinPlayButtonProperty =
            RegisterProperty<bool>(c => c.UseBuiltinPlayButton);

        public bool UseBuiltinPlayButton
        {
            get { return GetProperty(UseBuiltinPlayButtonProperty); }
            set { SetProperty(UseBuiltinPlayButtonProperty, value); }
        }

        public static readonly PropertyInfo<bool> DisplayTimeProperty =
            RegisterProperty<bool>(c => c.DisplayTime);

        public bool DisplayTime
        {
            get { return GetProperty(DisplayTimeProperty); }
            set { SetProperty(DisplayTimeProperty, value); }
        }

        public static readonly PropertyInfo<DisplayTimeMode> DisplayTimeModeProperty =
            RegisterProperty<DisplayTimeMode>(c => c.DisplayTimeMode);

        public DisplayTimeMode DisplayTimeMode
        {
            get { return GetProperty(DisplayTimeModeProperty); }
            set { SetProperty(DisplayTimeModeProperty, value); }
        }

        /// <summary>
        /// Master switch for the four register-driven playback addresses: their rules report an
        /// error only while this is true and the feature's own Use flag is also true.
        /// </summary>
        public static readonly PropertyInfo<bool> ControlPlayerUsingRegisterProperty =
            RegisterProperty<bool>(c => c.ControlPlayerUsingRegister);

        public bool ControlPlayerUsingRegister
        {
            get { return GetProperty(ControlPlayerUsingRegisterProperty); }
            set { SetProperty(ControlPlayerUsingRegisterProperty, value); }
        }

        public static readonly PropertyInfo<bool> UsePlayControlProperty =
            RegisterProperty<bool>(c => c.UsePlayControl);

        public bool UsePlayControl
        {
            get { return GetProperty(UsePlayControlProperty); }
            set { SetProperty(UsePlayControlProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> PlayControlAddressProperty =
            RegisterProperty<AddressInfo>(c => c.PlayControlAddress, RelationshipTypes.Child);

        public AddressInfo PlayControlAddress
        {
            get { return GetProperty(PlayControlAddressProperty); }
            private set { SetProperty(PlayControlAddressProperty, value); }
        }

        public static readonly PropertyInfo<bool> UsePlayTimeProperty =
            RegisterProperty<bool>(c => c.UsePlayTime);

        public bool UsePlayTime
        {
            get { return GetProperty(UsePlayTimeProperty); }
            set { SetProperty(UsePlayTimeProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> PlayTimeAddressProperty =
            RegisterProperty<AddressInfo>(c => c.PlayTimeAddress, RelationshipTypes.Child);

        public AddressInfo PlayTimeAddress
        {
            get { return GetProperty(PlayTimeAddressProperty); }
            private set { SetProperty(PlayTimeAddressProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseRemainingTimeProperty =
            RegisterProperty<bool>(c => c.UseRemainingTime);

        public bool UseRemainingTime
        {
            get { return GetProperty(UseRemainingTimeProperty); }
            set { SetProperty(UseRemainingTimeProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> RemainingTimeAddressProperty =
            RegisterProperty<AddressInfo>(c => c.RemainingTimeAddress, RelationshipTypes.Child);

        public AddressInfo RemainingTimeAddress
        {
            get { return GetProperty(RemainingTimeAddressProperty); }
            private set { SetProperty(RemainingTimeAddressProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseJumpToTimeProperty =
            RegisterProperty<bool>(c => c.UseJumpToTime);

        public bool UseJumpToTime
        {
            get { return GetProperty(UseJumpToTimeProperty); }
            set { SetProperty(UseJumpToTimeProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> JumpToTimeAddressProperty =
            RegisterProperty<AddressInfo>(c => c.JumpToTimeAddress, RelationshipTypes.Child);

        public AddressInfo JumpToTimeAddress
        {
            get { return GetProperty(JumpToTimeAddressProperty); }
            private set { SetProperty(JumpToTimeAddressProperty, value); }
        }

        /// <summary>
        /// Unlike the playback addresses, the fullscreen and repeat-mode addresses do not depend on
        /// ControlPlayerUsingRegister; each has its own single enabling flag.
        /// </summary>
        public static readonly PropertyInfo<bool> ToggleFullscreenByDoubleClickProperty =
            RegisterProperty<bool>(c => c.ToggleFullscreenByDoubleClick);

        public bool ToggleFullscreenByDoubleClick
        {
            get { return GetProperty(ToggleFullscreenByDoubleClickProperty); }
            set { SetProperty(ToggleFullscreenByDoubleClickProperty, value); }
        }

        public static readonly PropertyInfo<bool> ToggleFullscreenByRegisterProperty =
            RegisterProperty<bool>(c => c.ToggleFullscreenByRegister);

        public bool ToggleFullscreenByRegister
        {
            get { return GetProperty(ToggleFullscreenByRegisterProperty); }
            set { SetProperty(ToggleFullscreenByRegisterProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> FullscreenControlBitAddressProperty =
            RegisterProperty<AddressInfo>(c => c.FullscreenControlBitAddress, RelationshipTypes.Child);

        public AddressInfo FullscreenControlBitAddress
        {
            get { return GetProperty(FullscreenControlBitAddressProperty); }
            private set { SetProperty(FullscreenControlBitAddressProperty, value); }
        }
        
        #endregion

        /// <summary>
        /// Private so that instances are made only through CreateAsChild and FetchAsChild, which go
        /// through the data portal and run Child_Create or Child_Fetch.
        /// </summary>
        private PlayControlInfo()
        {
        }

        public static PlayControlInfo CreateAsChild()
        {
            return DataPortal.CreateChild<PlayControlInfo>();
        }

        /// <summary>
        /// Each Lambda rule is attached to an address property but reads flags held on other
        /// properties, so the Dependency rules at the end are what make a flag change re-check the
        /// address.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            BusinessRules.AddRule(new Lambda(RepeatModeControlBitAddressProperty, c =>
            {
                var target = (PlayControlInfo) c.Target;
                // Example: RepeatModeFromRegister true with an empty address gives an error on
                // RepeatModeControlBitAddress; once the flag is false, the address may stay empty.
                if (target.RepeatModeFromRegister && target.RepeatModeControlBitAddress.IsEmpty) {
                    c.AddErrorResult(RepeatModeControlBitAddressProperty, StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.PlayControlInfo.PleaseChooseAnAddress}"));
                }
            }));
            BusinessRules.AddRule(new Lambda(PlayControlAddressProperty, c => {
                var target = (PlayControlInfo) c.Target;
                // Three conditions must all hold. With ControlPlayerUsingRegister true,
                // UsePlayControl true and an empty address, the error is raised; if either flag is
                // false, no error is raised whatever the address holds. The next three rules
                // follow the same pattern for their own feature flag.
                if (target.ControlPlayerUsingRegister && target.UsePlayControl && target.PlayControlAddress.IsEmpty) {
                    c.AddErrorResult(PlayControlAddressProperty, StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.PlayControlInfo.PleaseChooseAnAddress}"));
                }
            }));
            BusinessRules.AddRule(new Lambda(PlayTimeAddressProperty, c => {
                var target = (PlayControlInfo) c.Target;
                if (target.ControlPlayerUsingRegister && target.UsePlayTime && target.PlayTimeAddress.IsEmpty) {
                    c.AddErrorResult(PlayTimeAddressProperty, StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.PlayControlInfo.PleaseChooseAnAddress}"));
                }
            }));
            BusinessRules.AddRule(new Lambda(RemainingTimeAddressProperty, c => {
                var target = (PlayControlInfo) c.Target;
                if (target.ControlPlayerUsingRegister && target.UseRemainingTime && target.RemainingTimeAddress.IsEmpty) {
                    c.AddErrorResult(RemainingTimeAddressProperty, StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.PlayControlInfo.PleaseChooseAnAddress}"));
                }
            }));
            BusinessRules.AddRule(new Lambda(JumpToTimeAddressProperty, c => {
                var target = (PlayControlInfo) c.Target;
                if (target.ControlPlayerUsingRegister && target.UseJumpToTime && target.JumpToTimeAddress.IsEmpty) {
                    c.AddErrorResult(JumpToTimeAddressProperty, StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.PlayControlInfo.PleaseChooseAnAddress}"));
                }
            }));
            BusinessRules.AddRule(new Lambda(FullscreenControlBitAddressProperty, c =>
            {
                var target = (PlayControlInfo) c.Target;
                if (target.ToggleFullscreenByRegister && target.FullscreenControlBitAddress.IsEmpty) {
                    c.AddErrorResult(FullscreenControlBitAddressProperty, StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.PlayControlInfo.PleaseChooseAnAddress}"));
                }
            }));

            // When ControlPlayerUsingRegister changes, the rules of all four register-driven
            // playback addresses run again, so their errors appear or clear together.
            BusinessRules.AddRule(new Dependency(ControlPlayerUsingRegisterProperty, PlayControlAddressProperty, PlayTimeAddressProperty, JumpToTimeAddressProperty, RemainingTimeAddressProperty));
            // Each per-feature flag re-checks only its own address.
            BusinessRules.AddRule(new Dependency(UsePlayControlProperty, PlayControlAddressProperty));
            BusinessRules.AddRule(new Dependency(UsePlayTimeProperty, PlayTimeAddressProperty));
            BusinessRules.AddRule(new Dependency(UseRemainingTimeProperty, RemainingTimeAddressProperty));
            BusinessRules.AddRule(new Dependency(UseJumpToTimeProperty, JumpToTimeAddressProperty));
            BusinessRules.AddRule(new Dependency(RepeatModeFromRegisterProperty, RepeatModeControlBitAddressProperty));
            BusinessRules.AddRule(new Dependency(ToggleFullscreenByRegisterProperty, FullscreenControlBitAddressProperty));
        }

        /// <summary>
        /// A change made inside the child address does not go through SetProperty on this object,
        /// so without this handler the rule on FullscreenControlBitAddressProperty would not see
        /// the edit. The handler passes this object's own property to CheckRulesAndNotifyChanged.
        /// The five handlers below do the same for their addresses.
        /// </summary>
        private void FullscreenControlBitAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(FullscreenControlBitAddressProperty);
        }

        private void JumpToTimeAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(JumpToTimeAddressProperty);
        }

        private void RemainingTimeAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(RemainingTimeAddressProperty);
        }

        private void PlayTimeAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(PlayTimeAddressProperty);
        }

        private void PlayControlAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(PlayControlAddressProperty);
        }

        private void RepeatModeControlBitAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(RepeatModeControlBitAddressProperty);
        }

        /// <summary>
        /// The body runs inside BypassPropertyChecks so that setting defaults does not trigger rule
        /// checks one at a time.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // Only these three flags default to true; every other flag keeps its default of
                // false and the enums keep their default values.
                StartPlayingWhenWindowOpened = true;
                UseBuiltinPlayButton = true;
                DisplayTime = true;
                // Each address is given a type that matches its use: Bit for the repeat-mode,
                // play-control and fullscreen switches, and Word for play time, remaining time and
                // jump-to-time. Child_Fetch uses the same types when the dto has no address.
                RepeatModeControlBitAddress = AddressInfo.CreateAsChild();
                RepeatModeControlBitAddress.AddressType = AddressType.Bit;
                PlayControlAddress = AddressInfo.CreateAsChild();
                PlayControlAddress.AddressType = AddressType.Bit;
                PlayTimeAddress = AddressInfo.CreateAsChild();
                PlayTimeAddress.AddressType = AddressType.Word;
                RemainingTimeAddress = AddressInfo.CreateAsChild();
                RemainingTimeAddress.AddressType = AddressType.Word;
                JumpToTimeAddress = AddressInfo.CreateAsChild();
                JumpToTimeAddress.AddressType = AddressType.Word;
                FullscreenControlBitAddress = AddressInfo.CreateAsChild();
                FullscreenControlBitAddress.AddressType = AddressType.Bit;

                // Init has to run after all six addresses exist, because it subscribes to events
                // on each of them.
                this.Init();
            }
            // This runs after the defaults are in place, so the base call sees the filled-in
            // addresses.
            base.Child_Create();
        }

        /// <summary>
        /// Called explicitly at the end of Child_Fetch, so the event handlers are wired to the
        /// newly fetched addresses.
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();
            this.Init();
        }

        /// <summary>
        /// Handlers are wired again after deserialization, so a deserialized instance gets the same
        /// subscriptions as a created or fetched one.
        /// </summary>
        protected override void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            base.OnDeserialized(context);

            this.Init();
        }

        /// <summary>
        /// Every method that creates an instance calls this once all addresses have been assigned.
        /// Adding a new child address means adding a handler here and a matching PropertyChanged
        /// method above.
        /// </summary>
        private void Init()
        {
            RepeatModeControlBitAddress.PropertyChanged += RepeatModeControlBitAddress_PropertyChanged;
            PlayControlAddress.PropertyChanged += PlayControlAddress_PropertyChanged;
            PlayTimeAddress.PropertyChanged += PlayTimeAddress_PropertyChanged;
            RemainingTimeAddress.PropertyChanged += RemainingTimeAddress_PropertyChanged;
            JumpToTimeAddress.PropertyChanged += JumpToTimeAddress_PropertyChanged;
            FullscreenControlBitAddress.PropertyChanged += FullscreenControlBitAddress_PropertyChanged;
        }

        /// <summary>
        /// A null dto reaches Child_Fetch, which rejects it with ArgumentNullException.
        /// </summary>
        public static PlayControlInfo FetchAsChild(PlayControlInfoDto playControlInfoDto)
        {
            return DataPortal.FetchChild<PlayControlInfo>(playControlInfoDto);
        }

        [System.Reflection.Obfuscation]
        private void Child_Fetch(PlayControlInfoDto playControlInfoDto)
        {
            if (playControlInfoDto == null) {
                throw new ArgumentNullException("playControlInfoDto");
            }

            // Values are loaded with property checks bypassed, so the rules do not run for each
            // assignment while the object is only partly filled.
            using (BypassPropertyChecks)
            {
                // Scalar fields are copied one to one. Each address is either fetched from its
                // nested dto or replaced by a fresh empty address of the same type that
                // Child_Create uses.
                RepeatMode = playControlInfoDto.RepeatMode.FromDto();
                StopAfterPlayedAll = playControlInfoDto.StopAfterPlayedAll;
                RepeatModeFromRegister = playControlInfoDto.RepeatModeFromRegister;
                // When the dto has no address, a default address of the same type as in
                // Child_Create is assigned, so Init and the rules never meet a null.
                if (playControlInfoDto.RepeatModeControlBitAddress != null) {
                    RepeatModeControlBitAddress = AddressInfo.FetchAsChild(playControlInfoDto.RepeatModeControlBitAddress);
                } else {
                    RepeatModeControlBitAddress = AddressInfo.CreateAsChild();
                    RepeatModeControlBitAddress.AddressType = AddressType.Bit;
                }
                StartPlayingWhenWindowOpened = playControlInfoDto.StartPlayingWhenWindowOpened;
                UseBuiltinPlayButton = playControlInfoDto.UseBuiltinPlayButton;
                DisplayTime = playControlInfoDto.DisplayTime;
                DisplayTimeMode = playControlInfoDto.DisplayTimeMode.FromDto();
                ControlPlayerUsingRegister = playControlInfoDto.ControlPlayerUsingRegister;
                UsePlayControl = playControlInfoDto.UsePlayControl;
                if (playControlInfoDto.PlayControlAddress != null) {
                    PlayControlAddress = AddressInfo.FetchAsChild(playControlInfoDto.PlayControlAddress);
                } else {
                    PlayControlAddress = AddressInfo.CreateAsChild();
                    PlayControlAddress.AddressType = AddressType.Bit;
                }
                UsePlayTime = playControlInfoDto.UsePlayTime;
                if (playControlInfoDto.PlayTimeAddress != null) {
                    PlayTimeAddress = AddressInfo.FetchAsChild(playControlInfoDto.PlayTimeAddress);
                } else {
                    PlayTimeAddress = AddressInfo.CreateAsChild();
                    PlayTimeAddress.AddressType = AddressType.Word;
                }
                UseRemainingTime = playControlInfoDto.UseRemainingTime;
                if (playControlInfoDto.RemainingTimeAddress != null) {
                    RemainingTimeAddress = AddressInfo.FetchAsChild(playControlInfoDto.RemainingTimeAddress);
                } else {
                    RemainingTimeAddress = AddressInfo.CreateAsChild();
                    RemainingTimeAddress.AddressType = AddressType.Word;
                }
                UseJumpToTime = playControlInfoDto.UseJumpToTime;
                if (playControlInfoDto.JumpToTimeAddress != null) {
                    JumpToTimeAddress = AddressInfo.FetchAsChild(playControlInfoDto.JumpToTimeAddress);
                } else {
                    JumpToTimeAddress = AddressInfo.CreateAsChild();
                    JumpToTimeAddress.AddressType = AddressType.Word;
                }
                ToggleFullscreenByDoubleClick = playControlInfoDto.ToggleFullscreenByDoubleClick;
                ToggleFullscreenByRegister = playControlInfoDto.ToggleFullscreenByRegister;
                if (playControlInfoDto.FullscreenControlBitAddress != null) {
                    FullscreenControlBitAddress = AddressInfo.FetchAsChild(playControlInfoDto.FullscreenControlBitAddress);
                } else {
                    FullscreenControlBitAddress = AddressInfo.CreateAsChild();
                    FullscreenControlBitAddress.AddressType = AddressType.Bit;
                }
            }
            // OnFetched runs after the bypass block ends, and it wires the address handlers
            // through Init.
            this.OnFetched();
        }

        /// <summary>
        /// Writes into a dto that the caller supplies instead of returning a new one. Nested
        /// address dtos that already exist are reused and filled in place; missing ones are created
        /// first.
        /// </summary>
        public void Save(PlayControlInfoDto playControlInfoDto)
        {
            if (playControlInfoDto == null) {
                throw new ArgumentNullException("playControlInfoDto");
            }

            // Enums go through ToDto, which mirrors the FromDto calls in Child_Fetch, so a save
            // followed by a fetch round-trips the values.
            playControlInfoDto.RepeatMode = RepeatMode.ToDto();
            playControlInfoDto.StopAfterPlayedAll = StopAfterPlayedAll;
            playControlInfoDto.RepeatModeFromRegister = RepeatModeFromRegister;
            // After create or fetch the address is never null. The check only skips writing, so a
            // dto that is missing this nested address stays without it.
            if (RepeatModeControlBitAddress != null) {
                if (playControlInfoDto.RepeatModeControlBitAddress == null) {
                    playControlInfoDto.RepeatModeControlBitAddress =
                        new AddressInfoDto();
                }
                // The child address writes its own fields into the nested dto; this class does not
                // copy address details itself.
                RepeatModeControlBitAddress.Save(playControlInfoDto.RepeatModeControlBitAddress);
            }
            playControlInfoDto.StartPlayingWhenWindowOpened = StartPlayingWhenWindowOpened;
            playControlInfoDto.UseBuiltinPlayButton = UseBuiltinPlayButton;
            playControlInfoDto.DisplayTime = DisplayTime;
            playControlInfoDto.DisplayTimeMode = DisplayTimeMode.ToDto();
            playControlInfoDto.ControlPlayerUsingRegister = ControlPlayerUsingRegister;
            playControlInfoDto.UsePlayControl = UsePlayControl;
            if (PlayControlAddress != null) {
                if (playControlInfoDto.PlayControlAddress == null) {
                    playControlInfoDto.PlayControlAddress =
                        new AddressInfoDto();
                }
                PlayControlAddress.Save(playControlInfoDto.PlayControlAddress);
            }
            playControlInfoDto.UsePlayTime = UsePlayTime;
            if (PlayTimeAddress != null) {
                if (playControlInfoDto.PlayTimeAddress == null) {
                    playControlInfoDto.PlayTimeAddress =
                        new AddressInfoDto();
                }
                PlayTimeAddress.Save(playControlInfoDto.PlayTimeAddress);
            }
            playControlInfoDto.UseRemainingTime = UseRemainingTime;
            if (RemainingTimeAddress != null) {
                if (playControlInfoDto.RemainingTimeAddress == null) {
                    playControlInfoDto.RemainingTimeAddress =
                        new AddressInfoDto();
                }
                RemainingTimeAddress.Save(playControlInfoDto.RemainingTimeAddress);
            }
            playControlInfoDto.UseJumpToTime = UseJumpToTime;
            if (JumpToTimeAddress != null) {
                if (playControlInfoDto.JumpToTimeAddress == null) {
                    playControlInfoDto.JumpToTimeAddress =
                        new AddressInfoDto();
                }
                JumpToTimeAddress.Save(playControlInfoDto.JumpToTimeAddress);
            }
            playControlInfoDto.ToggleFullscreenByDoubleClick = ToggleFullscreenByDoubleClick;
            playControlInfoDto.ToggleFullscreenByRegister = ToggleFullscreenByRegister;
            // Fullscreen settings are written last, in the same order Child_Fetch reads them.
            if (FullscreenControlBitAddress != null) {
                if (playControlInfoDto.FullscreenControlBitAddress == null) {
                    playControlInfoDto.FullscreenControlBitAddress =
                        new AddressInfoDto();
                }
                FullscreenControlBitAddress.Save(playControlInfoDto.FullscreenControlBitAddress);
            }
        }
    }
}
