/*
 * Holds the settings for printing alerts and events: which fields print (serial, time, date),
 * their formats, date separator, auto print, print by character, auto wrap, and a display
 * language. It also holds three per-state texts (trigger, resume, confirm), each stored both as a
 * localized text collection and as a text library id. New instances come from CreateAsChild, which
 * runs Child_Create to fill defaults. Stored instances come from FetchAsChild, which runs
 * Child_Fetch to read an AlertAndEventPrintSetDto, first upgrading DTOs whose Version is below 1.
 * Save writes everything back and stamps Version 1. The three ids only count when IsAutoPrint and
 * IsUseTextLib are both true, a rule shared by IsPropertyEffective, the reference relations and
 * the business rules.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Csla;
using Csla.Core;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.Hmi.Reference;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Models.Rules;
using FenviDor.Reference;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    /// <summary>
    /// 报警打印设置
    /// </summary>
    [Serializable]
    public class AlertAndEventPrintSet : XmlModelBase<AlertAndEventPrintSet>, ILocationDescriptor, IAlertAndEventPrintSetModel
    {
        /// <summary>
        /// Each value lives in the CSLA field manager under a registered PropertyInfo, so
        /// SetProperty runs the usual CSLA checks, marks the object dirty and raises change
        /// notification, except inside BypassPropertyChecks blocks.
        /// </summary>
        private static readonly PropertyInfo<bool> IsPrintSerialProperty =
            RegisterProperty<bool>(c => c.IsPrintSerial);

        public bool IsPrintSerial
        {
            get { return GetProperty<bool>(IsPrintSerialProperty); }
            set { SetProperty<bool>(IsPrintSerialProperty, value); }
        }

        private static readonly PropertyInfo<bool> IsPrintTimeProperty =
            RegisterProperty<bool>(c => c.IsPrintTime);

        public bool IsPrintTime
        {
            get { return GetProperty<bool>(IsPrintTimeProperty); }
            set { SetProperty<bool>(IsPrintTimeProperty, value); }
        }

        private static readonly PropertyInfo<TimeFormatType> TimeFormatProperty =
            RegisterProperty<TimeFormatType>(c => c.TimeFormat);

        /// <summary>
        /// Defaults to HHMMSS in Child_Create and is converted with FromDto/ToDto when loading and
        /// saving.
        /// </summary>
        public TimeFormatType TimeFormat
        {
            get { return GetProperty<TimeFormatType>(TimeFormatProperty); }
            set { SetProperty<TimeFormatType>(TimeFormatProperty, value); }
        }

        private static readonly PropertyInfo<bool> IsPrintDateProperty =
            RegisterProperty<bool>(c => c.IsPrintDate);

        public bool IsPrintDate
        {
            get { return GetProperty<bool>(IsPrintDateProperty); }
            set { SetProperty<bool>(IsPrintDateProperty, value); }
        }

        /// <summary>
        /// Backs DateFormat under the name DateFormatPorperty and defaults to YYYYMMDD in
        /// Child_Create.
        /// </summary>
        private static readonly PropertyInfo<DateFormatType> DateFormatPorperty =
            RegisterProperty<DateFormatType>(c => c.DateFormat);

        public DateFormatType DateFormat
        {
            get { return GetProperty<DateFormatType>(DateFormatPorperty); }
            set { SetProperty<DateFormatType>(DateFormatPorperty, value); }
        }

        /// <summary>
        /// Together with IsUseTextLib, this switch decides whether the three text library ids are
        /// effective, referenced and re-validated.
        /// </summary>
        private static readonly PropertyInfo<bool> IsAutoPrintProperty =
            RegisterProperty<bool>(c => c.IsAutoPrint);

        public bool IsAutoPrint
        {
            get { return GetProperty<bool>(IsAutoPrintProperty); }
            set { SetProperty<bool>(IsAutoPrintProperty, value); }
        }

        /// <summary>
        /// 按字符打印
        /// </summary>
        private static readonly PropertyInfo<bool> IsPrintByCharacterProperty =
            RegisterProperty<bool>(c => c.IsPrintByCharacter);

        /// <summary>
        /// Set to true by Child_Create and by the upgrade of DTOs below Version 1, so both new and
        /// upgraded settings start printing by character.
        /// </summary>
        public bool IsPrintByCharacter
        {
            get { return GetProperty(IsPrintByCharacterProperty); }
            set { SetProperty(IsPrintByCharacterProperty, value); }
        }

        /// <summary>
        /// Not assigned in Child_Create, so a new instance keeps the enum's default value until the
        /// user changes it.
        /// </summary>
        public static readonly PropertyInfo<DateSeparatorType> DateSeparatorProperty =
            RegisterProperty<DateSeparatorType>(c => c.DateSeparator);

        public DateSeparatorType DateSeparator
        {
            get { return GetProperty<DateSeparatorType>(DateSeparatorProperty); }
            set { SetProperty<DateSeparatorType>(DateSeparatorProperty, value); }
        }

        /// <summary>
        /// 自动换行
        /// </summary>
        private static readonly PropertyInfo<bool> IsContentAutoWrapProperty =
            RegisterProperty<bool>(c => c.IsContentAutoWrap);

        public bool IsContentAutoWrap
        {
            get { return GetProperty<bool>(IsContentAutoWrapProperty); }
            set { SetProperty<bool>(IsContentAutoWrapProperty, value); }
        }

        /// <summary>
        /// Second of the two switches that gate the text library ids; it has no effect on the ids
        /// while IsAutoPrint is false.
        /// </summary>
        private static readonly PropertyInfo<bool> IsUseTextLibProperty =
            RegisterProperty<bool>(c => c.IsUseTextLib);

        public bool IsUseTextLib
        {
            get { return GetProperty<bool>(IsUseTextLibProperty); }
            set { SetProperty<bool>(IsUseTextLibProperty, value); }
        }

        /// <summary>
        /// Registered with RelationshipTypes.Child, so CSLA treats the collection as a child object
        /// and its state counts toward this object's. The setter is private: only Child_Create and
        /// Child_Fetch replace the collection.
        /// </summary>
        public static readonly PropertyInfo<LocalizedLanguageTextCollection>
            AlarmStateTriggerTextProperty = RegisterProperty<LocalizedLanguageTextCollection>(
                c => c.AlarmStateTriggerText, RelationshipTypes.Child);

        public LocalizedLanguageTextCollection AlarmStateTriggerText
        {
            get { return GetProperty<LocalizedLanguageTextCollection>(AlarmStateTriggerTextProperty); }
            private set { SetProperty<LocalizedLanguageTextCollection>(AlarmStateTriggerTextProperty, value); }
        }

        /// <summary>
        /// Guid of a text library entry for the trigger state; it is only effective, referenced and
        /// checked while IsAutoPrint and IsUseTextLib are both true.
        /// </summary>
        public static readonly PropertyInfo<Guid> AlarmStateTriggerTextIdProperty =
            RegisterProperty<Guid>(c => c.AlarmStateTriggerTextId);

        public Guid AlarmStateTriggerTextId
        {
            get { return GetProperty(AlarmStateTriggerTextIdProperty); }
            set { SetProperty(AlarmStateTriggerTextIdProperty, value); }
        }

        public static readonly PropertyInfo<LocalizedLanguageTextCollection>
            AlarmStateResumeTextProperty = RegisterProperty<LocalizedLanguageTextCollection>(
                c => c.AlarmStateResumeText, RelationshipTypes.Child);

        public LocalizedLanguageTextCollection AlarmStateResumeText
        {
            get { return GetProperty<LocalizedLanguageTextCollection>(AlarmStateResumeTextProperty); }
            private set { SetProperty<LocalizedLanguageTextCollection>(AlarmStateResumeTextProperty, value); }
        }

        public static readonly PropertyInfo<Guid> AlarmStateResumeTextIdProperty =
            RegisterProperty<Guid>(c => c.AlarmStateResumeTextId);

        public Guid AlarmStateResumeTextId
        {
            get { return GetProperty(AlarmStateResumeTextIdProperty); }
            set { SetProperty(AlarmStateResumeTextIdProperty, value); }
        }

        public static readonly PropertyInfo<LocalizedLanguageTextCollection>
            AlarmStateConfirmTextProperty = RegisterProperty<LocalizedLanguageTextCollection>(
                c => c.AlarmStateConfirmText, RelationshipTypes.Child);

        public LocalizedLanguageTextCollection AlarmStateConfirmText
        {
            get { return GetProperty<LocalizedLanguageTextCollection>(AlarmStateConfirmTextProperty); }
            private set { SetProperty<LocalizedLanguageTextCollection>(AlarmStateConfirmTextProperty, value); }
        }

        public static readonly PropertyInfo<Guid> AlarmStateConfirmTextIdProperty =
            RegisterProperty<Guid>(c => c.AlarmStateConfirmTextId);

        public Guid AlarmStateConfirmTextId
        {
            get { return GetProperty(AlarmStateConfirmTextIdProperty); }
            set { SetProperty(AlarmStateConfirmTextIdProperty, value); }
        }

        /// <summary>
        /// Plain int language key; upgraded DTOs get 1, the same key under which the default texts
        /// are added.
        /// </summary>
        public static readonly PropertyInfo<int> DisplayLanguageProperty = RegisterProperty<int>(c => c.DisplayLanguage);

        public int DisplayLanguage
        {
            get { return GetProperty(DisplayLanguageProperty); }
            set { SetProperty(DisplayLanguageProperty, value); }
        }

        /// <summary>
        /// Each read calls Fetch again. These three lists are not registered properties, so they
        /// never enter the field manager or the DTO.
        /// </summary>
        public DateFormatTypeCollection DateFormatTypes
        {
            get { return DateFormatTypeCollection.Fetch(); }
        }

        public DateSeparatorTypeCollection DateSeparators
        {
            get { return DateSeparatorTypeCollection.Fetch(); }
        }

        public TimeFormatTypeCollection TimeFormatTypes
        {
            get { return TimeFormatTypeCollection.Fetch(); }
        }


        #region Constructor

        /// <summary>
        /// Private, so instances can only be made through the data portal factories below.
        /// </summary>
        private AlertAndEventPrintSet()
        {
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// DataPortal.CreateChild calls Child_Create on the new instance, which fills the defaults.
        /// </summary>
        public static AlertAndEventPrintSet CreateAsChild()
        {
            return DataPortal.CreateChild<AlertAndEventPrintSet>();
        }

        /// <summary>
        /// Base relations are kept by calling base first. Each id is then declared a TextLib
        /// reference conditioned on IsAutoPrint and IsUseTextLib, the same pair IsPropertyEffective
        /// tests.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(AlarmStateConfirmTextIdProperty,
                                                             new IPropertyInfo[]
                                                                 {IsAutoPrintProperty, IsUseTextLibProperty},
                                                             ReferenceTypes.TextLib));
            referenceRelations.Add(new ReferenceRelationInfo(AlarmStateResumeTextIdProperty,
                                                             new IPropertyInfo[]
                                                                 {IsAutoPrintProperty, IsUseTextLibProperty},
                                                             ReferenceTypes.TextLib));
            referenceRelations.Add(new ReferenceRelationInfo(AlarmStateTriggerTextIdProperty,
                                                             new IPropertyInfo[]
                                                                 {IsAutoPrintProperty, IsUseTextLibProperty},
                                                             ReferenceTypes.TextLib));
        }

        /// <summary>
        /// For example, with IsAutoPrint true and IsUseTextLib false, each of the three ids returns
        /// false; every other property is decided by the base class.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == AlarmStateConfirmTextIdProperty)
                return IsAutoPrint && IsUseTextLib;

            if (property == AlarmStateResumeTextIdProperty)
                return IsAutoPrint && IsUseTextLib;

            if (property == AlarmStateTriggerTextIdProperty)
                return IsAutoPrint && IsUseTextLib;

            return base.IsPropertyEffective(property);
        }

        /// <summary>
        /// The Dependency rules re-check an id whenever IsUseTextLib or IsAutoPrint changes, so
        /// turning either switch on or off updates the validity of all three ids at once.
        /// </summary>
        protected override void AddBusinessRules()
        {
            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(IsUseTextLibProperty,
                AlarmStateConfirmTextIdProperty));
            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(IsUseTextLibProperty,
                AlarmStateResumeTextIdProperty));
            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(IsUseTextLibProperty,
                AlarmStateTriggerTextIdProperty));
            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(IsAutoPrintProperty,
                AlarmStateConfirmTextIdProperty, AlarmStateResumeTextIdProperty, AlarmStateTriggerTextIdProperty));

            // Each id gets its own CheckTextLibIdValidRule, passed the same two switches the
            // Dependency rules above watch.
            BusinessRules.AddRule(new CheckTextLibIdValidRule(AlarmStateConfirmTextIdProperty,
                IsUseTextLibProperty, IsAutoPrintProperty));

            BusinessRules.AddRule(new CheckTextLibIdValidRule(AlarmStateResumeTextIdProperty, IsUseTextLibProperty,
                IsAutoPrintProperty));

            BusinessRules.AddRule(new CheckTextLibIdValidRule(AlarmStateTriggerTextIdProperty,
                IsUseTextLibProperty, IsAutoPrintProperty));

            // Base rules are added after the rules specific to this class.
            base.AddBusinessRules();
        }

        /// <summary>
        /// BypassPropertyChecks keeps CSLA from running rules and authorization while the defaults
        /// are assigned one by one. Then base.Child_Create runs on the finished values.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                TimeFormat = TimeFormatType.HHMMSS;
                DateFormat = DateFormatType.YYYYMMDD;
                // The three collections must exist before Add can be called on them, so they are
                // created here ahead of the default texts.
                AlarmStateConfirmText = LocalizedLanguageTextCollection.CreateAsChild();
                AlarmStateResumeText = LocalizedLanguageTextCollection.CreateAsChild();
                AlarmStateTriggerText = LocalizedLanguageTextCollection.CreateAsChild();
                // Each default text goes under key 1. StringParser.Parse resolves the ${res:...}
                // reference from resources when the object is created, so the stored text is that
                // resolved string.
                AlarmStateTriggerText.Add(1, StringParser.Parse("${res:触发}"));
                AlarmStateConfirmText.Add(1, StringParser.Parse("${res:HMI_Parts_AlertAndEventConfirmedText}"));
                AlarmStateResumeText.Add(1, StringParser.Parse("${res:恢复}"));
                IsPrintByCharacter = true;
            }

            base.Child_Create();
        }

        /// <summary>
        /// Explicit interface member, so the location label is only reachable through
        /// ILocationDescriptor and is resolved from resources on each read.
        /// </summary>
        string ILocationDescriptor.Location
        {
            get { return StringParser.Parse("${res:打印设置}"); }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// DataPortal.FetchChild passes the DTO to Child_Fetch on a new instance.
        /// </summary>
        public static AlertAndEventPrintSet FetchAsChild(AlertAndEventPrintSetDto alertAndEventPrintSetDto)
        {
            return DataPortal.FetchChild<AlertAndEventPrintSet>(alertAndEventPrintSetDto);
        }

        #region Data Access

        [UsedImplicitly]
        [System.Reflection.Obfuscation]
        private void Child_Fetch(AlertAndEventPrintSetDto alertAndEventPrintSetDto)
        {
            // A null DTO throws at once, before any property is touched.
            if (alertAndEventPrintSetDto == null)
                throw new ArgumentNullException("alertAndEventPrintSetDto");

            // Save always writes Version 1, so a lower value marks a DTO that this Save did not
            // produce. The upgrade fills in missing parts by changing the caller's DTO in place. A
            // text dictionary that is already present is kept as it is.
            if (alertAndEventPrintSetDto.Version < 1)
            {
                if (alertAndEventPrintSetDto.AlarmStateConfirmText == null)
                    alertAndEventPrintSetDto.AlarmStateConfirmText = new Dictionary<int, string>
                                                                     {
                                                                         {
                                                                             1,
                                                                             StringParser.Parse("${res:HMI_Parts_AlertAndEventConfirmedText}")
                                                                         }
                                                                     };

                if (alertAndEventPrintSetDto.AlarmStateTriggerText == null)
                    alertAndEventPrintSetDto.AlarmStateTriggerText = new Dictionary<int, string>
                                                                     {
                                                                         {
                                                                             1,
                                                                             StringParser.Parse("${res:触发}")
                                                                         }
                                                                     };

                if (alertAndEventPrintSetDto.AlarmStateResumeText == null)
                    alertAndEventPrintSetDto.AlarmStateResumeText = new Dictionary<int, string>
                                                                    {
                                                                        {
                                                                            1,
                                                                            StringParser.Parse("${res:恢复}")
                                                                        }
                                                                    };

                // These two are overwritten with no null or existing-value check, so an upgraded
                // DTO always loads DisplayLanguage 1 and IsPrintByCharacter true.
                alertAndEventPrintSetDto.DisplayLanguage = 1;
                alertAndEventPrintSetDto.IsPrintByCharacter = true;
            }

            // Rules are bypassed while loading, so the order of the assignments does not trigger
            // checks between them.
            using (BypassPropertyChecks)
            {
                IsPrintSerial = alertAndEventPrintSetDto.IsPrintSerial;
                IsPrintTime = alertAndEventPrintSetDto.IsPrintTime;
                TimeFormat = alertAndEventPrintSetDto.TimeFormat.FromDto();
                IsPrintDate = alertAndEventPrintSetDto.IsPrintDate;
                DateFormat = alertAndEventPrintSetDto.DateFormat.FromDto();
                // A null text can only reach this point for Version 1 or higher, because the
                // upgrade fills all three. In that case the collection is left unassigned and
                // stays null, since Child_Create does not run on fetch.
                if (alertAndEventPrintSetDto.AlarmStateConfirmText != null)
                    AlarmStateConfirmText = LocalizedLanguageTextCollection.FetchAsChild(alertAndEventPrintSetDto.AlarmStateConfirmText);
                AlarmStateConfirmTextId = alertAndEventPrintSetDto.AlarmStateConfirmTextId;
                if (alertAndEventPrintSetDto.AlarmStateResumeText != null)
                    AlarmStateResumeText = LocalizedLanguageTextCollection.FetchAsChild(alertAndEventPrintSetDto.AlarmStateResumeText);
                AlarmStateResumeTextId = alertAndEventPrintSetDto.AlarmStateResumeTextId;
                if (alertAndEventPrintSetDto.AlarmStateTriggerText != null)
                    AlarmStateTriggerText = LocalizedLanguageTextCollection.FetchAsChild(alertAndEventPrintSetDto.AlarmStateTriggerText);
                AlarmStateTriggerTextId = alertAndEventPrintSetDto.AlarmStateTriggerTextId;
                DisplayLanguage = alertAndEventPrintSetDto.DisplayLanguage;
                IsUseTextLib = alertAndEventPrintSetDto.IsUseTextLib;
                IsContentAutoWrap = alertAndEventPrintSetDto.IsContentAutoWrap;
                DateSeparator = alertAndEventPrintSetDto.DateSeparator.FromDto();
                IsPrintByCharacter = alertAndEventPrintSetDto.IsPrintByCharacter;
                IsAutoPrint = alertAndEventPrintSetDto.IsAutoPrint;
            }
        }

        /// <summary>
        /// Copies every registered value into a DTO supplied by the caller; this is the reverse of
        /// Child_Fetch and needs no data portal call.
        /// </summary>
        public void Save(AlertAndEventPrintSetDto alertAndEventPrintSetDto)
        {
            if (alertAndEventPrintSetDto == null)
                throw new ArgumentNullException("alertAndEventPrintSetDto");

            alertAndEventPrintSetDto.IsPrintSerial = IsPrintSerial;
            alertAndEventPrintSetDto.IsPrintTime = IsPrintTime;
            alertAndEventPrintSetDto.TimeFormat = TimeFormat.ToDto();
            alertAndEventPrintSetDto.IsPrintDate = IsPrintDate;
            alertAndEventPrintSetDto.DateFormat = DateFormat.ToDto();

            // A null collection leaves the DTO's dictionary untouched. Otherwise the existing
            // dictionary is reused, or a new one sized to the collection's Count is made, and the
            // collection's Save writes into it.
            if (AlarmStateConfirmText != null)
            {
                if (alertAndEventPrintSetDto.AlarmStateConfirmText == null)
                    alertAndEventPrintSetDto.AlarmStateConfirmText = new Dictionary<int, string>(AlarmStateConfirmText.Count);
                AlarmStateConfirmText.Save(alertAndEventPrintSetDto.AlarmStateConfirmText);
            }

            // The id is written whether or not it is currently effective, so switching IsAutoPrint
            // or IsUseTextLib back on later restores it.
            alertAndEventPrintSetDto.AlarmStateConfirmTextId = AlarmStateConfirmTextId;

            if (AlarmStateResumeText != null)
            {
                if (alertAndEventPrintSetDto.AlarmStateResumeText == null)
                    alertAndEventPrintSetDto.AlarmStateResumeText = new Dictionary<int, string>(AlarmStateResumeText.Count);
                AlarmStateResumeText.Save(alertAndEventPrintSetDto.AlarmStateResumeText);
            }

            alertAndEventPrintSetDto.AlarmStateResumeTextId = AlarmStateResumeTextId;

            if (AlarmStateTriggerText != null)
            {
                if (alertAndEventPrintSetDto.AlarmStateTriggerText == null) alertAndEventPrintSetDto.AlarmStateTriggerText = new Dictionary<int, string>(AlarmStateTriggerText.Count);
                AlarmStateTriggerText.Save(alertAndEventPrintSetDto.AlarmStateTriggerText);
            }

            alertAndEventPrintSetDto.AlarmStateTriggerTextId = AlarmStateTriggerTextId;
            alertAndEventPrintSetDto.DisplayLanguage = DisplayLanguage;
            alertAndEventPrintSetDto.IsUseTextLib = IsUseTextLib;
            alertAndEventPrintSetDto.IsContentAutoWrap = IsContentAutoWrap;
            alertAndEventPrintSetDto.DateSeparator = DateSeparator.ToDto();
            alertAndEventPrintSetDto.IsPrintByCharacter = IsPrintByCharacter;

            alertAndEventPrintSetDto.IsAutoPrint = IsAutoPrint;
            // Stamping Version 1 means the next Child_Fetch on this DTO skips the upgrade block
            // and keeps the saved DisplayLanguage and IsPrintByCharacter.
            alertAndEventPrintSetDto.Version = 1;
        }

        #endregion

        #endregion
    }
}
