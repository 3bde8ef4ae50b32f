/*
 * Holds a numeric/character part's keyboard settings as a CSLA object. These are a
 * keyboard-configuration child plus input-order and group values. Load takes a data object,
 * resolves a KeyboardConfigInfo through the injected resolver, and loads it with the device and
 * address-label services. It then copies the flags and numbers inside BypassPropertyChecks, so
 * loading fires no rules or change events. Code using INumericCharKeyBoard reaches the same
 * keyboard child through an explicit interface member.
 */
using System;
using Csla;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common.Keyboard;
using FenviDor.Hmi.Components.Parts.NumericCharPart.KeySet;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet;
using FenviDor.Model;
using ICSharpCode.Core;

namespace FenviDor.Hmi.Components.Parts.NumericChar.KeyBoard
{
    /// <summary>
    /// 键盘数据。
    /// </summary>
    public class NumericCharKeyBoardInfo : DataModelBase<NumericCharKeyBoardInfo, NumericCharKeyBoardData>, INumericCharKeyBoard
    {
        #region 自定义属性



        /// <summary>
        /// 解析器，HMIWIZARD程序集中。
        /// </summary>
        private readonly IDependencyResolver _resolver;

        #endregion

        #region Dependency Property

        /// <summary>
        /// A child relationship, so CSLA rolls the keyboard configuration's validity and dirty
        /// state into this object.
        /// </summary>
        public static readonly PropertyInfo<KeyboardConfigInfo> KeyBoardProperty =
            RegisterProperty<KeyboardConfigInfo>(c => c.KeyBoard, RelationshipTypes.Child);
        public KeyboardConfigInfo KeyBoard
        {
            get { return GetProperty(KeyBoardProperty); }
            set { SetProperty(KeyBoardProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseInputOrderProperty = RegisterProperty<bool>(c => c.UseInputOrder);
        public bool UseInputOrder
        {
            get { return GetProperty(UseInputOrderProperty); }
            set { SetProperty(UseInputOrderProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseNotInputOrderProperty = RegisterProperty<bool>(c => c.UseNotInputOrder);
        public bool UseNotInputOrder
        {
            get { return GetProperty(UseNotInputOrderProperty); }
            set { SetProperty(UseNotInputOrderProperty, value); }
        }

        public static readonly PropertyInfo<int> InputOrderProperty = RegisterProperty<int>(c => c.InputOrder);
        public int InputOrder
        {
            get { return GetProperty(InputOrderProperty); }
            set { SetProperty(InputOrderProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseGroupProperty = RegisterProperty<bool>(c => c.UseGroup);
        public bool UseGroup
        {
            get { return GetProperty(UseGroupProperty); }
            set { SetProperty(UseGroupProperty, value); }
        }

        public static readonly PropertyInfo<int> GroupProperty = RegisterProperty<int>(c => c.Group);
        public int Group
        {
            get { return GetProperty(GroupProperty); }
            set { SetProperty(GroupProperty, value); }
        }

        #endregion

        #region Ctor

        public NumericCharKeyBoardInfo(IDependencyResolver resolver)
        {
            // The resolver is required for Load, which resolves the keyboard child through it;
            // null throws here at construction.
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        #endregion

        #region HMIWIZARD Form Initialize

        public NumericCharKeyBoardInfo Load([NotNull] NumericCharKeyBoardData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            // A null data object throws before any property changes, and Data is stored first so
            // it matches the values copied below.
            Data = data ?? throw new ArgumentNullException(nameof(data));

            using (BypassPropertyChecks)
            {
                // The keyboard child is built before the plain values are copied and is the only
                // part that uses the two services.
                KeyBoard = _resolver.Resolve<KeyboardConfigInfo>().Load(data.KeyBoard, deviceService, addressLabelService);
                UseInputOrder = data.UseInputOrder;
                UseNotInputOrder = data.UseNotInputOrder;
                InputOrder = data.InputOrder;
                UseGroup = data.UseGroup;
                Group = data.Group;   
            }

            return this;
        }

        #endregion


        #region INumericCharKeyBoard , IKeyBoradConfig

        /// <summary>
        /// Returns the same KeyboardConfigInfo instance, typed only as IKeyBoradConfig, for callers
        /// using the interface.
        /// </summary>
        IKeyBoradConfig INumericCharKeyBoard.KeyBoradConfig => KeyBoard;

        #endregion

        
    }
}
