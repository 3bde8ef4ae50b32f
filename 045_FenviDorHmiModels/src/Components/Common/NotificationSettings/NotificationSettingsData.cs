/*
 * Holds which triggers (bit address, word address, macro) raise a notification, with the bit and
 * word settings as CSLA child objects and the macro as an id, and converts all of it to and from a
 * DTO. Bit and word child settings are read from and written to the DTO only while their trigger
 * flag is on, whereas the flags and MacroId always round-trip. NotificationSettingsLocationManager
 * resolves a queue of identity frames against such a model. The first frame picks bit, word or
 * macro, and the second must be that branch's address or macro-id frame. Any frames left after an
 * address frame go to an AddressLocationManager. NotificationSettingsLocationTable supplies the
 * frames.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common.NotificationSettings;
using FenviDor.Hmi.Components.Common.NotificationSettings;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.LocationTableForScreen;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.NotificationSettings
{
    /// <summary>
    /// 通知設定
    /// </summary>
    [Serializable]
    public class NotificationSettingsData : ReversableBusinessBase<NotificationSettingsData>, INotificationSettingsData
    {
        /// <summary>
        /// <see cref="IsTriggerBit"/> のプロパティ情報を表現します。
        /// </summary>
        public static readonly PropertyInfo<bool> IsTriggerBitProperty =
            RegisterProperty<bool>(c => c.IsTriggerBit);

        /// <summary>
        /// ビットアドレスによる通知を取得または設定します。
        /// </summary>
        public bool IsTriggerBit
        {
            get => GetProperty(IsTriggerBitProperty);
            set => SetProperty(IsTriggerBitProperty, value);
        }

        /// <summary>
        /// <see cref="BitNotification"/> のプロパティ情報を表現します。
        /// </summary>
        public static readonly PropertyInfo<BitNotificationData> BitNotificationProperty =
            RegisterProperty<BitNotificationData>(c => c.BitNotification, RelationshipTypes.Child);

        /// <summary>
        /// ビットアドレスによる通知を取得または設定します。
        /// </summary>
        [CanBeNull]
        public BitNotificationData BitNotification
        {
            get => GetProperty(BitNotificationProperty);
            set => SetProperty(BitNotificationProperty, value);
        }

        /// <summary>
        /// <see cref="IsTriggerWord"/> のプロパティ情報を表現します。
        /// </summary>
        public static readonly PropertyInfo<bool> IsTriggerWordProperty =
            RegisterProperty<bool>(c => c.IsTriggerWord);

        /// <summary>
        /// ワードアドレスによる通知を取得または設定します。
        /// </summary>
        public bool IsTriggerWord
        {
            get => GetProperty(IsTriggerWordProperty);
            set => SetProperty(IsTriggerWordProperty, value);
        }

        /// <summary>
        /// <see cref="WordNotification"/> のプロパティ情報を表現します。
        /// </summary>
        public static readonly PropertyInfo<WordNotificationData> WordNotificationProperty =
            RegisterProperty<WordNotificationData>(c => c.WordNotification, RelationshipTypes.Child);

        /// <summary>
        /// ワードアドレスによる通知を取得または設定します。
        /// </summary>
        [CanBeNull]
        public WordNotificationData WordNotification
        {
            get => GetProperty(WordNotificationProperty);
            set => SetProperty(WordNotificationProperty, value);
        }

        /// <summary>
        /// <see cref="IsTriggerMacro"/> のプロパティ情報を表現します。
        /// </summary>
        public static readonly PropertyInfo<bool> IsTriggerMacroProperty =
            RegisterProperty<bool>(c => c.IsTriggerMacro);

        /// <summary>
        /// マクロによる通知を取得または設定します。
        /// </summary>
        public bool IsTriggerMacro
        {
            get => GetProperty(IsTriggerMacroProperty);
            set => SetProperty(IsTriggerMacroProperty, value);
        }

        /// <summary>
        /// <see cref="MacroId"/> のプロパティ情報を表現します。
        /// </summary>
        public static readonly PropertyInfo<Guid?> MacroIdProperty =
            RegisterProperty<Guid?>(c => c.MacroId);

        /// <summary>
        /// マクロ定義IDを取得または設定します。
        /// </summary>
        [CanBeNull]
        public Guid? MacroId
        {
            get => GetProperty(MacroIdProperty);
            set => SetProperty(MacroIdProperty, value);
        }

        /// <summary>
        /// Explicit interface members pass the child settings through as their interfaces; either
        /// may be null, since the constructor creates them only under their trigger flag.
        /// </summary>
        IBitNotificationData INotificationSettingsData.BitNotification => BitNotification;
        IWordNotificationData INotificationSettingsData.WordNotification => WordNotification;

        /// <summary>
        /// DTOから復元するファクトリメソッド
        /// </summary>
        /// <param name="dto"></param>
        public NotificationSettingsData(NotificationSettingsDto dto)
        {
            // Flags are always copied, but a child is built only when its flag is on and the DTO
            // carries it. For example, IsTriggerBit false with a BitNotification in the DTO drops
            // that child, and IsTriggerBit true with none leaves BitNotification null. MacroId is
            // copied whatever IsTriggerMacro is.
            using (BypassPropertyChecks)
            {
                IsTriggerBit = dto.IsTriggerBit;
                if (dto.IsTriggerBit && dto.BitNotification != null)
                {
                    BitNotification = new BitNotificationData(dto.BitNotification);
                }
                IsTriggerWord = dto.IsTriggerWord;
                if (dto.IsTriggerWord && dto.WordNotification != null)
                {
                    WordNotification = new WordNotificationData(dto.WordNotification);
                }
                IsTriggerMacro = dto.IsTriggerMacro;
                MacroId = dto.MacroId;
            }
        }

        /// <summary>
        ///     DTOに変換します。
        /// </summary>
        /// <returns></returns>
        public NotificationSettingsDto SaveTo()
        {
            // Flags and MacroId are always written; the child DTOs are filled in below only under
            // their flag, so a child kept while its flag is off is not saved.
            var ret = new NotificationSettingsDto
            {
                IsTriggerBit = IsTriggerBit,
                IsTriggerWord = IsTriggerWord,
                IsTriggerMacro = IsTriggerMacro,
                MacroId = MacroId,
            };
            // Both the flag and a non-null child are required, so a switched-on trigger with no
            // child settings saves with no BitNotification.
            if (IsTriggerBit && BitNotification != null)
            {
                ret.BitNotification = BitNotification.SaveTo();
            }
            if (IsTriggerWord && WordNotification != null)
            {
                ret.WordNotification = WordNotification.SaveTo();
            }
            return ret;
        }
    }

    /// <summary>
    ///     通知設定情報のLocation解決機能を提供します。
    /// </summary>
    public class NotificationSettingsLocationManager : LocationManager
    {
        private readonly INotificationSettingsData _model;

        /// <summary>
        ///     このクラスの新しい インスタンスを初期化します。
        /// </summary>
        /// <param name="model"></param>
        public NotificationSettingsLocationManager([NotNull] INotificationSettingsData model)
        {
          
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        /// <inheritdoc />
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // Null check up front, because every branch below reads frames from the context.
            if (locatingContext == null)
            {
                throw new ArgumentNullException(nameof(locatingContext));
            }

            // Frames are consumed in order: the first decides the branch and the next one is
            // dequeued inside that branch. The == comparisons match only if IdentityLocationFrame
            // compares by the name it was given, because the table returns a new frame on each
            // access.
            var name = locatingContext.Dequeue<IdentityLocationFrame>();

            if (name == NotificationSettingsLocationTable.BitNotification)
            {
                // A second frame other than BitAddress falls through the later checks, none of
                // which match BitNotification, and ends in the exception at the bottom naming the
                // first frame.
                if (locatingContext.Dequeue<IdentityLocationFrame>() == NotificationSettingsLocationTable.BitAddress)
                {
                    // No frames left means the path ends at the address itself. getData receives
                    // the address even when the bit trigger is off, but the result is then false.
                    if (!locatingContext.HasFrame)
                    {
                        // A null BitNotification has no address to pass on, so the match does not
                        // count.
                        if (_model.BitNotification == null)
                        {
                            return false;
                        }
                        getData?.Invoke(new NewAddressToWriteableAddressAdapter(_model.BitNotification.Address));
                        return _model.IsTriggerBit;
                    }
                    // Further frames point inside the address and are resolved by an
                    // AddressLocationManager on the bit address; && skips that lookup entirely
                    // when the bit trigger is off.
                    return _model.IsTriggerBit && new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.BitNotification.Address)).TryGetData(locatingContext, getData);
                }
            }

            // Word branch, same pattern as the bit branch: WordNotification, then WordAddress,
            // then either the address itself or frames inside it.
            if (name == NotificationSettingsLocationTable.WordNotification)
            {
                if (locatingContext.Dequeue<IdentityLocationFrame>() == NotificationSettingsLocationTable.WordAddress)
                {
                    if (!locatingContext.HasFrame)
                    {
                        // As with the bit branch, a missing WordNotification has no address to
                        // hand to getData, so the match is reported as false.
                        if (_model.WordNotification == null)
                        {
                            return false;
                        }
                        getData?.Invoke(new NewAddressToWriteableAddressAdapter(_model.WordNotification.Address));
                        return _model.IsTriggerWord;
                    }
                    // More frames remain, so they go to an AddressLocationManager on the word
                    // address, and only when the word trigger is on.
                    return _model.IsTriggerWord && new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.WordNotification.Address)).TryGetData(locatingContext, getData);
                }
            }
            
            // Macro path: MacroNotification followed by the macro selector's MacroId frame. It
            // reports only whether the macro trigger is on and never calls getData.
            if (name == NotificationSettingsLocationTable.MacroNotification)
            {
                if(locatingContext.Dequeue<IdentityLocationFrame>() == MacroSelectorLocationTable.MacroId)
                {
                    return _model.IsTriggerMacro;
                }
            }

            // Reached for an unknown first frame, or when the second frame does not fit its
            // branch; the exception carries the first frame, not the second.
            throw new NotRecognizedLocationFrameException(name);
        }
    }

    
    /// <summary>
    ///     <see cref="NotificationSettingsData"/>のLocationTableを表します。
    /// </summary>
    public class NotificationSettingsLocationTable
    {
        /// <summary>
        ///     <see cref="NotificationSettingsData.BitNotification"/> を表現するLocationFrame。
        /// </summary>
        public static IdentityLocationFrame BitNotification => new IdentityLocationFrame(nameof(NotificationSettingsData.BitNotification));

        /// <summary>
        ///     <see cref="BitNotificationData.Address"/> を表現するLocationFrame。
        /// </summary>
        public static IdentityLocationFrame BitAddress => new IdentityLocationFrame("BitAddress");

        /// <summary>
        ///     <see cref="NotificationSettingsData.WordNotification"/> を表現するLocationFrame。
        /// </summary>
        public static IdentityLocationFrame WordNotification => new IdentityLocationFrame(nameof(NotificationSettingsData.WordNotification));

        /// <summary>
        ///     <see cref="WordNotificationData.Address"/> を表現するLocationFrame。
        /// </summary>
        public static IdentityLocationFrame WordAddress => new IdentityLocationFrame("WordAddress");

        /// <summary>
        ///     マクロによる通知を表現するLocationFrame。
        /// </summary>
        public static IdentityLocationFrame MacroNotification => new IdentityLocationFrame("MacroNotification");
    }
}
