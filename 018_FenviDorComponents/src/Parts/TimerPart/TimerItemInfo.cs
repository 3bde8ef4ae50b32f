/*
 * Represents one timer entry: a child business object owning trigger-and-stop settings and
 * function settings, and exposing read-only derived values for display, namely cycle text,
 * function kind, action, target address and localized descriptions. The derived properties read
 * both children on every get, so they need both to exist; Child_Create and Child_Fetch ensure that
 * by creating defaults whenever the DTO lacks a part. After creation, fetch or deserialization,
 * Init subscribes to both children's PropertyChanged and ChildChanged events so that edits there
 * raise change notifications for the matching derived properties. Save copies both children into a
 * TimerItemInfoDto supplied by the caller.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using Csla;
using Csla.Core;
using ICSharpCode.Core;
using Torvoto.Core;
using Torvoto.Obdetor.Commons.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Locating;
using FenviDor.Macro;
using FenviDor.Model;

namespace FenviDor.Components.Parts.TimerPart
{
    /// <summary>
    /// 定时器条目
    /// </summary>
    [Serializable]
    public class TimerItemInfo: XmlModelBase<TimerItemInfo> ,ILocationDescriptor, ITimerItemModel
    {
        /// <summary>
        /// Supplies the cycle, close condition and repeat count read by ExecutionCycle and
        /// TimerCloseConditionDescription.
        /// </summary>
        public static readonly PropertyInfo<TimerTriggerAndBreakInfo> TimerTriggerAndBreakInfoProperty = RegisterProperty<TimerTriggerAndBreakInfo>(c => c.TimerTriggerAndBreakInfo, RelationshipTypes.Child);
        public TimerTriggerAndBreakInfo TimerTriggerAndBreakInfo
        {
            get { return GetProperty(TimerTriggerAndBreakInfoProperty); }
            private set { SetProperty(TimerTriggerAndBreakInfoProperty, value); }
        }

        /// <summary>
        /// Supplies the status-setting, bit/word, macro and audio choices read by TimerFunction,
        /// TimerAction, TimerActionTarget and TimerFunctionDescription.
        /// </summary>
        public static readonly PropertyInfo<TimerFunctionInfo> TimerFunctionInfoProperty = RegisterProperty<TimerFunctionInfo>(c=>c.TimerFunctionInfo,RelationshipTypes.Child);
        public TimerFunctionInfo TimerFunctionInfo
        {
            get { return GetProperty(TimerFunctionInfoProperty); }
            private set{ SetProperty(TimerFunctionInfoProperty, value); }
        }

        /// <summary>
        /// Appends "S" to the default string form of ExecutionCycleFloat, so a cycle of 1.5 reads
        /// "1.5S".
        /// </summary>
        public string ExecutionCycle
        {
            get { return this.TimerTriggerAndBreakInfo.ExecutionCycleFloat.ToString() + "S"; }
        }

        /// <summary>
        /// StatusSetting decides first: bit setting gives SetBit, word setting gives SetWord;
        /// RunMacro is returned whenever StatusSetting is false, without checking the RunMacro
        /// flag.
        /// </summary>
        public TimerFunctions TimerFunction
        {
            get
            {
                if (this.TimerFunctionInfo.StatusSetting)
                {
                    if (this.TimerFunctionInfo.SettingBitAndWord == SettingBitAndWordType.BitSetting)
                    {
                        return TimerFunctions.SetBit;
                    }
                    return TimerFunctions.SetWord;
                }
                return TimerFunctions.RunMacro;
            }
        }

        /// <summary>
        /// Bit setting maps SettingWay and word setting maps TimerFunctionSetting; for example word
        /// setting with Minus gives Subtract. A value matched by neither switch, like StatusSetting
        /// being false, falls through to RunMacro.
        /// </summary>
        public TimerActions TimerAction
        {
            get
            {
                if (this.TimerFunctionInfo.StatusSetting)
                {
                    if (this.TimerFunctionInfo.SettingBitAndWord == SettingBitAndWordType.BitSetting)
                    {
                        switch (this.TimerFunctionInfo.SettingWay)
                        {
                            case SettingWayType.CycleSwitch:
                                return TimerActions.CycleSwitch;
                            case SettingWayType.SetON:
                                return TimerActions.SetOn;
                            case SettingWayType.SetOFF:
                                return TimerActions.SetOff;
                        }
                    }
                    else
                    {
                        switch (this.TimerFunctionInfo.TimerFunctionSetting)
                        {
                            case TimerFunctionSettingType.Add:
                                return TimerActions.Add;
                            case TimerFunctionSettingType.Minus:
                                return TimerActions.Subtract;
                            case TimerFunctionSettingType.Constant:
                                return TimerActions.Constant;
                        }
                    }
                }
                return TimerActions.RunMacro;
            }
        }

        /// <summary>
        /// Abbreviation of the bit or word address being set, or null when the entry does not set a
        /// status.
        /// </summary>
        public string TimerActionTarget
        {
            get
            {
                if (this.TimerFunctionInfo.StatusSetting)
                {
                    if (this.TimerFunctionInfo.SettingBitAndWord == SettingBitAndWordType.BitSetting)
                    {
                        return this.TimerFunctionInfo.BitAddress.Abbreviation;
                    }
                    return this.TimerFunctionInfo.WordAddress.Abbreviation;
                }
                return null;
            }
        }

        /// <summary>
        /// Reused buffer, cleared at the start of each get; NotUndoable keeps it out of CSLA undo
        /// snapshots.
        /// </summary>
        [NotUndoable] private readonly StringBuilder timerFunctionDescription = new StringBuilder();
        /// <summary>
        /// 定时器功能描述。
        /// </summary>
        public string TimerFunctionDescription
        {
            // Builds up to three segments (status setting, macro, sound), each preceded by the
            // full-width semicolon only when an earlier segment was written. Example: a bit
            // setting with cycle switch plus a macro gives the bit label and cycle-switch text,
            // "；", then the macro label and the macro's name.
            get
            {
                timerFunctionDescription.Clear();
                if (this.TimerFunctionInfo.StatusSetting)
                {

                    if (this.TimerFunctionInfo.SettingBitAndWord == SettingBitAndWordType.BitSetting)
                    {
                        timerFunctionDescription.AppendFormat(StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.SettingBitAndWordType.BitSettingColon}"));
                        timerFunctionDescription.Append(ResourceEnumTextConverter.Value.Convert(this.TimerFunctionInfo.SettingWay));
                    }
                    else
                    {
                        timerFunctionDescription.AppendFormat(StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.SettingBitAndWordType.WordSettingColon}"));
                        timerFunctionDescription.Append(ResourceEnumTextConverter.Value.Convert(this.TimerFunctionInfo.TimerFunctionSetting));
                    }
                }

                if (this.TimerFunctionInfo.RunMacro)
                {
                    if (this.TimerFunctionInfo.StatusSetting)
                    {
                        timerFunctionDescription.Append("；");
                    }
                    timerFunctionDescription.Append(StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TimerItemInfo.RunMacroColon}"));
                    // The macro is looked up through AppService only for a non-empty Guid; when
                    // the id is empty or no macro is found, the label is written without a name.
                    if (this.TimerFunctionInfo.MacroSetting!=default(Guid))
                    {
                        
                        MacroInfo macroInfo = AppService.Invoke<MacroInfo>("GetMacroById",this.TimerFunctionInfo.MacroSetting);
                        if (macroInfo!=null)
                        {
                            timerFunctionDescription.Append(macroInfo.Name);
                        }
                    }
                }

                // The separator is appended before the audio lookup, so when no audio file is
                // found the text ends with the separator and no sound label.
                if (this.TimerFunctionInfo.IsAudioPlay)
                {
                    if (this.TimerFunctionInfo.RunMacro || this.TimerFunctionInfo.StatusSetting)
                    {
                        timerFunctionDescription.Append("；");
                    }
                    var hmiAudioFileInfo = AppService.Invoke<FenviDor.HMI.AudioFileInfo>("HMI.GetHMIAudioFileById",this.TimerFunctionInfo.AudioID);;
                    if (hmiAudioFileInfo != null)
                    {
                        var playSound = hmiAudioFileInfo.Name;
                        timerFunctionDescription.Append(StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TimerItemInfo.PlaySoundColon}"));
                        timerFunctionDescription.Append(playSound);
                    }
                }

                return timerFunctionDescription.ToString();
            }
        }

        /// <summary>
        /// One converter shared by all entries, created on first use, turning enum values into
        /// localized text.
        /// </summary>
        [NotUndoable] private static readonly Lazy<ResourceEnumTextConverter> ResourceEnumTextConverter = new Lazy<ResourceEnumTextConverter>();

        /// <summary>
        /// Same reuse and undo exclusion as the function description buffer.
        /// </summary>
        [NotUndoable] private readonly StringBuilder timerCloseConditionDescription = new StringBuilder();
        public string TimerCloseConditionDescription
        {
            get
            {
                timerCloseConditionDescription.Clear();
                // For ExceedFrequency the repeat count is substituted into the resource text, so a
                // count of 5 yields that text with 5; every other condition is shown as its
                // localized enum text.
                if (this.TimerTriggerAndBreakInfo.CloseCondition == CloseCondition.ExceedFrequency)
                {
                    timerCloseConditionDescription.AppendFormat(StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TimerItemInfo.AfterRanXTimes}"), this.TimerTriggerAndBreakInfo.RepeatFrequency.Constant);
                }
                else
                {
                    timerCloseConditionDescription.Append(ResourceEnumTextConverter.Value.Convert(this.TimerTriggerAndBreakInfo.CloseCondition));
                }
                return timerCloseConditionDescription.ToString();
            }
        }

        
        #region 构造
        /// <summary>
        /// Private so instances come only from the data portal factory methods.
        /// </summary>
        private TimerItemInfo()
        {
        }

        public static TimerItemInfo CreateAsChild()
        {
            return DataPortal.CreateChild<TimerItemInfo>();
        }

        /// <summary>
        /// Children are assigned before Init because Init subscribes to their events.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                this.TimerFunctionInfo = TimerFunctionInfo.CreateAsChild();
                this.TimerTriggerAndBreakInfo = TimerTriggerAndBreakInfo.CreateAsChild();
                Init();
            }
            base.Child_Create();
        }

        /// <summary>
        /// Child_Fetch calls this explicitly at its end, so fetched entries get the same
        /// subscriptions as created ones.
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();
            Init();
        }

        /// <summary>
        /// Re-attaches the handlers to the children of a deserialized instance.
        /// </summary>
        protected override void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            base.OnDeserialized(context);
            Init();
        }
        
        /// <summary>
        /// Each call adds new subscriptions with +=, so running it twice on the same children would
        /// raise every notification twice.
        /// </summary>
        private void Init()
        {
            this.TimerTriggerAndBreakInfo.PropertyChanged += TimerTriggerAndBreakInfo_PropertyChanged;
            this.TimerTriggerAndBreakInfo.ChildChanged += TimerTriggerAndBreakInfo_ChildChanged;
            this.TimerFunctionInfo.PropertyChanged += TimerFunctionInfo_PropertyChanged;
            this.TimerFunctionInfo.ChildChanged += TimerFunctionInfo_ChildChanged;
        }

        /// <summary>
        /// ChildChanged covers edits deeper inside the trigger settings, such as in the repeat
        /// frequency, which PropertyChanged alone does not report.
        /// </summary>
        void TimerTriggerAndBreakInfo_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            this.OnPropertyChanged("TimerCloseConditionDescription");
            this.OnPropertyChanged("ExecutionCycle");
        }

        void TimerTriggerAndBreakInfo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged("TimerCloseConditionDescription");
            this.OnPropertyChanged("ExecutionCycle");
        }

        /// <summary>
        /// Any change in the function settings can alter the description, so it is always
        /// re-announced.
        /// </summary>
        void TimerFunctionInfo_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            this.OnPropertyChanged("TimerFunctionDescription");
        }

        void TimerFunctionInfo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged("TimerFunctionDescription");
        }
        #endregion

        #region ILocationDescriptor
        /// <summary>
        /// 定位器需要展示的文字。
        /// </summary>
        /// <returns>文字。</returns>
        public string Location
        {
            // The locator shows the same localized text for every entry.
            get { return StringParser.Parse("${res:定时器条目}"); }
        }
        #endregion
        ITimerTriggerAndBreakModel ITimerItemModel.TimerTriggerAndBreakInfo
        {
            get { return TimerTriggerAndBreakInfo; }
        }

        ITimerFunctionModel ITimerItemModel.TimerFunctionInfo
        {
            get { return TimerFunctionInfo; }
        }

        #region 数据访问
        /// <summary>
        /// Routes through the data portal to the private Child_Fetch below.
        /// </summary>
        public static TimerItemInfo FetchAsChild(TimerItemInfoDto timerItemInfoDto)
        {
            return DataPortal.FetchChild<TimerItemInfo>(timerItemInfoDto);
        }

        /// <summary>
        /// Unlike the component fetch, a missing DTO part is replaced by a freshly created default,
        /// so both children are always non-null afterwards and the derived properties can read
        /// them. OnFetched then runs Init.
        /// </summary>
        [Obfuscation(Exclude = true)]
        private void Child_Fetch(TimerItemInfoDto timerItemInfoDto)
        {
            if (timerItemInfoDto==null)
            {
                throw new ArgumentNullException("timerItemInfoDto");
            }
            using (this.BypassPropertyChecks)
            {
                if (timerItemInfoDto.TimerTriggerAndBreakInfo != null)
                this.TimerTriggerAndBreakInfo = TimerTriggerAndBreakInfo.FetchAsChild(timerItemInfoDto.TimerTriggerAndBreakInfo);
                else
                this.TimerTriggerAndBreakInfo = TimerTriggerAndBreakInfo.CreateAsChild();
                if (timerItemInfoDto.TimerFunctionInfo != null)
                this.TimerFunctionInfo = TimerFunctionInfo.FetchAsChild(timerItemInfoDto.TimerFunctionInfo);
                else
                this.TimerFunctionInfo = TimerFunctionInfo.CreateAsChild();
            }
            OnFetched();
        }

        /// <summary>
        /// Fills the caller's DTO in place, creating child DTOs only when absent.
        /// </summary>
        public void Save(TimerItemInfoDto timerItemInfoDto)
        {
            if (timerItemInfoDto==null)
            {
                throw new ArgumentNullException("timerItemInfoDto");
            }
            if (this.TimerTriggerAndBreakInfo != null)
            {
                if (timerItemInfoDto.TimerTriggerAndBreakInfo==null)
                {
                    timerItemInfoDto.TimerTriggerAndBreakInfo = new TimerTriggerAndBreakInfoDto();
                }
                this.TimerTriggerAndBreakInfo.Save(timerItemInfoDto.TimerTriggerAndBreakInfo);
            }
            if (this.TimerFunctionInfo!=null)
            {
                if (timerItemInfoDto.TimerFunctionInfo == null)
                {
                    timerItemInfoDto.TimerFunctionInfo = new TimerFunctionInfoDto();
                }
                this.TimerFunctionInfo.Save(timerItemInfoDto.TimerFunctionInfo);
            }
        }
    

        #endregion
    }
}
