/*
 * Holds a control's settings as Csla managed properties, each stored under a static PropertyInfo
 * and read and written only through GetProperty and SetProperty. The settings cover an enable mode
 * and key id, confirmation, sound, record and dirty-mark flags, and press timing limits. Before
 * and after action groups each hold bit and word addresses, a macro, a notify action, a write
 * value and a pulse width. Focus loop options, component entries and visibility follow. Four child
 * getters store a default child on their first read, so reading one can change the stored state;
 * the other reference-typed getters return whatever is stored, possibly null.
 */
using System;
using Csla;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Reflection;
using FenviDor.Model;
using FenviDor.Models;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Models.HMI;
using Torvoto.Obdetor.Commons;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Components;
using FenviDor.Components.Parts;
using Caliburn.Micro;
using FenviDor.Hmi.Components;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    [Serializable]
    public partial class ControlSettingInfo_Back : XmlModelBase<ControlSettingInfo_Back>, IControlSettingsPropertyModel
    {
        #region Business Properties

        /// <summary>
        /// Each PropertyInfo is registered once for the type, and its lambda ties the registered
        /// name to the public property at compile time. The value therefore lives under that name
        /// in the base class's managed fields, not in a backing field of this class, and the getter
        /// and setter must pass this same field.
        /// </summary>
        public static readonly PropertyInfo<ControlSettingsEnableType> EnableTypeProperty = RegisterProperty<ControlSettingsEnableType>(c => c.EnableType);
        public ControlSettingsEnableType EnableType
        {
            get { return GetProperty(EnableTypeProperty); }
            set { SetProperty(EnableTypeProperty, value); }
        }

        /// <summary>
        /// No range check is made here, so any int, including zero and negatives, is stored as
        /// given.
        /// </summary>
        public static readonly PropertyInfo<int> KeyIdProperty = RegisterProperty<int>(c => c.KeyId);
        public int KeyId
        {
            get { return GetProperty(KeyIdProperty); }
            set { SetProperty(KeyIdProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsUseKeyboardProperty = RegisterProperty<bool>(c => c.IsUseKeyboard);
        public bool IsUseKeyboard
        {
            get { return GetProperty(IsUseKeyboardProperty); }
            set { SetProperty(IsUseKeyboardProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsAutoPopupPasswordWindowProperty = RegisterProperty<bool>(c => c.IsAutoPopupPasswordWindow);
        public bool IsAutoPopupPasswordWindow
        {
            get { return GetProperty(IsAutoPopupPasswordWindowProperty); }
            set { SetProperty(IsAutoPopupPasswordWindowProperty, value); }
        }
        /// <summary>
        /// The sound id and the PlaySound flag are stored independently, and setting one never
        /// changes the other.
        /// </summary>
        public static readonly PropertyInfo<System.Guid> AudioToPlayProperty = RegisterProperty<System.Guid>(c => c.AudioToPlay);
        public System.Guid AudioToPlay
        {
            get { return GetProperty(AudioToPlayProperty); }
            set { SetProperty(AudioToPlayProperty, value); }
        }
        public static readonly PropertyInfo<bool> PlaySoundProperty = RegisterProperty<bool>(c => c.PlaySound);
        public bool PlaySound
        {
            get { return GetProperty(PlaySoundProperty); }
            set { SetProperty(PlaySoundProperty, value); }
        }

        /// <summary>
        /// The confirmation flag and the OperationMsg child are separate values; nothing in this
        /// class clears the message when the flag is false.
        /// </summary>
        public static readonly PropertyInfo<bool> IsConfirmBeforeOperationProperty = RegisterProperty<bool>(c => c.IsConfirmBeforeOperation);
        public bool IsConfirmBeforeOperation
        {
            get { return GetProperty(IsConfirmBeforeOperationProperty); }
            set { SetProperty(IsConfirmBeforeOperationProperty, value); }
        }

        /// <summary>
        /// Registered with RelationshipTypes.Child, so the base framework treats the
        /// TitleSettingInfo as a child object of this model rather than as a plain value.
        /// </summary>
        public static readonly PropertyInfo<TitleSettingInfo> OperationMsgProperty = RegisterProperty<TitleSettingInfo>(c => c.OperationMsg, RelationshipTypes.Child);
        public TitleSettingInfo OperationMsg
        {
            get
            {
                // On a fresh object, or after the property was set to null, a read stores a new
                // default TitleSettingInfo through LoadChild. For example, setting OperationMsg to
                // null and then reading it yields a new empty instance, not null.
                if (null == GetProperty(OperationMsgProperty))
                {
                    var ts = new TitleSettingInfo();
                    LoadChild(OperationMsgProperty, ts);
                }
                // Reads the managed field again instead of returning ts, so the caller gets
                // whatever LoadChild actually stored.
                var result = GetProperty(OperationMsgProperty);
                return result;
            }
            set
            {
                // Null is accepted here; the getter replaces it with a fresh instance on the next
                // read.
                SetProperty(OperationMsgProperty, value);
            }
        }

        public static readonly PropertyInfo<bool> IsRecordOperationProperty = RegisterProperty<bool>(c => c.IsRecordOperation);
        public bool IsRecordOperation
        {
            get { return GetProperty(IsRecordOperationProperty); }
            set { SetProperty(IsRecordOperationProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsShowDirtyMarkProperty = RegisterProperty<bool>(c => c.IsShowDirtyMark);
        public bool IsShowDirtyMark
        {
            get { return GetProperty(IsShowDirtyMarkProperty); }
            set { SetProperty(IsShowDirtyMarkProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsSetOnBeforeProperty = RegisterProperty<bool>(c => c.IsSetOnBefore);
        public bool IsSetOnBefore
        {
            get { return GetProperty(IsSetOnBeforeProperty); }
            set { SetProperty(IsSetOnBeforeProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsSetOnAfterProperty = RegisterProperty<bool>(c => c.IsSetOnAfter);
        public bool IsSetOnAfter
        {
            get { return GetProperty(IsSetOnAfterProperty); }
            set { SetProperty(IsSetOnAfterProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsEnabledProperty = RegisterProperty<bool>(c => c.IsEnabled);
        public bool IsEnabled
        {
            get { return GetProperty(IsEnabledProperty); }
            set { SetProperty(IsEnabledProperty, value); }
        }
        /// <summary>
        /// MinPressTime and MinInterval are uint, so a negative value cannot be stored directly.
        /// Assigning a negative int needs an explicit cast, which in an unchecked context turns -1
        /// into 4294967295.
        /// </summary>
        public static readonly PropertyInfo<uint> MinPressTimeProperty = RegisterProperty<uint>(c => c.MinPressTime);
        public uint MinPressTime
        {
            get { return GetProperty(MinPressTimeProperty); }
            set { SetProperty(MinPressTimeProperty, value); }
        }
        public static readonly PropertyInfo<uint> MinIntervalProperty = RegisterProperty<uint>(c => c.MinInterval);
        public uint MinInterval
        {
            get { return GetProperty(MinIntervalProperty); }
            set { SetProperty(MinIntervalProperty, value); }
        }

        #region before properties
        /// <summary>
        /// The before group's flags, addresses, macro id, notify action, write value and pulse
        /// width are stored independently. Nothing in this class requires an address to be set when
        /// its notice flag is true.
        /// </summary>
        public static readonly PropertyInfo<bool> IsNoticeBitAddressBeforeProperty = RegisterProperty<bool>(c => c.IsNoticeBitAddressBefore);
        public bool IsNoticeBitAddressBefore
        {
            get { return GetProperty(IsNoticeBitAddressBeforeProperty); }
            set { SetProperty(IsNoticeBitAddressBeforeProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> BeforeBitAddressProperty = RegisterProperty<AddressInfo>(c => c.BeforeBitAddress, RelationshipTypes.Child);
        public AddressInfo BeforeBitAddress
        {
            get
            {
                // Same lazy pattern as OperationMsg: the first read stores a new AddressInfo, so
                // the getter never returns null.
                if (null == GetProperty(BeforeBitAddressProperty))
                {
                    var ts = new AddressInfo();
                    LoadChild(BeforeBitAddressProperty, ts);
                }
                var result = GetProperty(BeforeBitAddressProperty);
                return result;
            }
            set
            {
                SetProperty(BeforeBitAddressProperty, value);
            }
        }
        public static readonly PropertyInfo<bool> IsNoticeWordAddressBeforeProperty = RegisterProperty<bool>(c => c.IsNoticeWordAddressBefore);
        public bool IsNoticeWordAddressBefore
        {
            get { return GetProperty(IsNoticeWordAddressBeforeProperty); }
            set { SetProperty(IsNoticeWordAddressBeforeProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> BeforeWordAddressProperty = RegisterProperty<AddressInfo>(c => c.BeforeWordAddress, RelationshipTypes.Child);
        public AddressInfo BeforeWordAddress
        {
            get
            {
                // The word address gets its own AddressInfo instance, separate from
                // BeforeBitAddress, so editing one never affects the other.
                if (null == GetProperty(BeforeWordAddressProperty))
                {
                    var ts = new AddressInfo();
                    LoadChild(BeforeWordAddressProperty, ts);
                }
                var result = GetProperty(BeforeWordAddressProperty);
                return result;
            }
            set
            {
                SetProperty(BeforeWordAddressProperty, value);
            }
        }
        public static readonly PropertyInfo<bool> IsTriggerMacroBeforeProperty = RegisterProperty<bool>(c => c.IsTriggerMacroBefore);
        public bool IsTriggerMacroBefore
        {
            get { return GetProperty(IsTriggerMacroBeforeProperty); }
            set { SetProperty(IsTriggerMacroBeforeProperty, value); }
        }

        /// <summary>
        /// The macro id is kept even while IsTriggerMacroBefore is false; the flag and the id are
        /// not linked here.
        /// </summary>
        public static readonly PropertyInfo<Guid> TriggerMacroBeforeProperty = RegisterProperty<Guid>(c => c.TriggerMacroBefore);
        public Guid TriggerMacroBefore
        {
            get { return GetProperty(TriggerMacroBeforeProperty); }
            set { SetProperty(TriggerMacroBeforeProperty, value); }
        }


        /// <summary>
        /// The notify action is stored as the BitNotifyActionType value set, with no check against
        /// the bit address above.
        /// </summary>
        public static readonly PropertyInfo<BitNotifyActionType> BitNotifyActionBeforeProperty = RegisterProperty<BitNotifyActionType>(c => c.BitNotifyActionBefore);
        public BitNotifyActionType BitNotifyActionBefore
        {
            get { return GetProperty(BitNotifyActionBeforeProperty); }
            set { SetProperty(BitNotifyActionBeforeProperty, value); }
        }

        /// <summary>
        /// WriteValueBefore and PulseWidthBefore are doubles with no limits enforced here, so
        /// negatives, zero and NaN are stored as given.
        /// </summary>
        public static readonly PropertyInfo<double> WriteValueBeforeProperty = RegisterProperty<double>(c => c.WriteValueBefore);
        public double WriteValueBefore
        {
            get { return GetProperty(WriteValueBeforeProperty); }
            set { SetProperty(WriteValueBeforeProperty, value); }
        }

        public static readonly PropertyInfo<double> PulseWidthBeforeProperty = RegisterProperty<double>(c => c.PulseWidthBefore);
        public double PulseWidthBefore
        {
            get { return GetProperty(PulseWidthBeforeProperty); }
            set { SetProperty(PulseWidthBeforeProperty, value); }
        }

        #endregion

        #region after properties
        /// <summary>
        /// The after group mirrors the before group field for field, except that its two address
        /// getters do not create defaults.
        /// </summary>
        public static readonly PropertyInfo<bool> IsNoticeBitAddressAfterProperty = RegisterProperty<bool>(c => c.IsNoticeBitAddressAfter);
        public bool IsNoticeBitAddressAfter
        {
            get { return GetProperty(IsNoticeBitAddressAfterProperty); }
            set { SetProperty(IsNoticeBitAddressAfterProperty, value); }
        }

        /// <summary>
        /// Unlike BeforeBitAddress, this getter returns the stored value directly. It is null until
        /// something sets or loads an AddressInfo, so callers must check for null before reading
        /// its members.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> AfterBitAddressProperty = RegisterProperty<AddressInfo>(c => c.AfterBitAddress, RelationshipTypes.Child);
        public AddressInfo AfterBitAddress
        {
            get { return GetProperty(AfterBitAddressProperty); }
            set { SetProperty(AfterBitAddressProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsNoticeWordAddressAfterProperty = RegisterProperty<bool>(c => c.IsNoticeWordAddressAfter);
        public bool IsNoticeWordAddressAfter
        {
            get { return GetProperty(IsNoticeWordAddressAfterProperty); }
            set { SetProperty(IsNoticeWordAddressAfterProperty, value); }
        }

        /// <summary>
        /// Returns the stored value as-is, which is null until an AddressInfo is set, exactly as
        /// AfterBitAddress does.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> AfterWordAddressProperty = RegisterProperty<AddressInfo>(c => c.AfterWordAddress, RelationshipTypes.Child);
        public AddressInfo AfterWordAddress
        {
            get { return GetProperty(AfterWordAddressProperty); }
            set { SetProperty(AfterWordAddressProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsTriggerMacroAfterProperty = RegisterProperty<bool>(c => c.IsTriggerMacroAfter);
        public bool IsTriggerMacroAfter
        {
            get { return GetProperty(IsTriggerMacroAfterProperty); }
            set { SetProperty(IsTriggerMacroAfterProperty, value); }
        }

        /// <summary>
        /// The after macro id is independent of TriggerMacroBefore; the two groups can name
        /// different macros or the same one.
        /// </summary>
        public static readonly PropertyInfo<Guid> TriggerMacroAfterProperty = RegisterProperty<Guid>(c => c.TriggerMacroAfter);
        public Guid TriggerMacroAfter
        {
            get { return GetProperty(TriggerMacroAfterProperty); }
            set { SetProperty(TriggerMacroAfterProperty, value); }
        }

        public static readonly PropertyInfo<BitNotifyActionType> BitNotifyActionAfterProperty = RegisterProperty<BitNotifyActionType>(c => c.BitNotifyActionAfter);
        public BitNotifyActionType BitNotifyActionAfter
        {
            get { return GetProperty(BitNotifyActionAfterProperty); }
            set { SetProperty(BitNotifyActionAfterProperty, value); }
        }

        /// <summary>
        /// WriteValueAfter and PulseWidthAfter carry no range checks, so any double is stored.
        /// </summary>
        public static readonly PropertyInfo<double> WriteValueAfterProperty = RegisterProperty<double>(c => c.WriteValueAfter);
        public double WriteValueAfter
        {
            get { return GetProperty(WriteValueAfterProperty); }
            set { SetProperty(WriteValueAfterProperty, value); }
        }

        public static readonly PropertyInfo<double> PulseWidthAfterProperty = RegisterProperty<double>(c => c.PulseWidthAfter);
        public double PulseWidthAfter
        {
            get { return GetProperty(PulseWidthAfterProperty); }
            set { SetProperty(PulseWidthAfterProperty, value); }
        }
        /// <summary>
        /// WaitingTime sits in the after group but has no before counterpart; as a uint it cannot
        /// hold a negative value.
        /// </summary>
        public static readonly PropertyInfo<uint> WaitingTimeProperty = RegisterProperty<uint>(c => c.WaitingTime);
        public uint WaitingTime
        {
            get { return GetProperty(WaitingTimeProperty); }
            set { SetProperty(WaitingTimeProperty, value); }
        }

        #endregion

        /// <summary>
        /// The focus flags are plain stored booleans; nothing here stops IsLostFocusForever and
        /// IsFocuseLoop from both being true.
        /// </summary>
        public static readonly PropertyInfo<bool> IsLostFocusForeverProperty = RegisterProperty<bool>(c => c.IsLostFocusForever);
        public bool IsLostFocusForever
        {
            get { return GetProperty(IsLostFocusForeverProperty); }
            set { SetProperty(IsLostFocusForeverProperty, value); }
        }


        public static readonly PropertyInfo<bool> IsFocuseLoopProperty = RegisterProperty<bool>(c => c.IsFocuseLoop);
        public bool IsFocuseLoop
        {
            get { return GetProperty(IsFocuseLoopProperty); }
            set { SetProperty(IsFocuseLoopProperty, value); }
        }

        /// <summary>
        /// LoopValue has no bounds enforced here, so zero and negative values are accepted.
        /// </summary>
        public static readonly PropertyInfo<int> LoopValueProperty = RegisterProperty<int>(c => c.LoopValue);
        public int LoopValue
        {
            get { return GetProperty(LoopValueProperty); }
            set { SetProperty(LoopValueProperty, value); }
        }

        #region component properties

        /// <summary>
        /// Registered without RelationshipTypes.Child, so the list is stored as a plain value.
        /// There is no lazy creation, so it stays null until set.
        /// </summary>
        public static readonly PropertyInfo<List<ControlSettingsPropertyInfo>> ComponentInfosProperty = RegisterProperty<List<ControlSettingsPropertyInfo>>(c => c.ComponentInfos);
        public List<ControlSettingsPropertyInfo> ComponentInfos
        {
            get
            {
                // Hands back the same List reference that is stored. Add or Remove on it changes
                // the model's list without passing through SetProperty.
                return GetProperty(ComponentInfosProperty);
            }
            set
            {
                SetProperty(ComponentInfosProperty, value);
            }
        }

        /// <summary>
        /// Also a plain value with no lazy default, so it is null until set. Changing members of
        /// the returned object edits the stored instance in place without going through
        /// SetProperty.
        /// </summary>
        public static readonly PropertyInfo<ControlSettingsPropertyInfo> ControlSettingsProperty = RegisterProperty<ControlSettingsPropertyInfo>(c => c.ControlSettings);
        public ControlSettingsPropertyInfo ControlSettings
        {
            get
            {
                return GetProperty(ControlSettingsProperty);
            }
            set
            {
                SetProperty(ControlSettingsProperty, value);
            }
        }

        /// <summary>
        /// The three NotMatch flags (lose focus, disable, hide) are independent; this class does
        /// not make them mutually exclusive.
        /// </summary>
        public static readonly PropertyInfo<bool> IsLostFocusWhenNotMatchProperty = RegisterProperty<bool>(c => c.IsLostFocusWhenNotMatch);
        public bool IsLostFocusWhenNotMatch
        {
            get { return GetProperty(IsLostFocusWhenNotMatchProperty); }
            set { SetProperty(IsLostFocusWhenNotMatchProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsDisableWhenNotMatchProperty = RegisterProperty<bool>(c => c.IsDisableWhenNotMatch);
        public bool IsDisableWhenNotMatch
        {
            get { return GetProperty(IsDisableWhenNotMatchProperty); }
            set { SetProperty(IsDisableWhenNotMatchProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsHideWhenNotMatchProperty = RegisterProperty<bool>(c => c.IsHideWhenNotMatch);
        public bool IsHideWhenNotMatch
        {
            get { return GetProperty(IsHideWhenNotMatchProperty); }
            set { SetProperty(IsHideWhenNotMatchProperty, value); }
        }

        /// <summary>
        /// A child relationship like OperationMsg, created lazily by the getter below.
        /// </summary>
        public static readonly PropertyInfo<GraphicsVisibilityInfo> VisibilityInfoProperty = RegisterProperty<GraphicsVisibilityInfo>(c => c.VisibilityInfo, RelationshipTypes.Child);
        public GraphicsVisibilityInfo VisibilityInfo
        {
            get
            {
                // Reads the field once and reads it again only after LoadChild. The result is the
                // same as the other lazy getters: a fresh GraphicsVisibilityInfo on the first read
                // or after null was assigned.
                var result = GetProperty(VisibilityInfoProperty);
                if (result == null)
                {
                    var newResult = new GraphicsVisibilityInfo();
                    LoadChild(VisibilityInfoProperty, newResult);
                    result = GetProperty(VisibilityInfoProperty);
                }
                return result;
            }
            set
            {
                // Assigning null is allowed; the next read replaces it with a new default
                // instance.
                SetProperty(VisibilityInfoProperty, value);
            }
        }

        #endregion
        #endregion
    }
}
