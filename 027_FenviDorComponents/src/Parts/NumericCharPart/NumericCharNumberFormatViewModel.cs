/*
 * Backs the number-format settings page of a numeric-character part. It exposes the option lists
 * and derived bounds that the view binds to, and keeps the model's limit constants, logic and
 * offset constants and computation type consistent as the user edits them. The constructor loads
 * the option collections and builds a sub-macro list that starts with a placeholder entry. While
 * the view is open, Model_PropertyChanged listens to the model: when the digit counts, data type,
 * limit flag or password flag change, it raises notifications for the derived getters and writes
 * new values back into the model. GetView caches spinner controls from the view so that handler
 * can clamp digit counts to their ranges.
 */
using System.Globalization;
using FenviDor.HMI.Controls;
using Microsoft.Windows.Controls;
using Torvoto.Annotations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Caliburn.Micro;
using ContinuousLinq;
using Csla.Core;
using Torvoto.Infrastructure;
using FenviDor.Components.Converter;
using FenviDor.Components.DataSource;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Macro;
using FenviDor.Services.Fs;
using FenviDor.View;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Linq.Expressions;
using ICSharpCode.Core;


namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// Screen over the number-format property object of a NumericCharInfo. Several getters below
    /// read and also write Model, so binding refreshes can change model values.
    /// </summary>
    public class NumericCharNumberFormatViewModel : ScreenBase<NumericCharNumberFormatPropertyInfo>
    {
        /// <summary>
        /// Option lists the view binds to. All four are fetched once in the constructor; only
        /// NumericCharDataTypeCollection is fetched again later, when the password flag changes.
        /// </summary>
        public NumericCharValueTypeCollection NumericCharValueTypeCollection { get; set; }
        public NumericalLogicTypeCollection NumericalLogicTypeCollection { get; set; }
        public NumericCharDataTypeCollection NumericCharDataTypeCollection { get; set; }
        public OffSetTypeCollection OffSetTypeCollection { get; set; }
        /// <summary>
        /// Backing field for SubMacros. Index 0 is always the placeholder entry built in the
        /// constructor.
        /// </summary>
        private ReadOnlyContinuousCollection<KeyValuePair<Guid, string>> _subMacros;
        private bool _logicAndOffSetIsEnabled;
        /// <summary>
        /// Spinner and address controls cached by GetView. They stay null until a
        /// NumericCharNumberFormatView is attached, which is why Model_PropertyChanged checks the
        /// integer, decimal and offset spinners before clamping against their ranges.
        /// </summary>
        private IntegerUpDown _intUpDown;
        private IntegerUpDown _decUpDown;
        private IntegerUpDown _offSetUpDown;
        private DoubleUpDown _minConstantUpDown;
        private DoubleUpDown _maxConstantUpDown;
        private AddressBox _minAddressboxUpDown;
        private AddressBox _maxAddressboxUpDown;

        public ReadOnlyContinuousCollection<KeyValuePair<Guid, string>> SubMacros
        {
            get
            {
                return _subMacros;
            }
            set
            {
                // Skips both the assignment and the notification when the same collection is
                // assigned again.
                if (Equals(value, _subMacros))
                    return;

                _subMacros = value;
                NotifyOfPropertyChange(() => SubMacros);
            }
        }
        /// <summary>
        /// Builds the option lists and the sub-macro choice list for the given part. The base
        /// screen receives the part's NumberFormatProperty, and that object becomes Model for every
        /// member below.
        /// </summary>
        public NumericCharNumberFormatViewModel([NotNull]NumericCharInfo numericCharNumberFormatPropertyInfo)
            : base(numericCharNumberFormatPropertyInfo.NumberFormatProperty)
        {
            #region Preconditions
            if (ReferenceEquals(numericCharNumberFormatPropertyInfo, null))
            {
                throw new ArgumentNullException("numericCharNumberFormatPropertyInfo");
            }
            #endregion
            // The title comes from a resource key resolved by the string parser, so the displayed
            // text depends on the loaded resources.
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharNumberFormatView.Title}");
            NumericCharValueTypeCollection = FenviDor.Components.DataSource.NumericCharValueTypeCollection.Fetch();
            NumericalLogicTypeCollection = FenviDor.Components.DataSource.NumericalLogicTypeCollection.Fetch();
            // When the model is a password field, the data-type list is fetched with the true
            // flag, which gives a different set of choices. The same choice is repeated in
            // Model_PropertyChanged whenever IsPassword changes.
            NumericCharDataTypeCollection = !Model.IsPassword ? FenviDor.Components.DataSource.NumericCharDataTypeCollection.Fetch() : FenviDor.Components.DataSource.NumericCharDataTypeCollection.Fetch(true);
            OffSetTypeCollection = FenviDor.Components.DataSource.OffSetTypeCollection.Fetch();
            // The first entry pairs Guid.Empty with a resource "no use" text, so the list always
            // has at least one item, even when no sub-macros exist.
            var newSource = new ObservableCollection<KeyValuePair<Guid, string>>
            {
                new KeyValuePair<Guid, string>(Guid.Empty, FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartChannelView.NoUse}"))
            }.AsReadOnly();
            // Only macros whose type is SubMacro are taken, each turned into an id/name pair.
            var list = MacroService.GetMacros().Where(t => t.MacroType == FenviDor.Hmi.Macro.MacroType.SubMacro)
                .Select(t => new KeyValuePair<Guid, string>(t.UniqueId, t.Name));
            // Appends the sub-macros after the placeholder, so real macros start at index 1.
            SubMacros = newSource.Concat(list);
        }
        /// <summary>
        /// Opens macro editing from the page. If at least one real sub-macro exists (Count above 1,
        /// because of the placeholder), it edits the first one, at index 1. Otherwise it opens the
        /// macro library in edit mode for sub-macros.
        /// </summary>
        public void SubMacroManangeButton()
        {
            if (SubMacros.Count > 1)
            {
                MacroService.EditMacroInfoById(SubMacros[1].Key, FenviDor.Hmi.Macro.MacroType.SubMacro);
            }
            else
            {
                MacroService.OpenMacroLibEditMode(true, FenviDor.Hmi.Macro.MacroType.SubMacro);
            }
        }
        public void ZoomButton()
        {
            // Builds a fixed-size 465 by 200 modal window, centered on screen and owned by this
            // screen's window, to show three explanation texts taken from resources.
            var wn = new Window
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Title = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharPart.Explain}"),
                Height = 200,
                Width = 465,
                ResizeMode = ResizeMode.NoResize,
                Owner = Window,
                Icon = ProductInformation.DefaultIcon,
            };
            var panel = new StackPanel { Margin = new Thickness(10) };

            // The first text is the heading at size 13. The next two are 11-point paragraphs that
            // wrap within the fixed width.
            panel.Children.Add(new TextBlock
            {
                Margin = new Thickness(10),
                FontSize = 13,
                Text = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharPart.Explain1}")
            });
            panel.Children.Add(new TextBlock
            {
                Margin = new Thickness(10),
                FontSize = 11,
                Text = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharPart.Explain2}"),
                TextWrapping = TextWrapping.Wrap,
            });
            panel.Children.Add(new TextBlock
            {
                Margin = new Thickness(10),
                FontSize = 11,
                Text = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharPart.Explain3}"),
                TextWrapping = TextWrapping.Wrap,
            });
            wn.Content = panel;
            wn.ShowInTaskbar = false;
            // ShowDialog blocks until the user closes the window. With ShowInTaskbar off, it
            // appears only over its owner.
            wn.ShowDialog();
        }
        /// <summary>
        /// Opens the ratio test dialog modally through the window manager resolved from the IoC
        /// container.
        /// </summary>
        public void PerButton()
        {
            var wn = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>();
            // The test view model is given this same Model, so it works on the live settings
            // rather than on separate values.
            var viewModel = new NumericRatioCaculateTestViewModel(Model);
            wn.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
        }
        /// <summary>
        /// Lower bound for the min/max constant spinners of decimal data types. It is 0 when the
        /// format has no digits. With limiting off it is the type default from GetDefaultMin. With
        /// limiting on it is built by NumberFormatToDoubleFormatConverter.GetNum from the type's
        /// lowest value and the configured digit count.
        /// </summary>
        public double DoubleUpDownMinimum
        {
            get
            {
                // Both digit counts are converted to int through invariant-culture text before
                // they are added.
                var intValue = int.Parse(Model.IntegerValue.ToString(CultureInfo.InvariantCulture));
                var decimalValue = int.Parse(Model.DecimalValue.ToString(CultureInfo.InvariantCulture));
                // A format with zero integer and zero decimal digits gives a bound of 0, and the
                // type is never looked at.
                if ((intValue + decimalValue) == 0)
                {
                    return 0;
                }
                // Total digit count given to GetNum. For example, IntegerValue 3 and DecimalValue
                // 2 give floatCount 5.
                int floatCount = intValue + decimalValue;
                double result = 0.0;
                var isNumericalLimit = Convert.ToBoolean(Model.IsNumericalLimit);
                var dataType = Model.DataType;
                double defaultMin = GetDefaultMin(dataType);
                switch (dataType)
                {
                    case NumericCharDataType.BCD16:
                        // Unsigned and BCD types pass "0" with length 1, so their limited lower
                        // bound depends only on the digit count.
                        result = isNumericalLimit ? NumberFormatToDoubleFormatConverter.GetNum("0", 1, floatCount) : defaultMin;
                        break;
                    case NumericCharDataType.BCD32:
                        result = isNumericalLimit ? NumberFormatToDoubleFormatConverter.GetNum("0", 1, floatCount) : defaultMin;
                        break;
                    case NumericCharDataType.Int16:
                        // Signed types pass the magnitude of their lowest value with isMinus set:
                        // 32768 with 5 digits for Int16, and 2147483648 with 10 digits for Int32.
                        result = isNumericalLimit ? NumberFormatToDoubleFormatConverter.GetNum("32768", length: 5, isMinus: true, floatCount: floatCount) : defaultMin;
                        break;
                    case NumericCharDataType.Uint16:
                        result = isNumericalLimit ? NumberFormatToDoubleFormatConverter.GetNum("0", 1, floatCount) : defaultMin;
                        break;
                    case NumericCharDataType.Int32:
                        result = isNumericalLimit
                            ? NumberFormatToDoubleFormatConverter.GetNum("2147483648", length: 10, isMinus: true,
                                floatCount: floatCount)
                            : defaultMin;
                        break;
                    case NumericCharDataType.Uint32:
                        result = isNumericalLimit ? NumberFormatToDoubleFormatConverter.GetNum("0", 1, floatCount) : defaultMin;
                        break;
                    case NumericCharDataType.Float:
                        // For Float the integer and decimal digits are passed apart: floatCount
                        // minus decimalValue is the integer digit count, and decimalCount carries
                        // the decimals. With 3 integer and 2 decimal digits, GetNum gets
                        // floatCount 3 and decimalCount 2.
                        result = isNumericalLimit
                             ? NumberFormatToDoubleFormatConverter.GetNum("1000000000", length: 10, floatCount: floatCount - decimalValue, isMinus: true, decimalCount: decimalValue)
                             : defaultMin;
                        break;
                    case NumericCharDataType.Double:
                        // Double has no bound here and throws. GetDefaultMin and GetDefaultMax
                        // throw for it as well.
                        throw new ArgumentException("FenviDor.Components.Parts.NumericCharPart.NumericCharDataType.Double");
                    case NumericCharDataType.Hex16:
                    case NumericCharDataType.Hex32:
                    case NumericCharDataType.Binary16:
                    case NumericCharDataType.Binary32:
                        // Hex and binary types leave result at 0.0; their lower bound is handled
                        // through Minimum and Maximum instead.
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                return result;
            }
        }
        /// <summary>
        /// Binding target whose getter always returns 0. When limiting is on, reading it also
        /// resets Model.MinValueConstant to 0 if the constant lies below the floor for the current
        /// data type.
        /// </summary>
        public double Minimum
        {
            get
            {
                if (Model.IsNumericalLimit)
                {
                    if (Model.DataType == NumericCharDataType.Int16)
                    {
                        // For Int16, a constant of -40000 is below -32768 and becomes 0, while
                        // -100 is kept.
                        Model.MinValueConstant = Model.MinValueConstant < -32768.0 ? 0 : Model.MinValueConstant;
                    }
                    else if (Model.DataType == NumericCharDataType.Int32)
                    {
                        Model.MinValueConstant = Model.MinValueConstant < -2147483648.0 ? 0 : Model.MinValueConstant;
                    }
                    else if (Model.DataType == NumericCharDataType.Float)
                    {
                        // The Float floor is the single-precision minimum written as a double.
                        Model.MinValueConstant = Model.MinValueConstant < -3.4028234663852886E+38 ? 0 : Model.MinValueConstant;
                    }
                    else if (Model.DataType == NumericCharDataType.Double)
                    {
                        Model.MinValueConstant = Model.MinValueConstant < double.MinValue ? 0 : Model.MinValueConstant;
                    }
                    else
                    {
                        // Every other type uses 0 as its floor, so any negative constant becomes
                        // 0.
                        Model.MinValueConstant = Model.MinValueConstant < 0 ? 0 : Model.MinValueConstant;
                    }
                }
                // Model_PropertyChanged uses this 0 as the lower constant for hex and binary
                // types.
                return 0;
            }
        }
        /// <summary>
        /// Upper bound for the constant spinners. It mirrors DoubleUpDownMinimum, with the type's
        /// highest value and no sign.
        /// </summary>
        public double DoubleUpDownMaximum
        {
            get
            {
                var intValue = int.Parse(Model.IntegerValue.ToString(CultureInfo.InvariantCulture));
                var decimalValue = int.Parse(Model.DecimalValue.ToString(CultureInfo.InvariantCulture));
                // Zero total digits give an upper bound of 0, matching the lower bound.
                if ((intValue + decimalValue) == 0)
                {
                    return 0;
                }

                var floatCount = intValue + decimalValue;
                double result;
                var isNumericalLimit = Convert.ToBoolean(Model.IsNumericalLimit);
                var dataType = Model.DataType;
                var defaultMax = GetDefaultMax(dataType);
                switch (dataType)
                {
                    case NumericCharDataType.BCD16:
                        // BCD limits are all-nines digit strings: 9999 with 4 digits for BCD16 and
                        // 99999999 with 8 for BCD32.
                        result = isNumericalLimit
                            ? NumberFormatToDoubleFormatConverter.GetNum("9999", length: 4, floatCount: floatCount)
                            : defaultMax;
                        break;
                    case NumericCharDataType.BCD32:
                        result = isNumericalLimit
                            ? NumberFormatToDoubleFormatConverter.GetNum("99999999", length: 8, floatCount: floatCount)
                            : defaultMax;
                        break;
                    case NumericCharDataType.Int16:
                        // The Int16 and Int32 maxima are one less in magnitude than the minima
                        // used in DoubleUpDownMinimum (32767 against 32768).
                        result = isNumericalLimit
                            ? NumberFormatToDoubleFormatConverter.GetNum("32767", length: 5, floatCount: floatCount)
                            : defaultMax;
                        break;
                    case NumericCharDataType.Uint16:
                        result = isNumericalLimit
                            ? NumberFormatToDoubleFormatConverter.GetNum("65535", length: 5, floatCount: floatCount)
                            : defaultMax;
                        break;
                    case NumericCharDataType.Int32:
                        result = isNumericalLimit
                            ? NumberFormatToDoubleFormatConverter.GetNum("2147483647", length: 10, floatCount: floatCount)
                            : defaultMax;
                        break;
                    case NumericCharDataType.Uint32:
                        result = isNumericalLimit
                            ? NumberFormatToDoubleFormatConverter.GetNum("4294967295", length: 10, floatCount: floatCount)
                            : defaultMax;
                        break;
                    case NumericCharDataType.Hex16:
                    case NumericCharDataType.Hex32:
                    case NumericCharDataType.Binary16:
                    case NumericCharDataType.Binary32:
                        // Hex and binary always get the type default here, whatever the limit
                        // flag. Their digit-aware limit comes from Maximum.
                        result = defaultMax;
                        break;
                    case NumericCharDataType.Float:
                        // Float splits digits the same way as in DoubleUpDownMinimum, only without
                        // isMinus.
                        result = isNumericalLimit ? NumberFormatToDoubleFormatConverter.GetNum("1000000000", length: 10, floatCount: floatCount - decimalValue, decimalCount: decimalValue) : defaultMax;
                        break;
                    case NumericCharDataType.Double:
                        // Double throws, as in the other bound getters.
                        throw new ArgumentException("FenviDor.Components.Parts.NumericCharPart.NumericCharDataType.Double");
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                return result;
            }
        }
        /// <summary>
        /// Highest allowed offset value: 15 for each 16-bit type, and 31 for each 32-bit type,
        /// Float and Double. Model_PropertyChanged lowers OffsetValueConstant to this when the data
        /// type changes. A value outside the enum throws.
        /// </summary>
        public uint OffsetMaximum
        {
            get
            {
                uint offsetMaximum;
                switch (Model.DataType)
                {
                    case NumericCharDataType.BCD16:
                        offsetMaximum = 15;
                        break;
                    case NumericCharDataType.Uint16:
                        offsetMaximum = 15;
                        break;
                    case NumericCharDataType.Uint32:
                        offsetMaximum = 31;
                        break;
                    case NumericCharDataType.BCD32:
                        offsetMaximum = 31;
                        break;
                    case NumericCharDataType.Int16:
                        offsetMaximum = 15;
                        break;
                    case NumericCharDataType.Int32:
                        offsetMaximum = 31;
                        break;
                    case NumericCharDataType.Float:
                        offsetMaximum = 31;
                        break;
                    case NumericCharDataType.Hex16:
                        offsetMaximum = 15;
                        break;
                    case NumericCharDataType.Hex32:
                        offsetMaximum = 31;
                        break;
                    case NumericCharDataType.Binary16:
                        offsetMaximum = 15;
                        break;
                    case NumericCharDataType.Binary32:
                        offsetMaximum = 31;
                        break;
                    case NumericCharDataType.Double:
                        offsetMaximum = 31;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                return offsetMaximum;
            }
        }
        /// <summary>
        /// Highest allowed logic-operation constant: 65535 for 16-bit types, and uint.MaxValue for
        /// 32-bit types, Float and Double. It is re-read after a data-type change to cap
        /// LogicValueConstant.
        /// </summary>
        public uint HexMaximum
        {
            get
            {
                uint result;
                switch (Model.DataType)
                {
                    case NumericCharDataType.BCD16:
                        result = 65535;
                        break;
                    case NumericCharDataType.Uint16:
                        result = 65535;
                        break;
                    case NumericCharDataType.Uint32:
                        result = uint.MaxValue;
                        break;
                    case NumericCharDataType.BCD32:
                        result = uint.MaxValue;
                        break;
                    case NumericCharDataType.Int16:
                        result = 65535;
                        break;
                    case NumericCharDataType.Int32:
                        result = uint.MaxValue;
                        break;
                    case NumericCharDataType.Float:
                        result = uint.MaxValue;
                        break;
                    case NumericCharDataType.Hex16:
                        result = 65535;
                        break;
                    case NumericCharDataType.Hex32:
                        result = uint.MaxValue;
                        break;
                    case NumericCharDataType.Binary16:
                        result = 65535;
                        break;
                    case NumericCharDataType.Binary32:
                        result = uint.MaxValue;
                        break;
                    case NumericCharDataType.Double:
                        result = uint.MaxValue;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                return result;
            }
        }
        /// <summary>
        /// Upper constant for hex and binary types when limiting is on. It depends on the integer
        /// digit count, and Model_PropertyChanged writes it into MaxValueConstant. With limiting
        /// off it is GetDefaultMax for any type.
        /// </summary>
        public double Maximum
        {
            get
            {
                double result = 0;
                if (Model.IsNumericalLimit)
                {
                    switch (Model.DataType)
                    {
                        case NumericCharDataType.Hex16:
                        case NumericCharDataType.Hex32:
                            // Each hex digit holds four bits, so n digits give 16^n - 1: 2 digits
                            // give 255 and 8 give 4294967295. A count outside 1 to 8 leaves result
                            // at 0.
                            switch (Model.IntegerValue)
                            {
                                case 1:
                                    result = 15;
                                    break;
                                case 2:
                                    result = 255;
                                    break;
                                case 3:
                                    result = 4095;
                                    break;
                                case 4:
                                    result = 65535;
                                    break;
                                case 5:
                                    result = 1048575;
                                    break;
                                case 6:
                                    result = 16777215;
                                    break;
                                case 7:
                                    result = 268435455;
                                    break;
                                case 8:
                                    result = 4294967295;
                                    break;
                            }
                            break;
                        case NumericCharDataType.Binary16:
                        case NumericCharDataType.Binary32:
                            // Each binary digit is one bit, so n digits give 2^n - 1. For example,
                            // 8 digits give 255.
                            result = Math.Pow(2, Model.IntegerValue) - 1;
                            break;
                        // Other data types give 0 here while limiting is on. Their bounds come
                        // from DoubleUpDownMinimum and DoubleUpDownMaximum instead.
                        default:
                            break;
                    }
                }
                else
                {
                    result = GetDefaultMax(Model.DataType);
                }
                return result;
            }
        }

        /// <summary>
        /// The setter notifies on every assignment, even an equal one. It also notifies
        /// IsNumericalComputationEnabled, so bindings for that property refresh at the same time.
        /// </summary>
        public bool LogicAndOffSetIsEnabled
        {
            get { return _logicAndOffSetIsEnabled; }
            set
            {
                _logicAndOffSetIsEnabled = value;
                NotifyOfPropertyChange(() => LogicAndOffSetIsEnabled);
                NotifyOfPropertyChange(() => IsNumericalComputationEnabled);
            }
        }

        /// <summary>
        /// Whether the numerical-computation options can be used. It is false for any password
        /// field. It is also false for hex and binary types when the parent part is a numeric
        /// display. In that case the getter also turns computation off in the model and selects
        /// logic operation, so reading it can change Model.
        /// </summary>
        public bool IsNumericalComputationEnabled
        {
            get
            {
                bool returnValue = true;
                // Model.Parent is only checked when it is a NumericCharInfo. For any other parent,
                // or none, only the password flag matters.
                var numericCharInfo = Model.Parent as NumericCharInfo;
                if (numericCharInfo != null && numericCharInfo.CommonProperty.OPAttrib == OperationAttrib.NumericDisplay)
                {
                    if (Model.DataType == NumericCharDataType.Binary16
                        || Model.DataType == NumericCharDataType.Binary32
                        || Model.DataType == NumericCharDataType.Hex16
                        || Model.DataType == NumericCharDataType.Hex32)
                    {
                        returnValue = false;
                        Model.IsNumericalComputation = false;
                        Model.ComputationType = NumericalComputationType.LogicOperation;
                    }
                }
                return !Model.IsPassword && returnValue;
            }
        }

        /// <summary>
        /// Whether the decimal-digit setting is shown. It is hidden for password fields, and for
        /// hex and binary types when the part is a numeric display or read-only. Unlike the
        /// computation getter, this one changes nothing in the model.
        /// </summary>
        public bool IsDecimalVisibility
        {
            get
            {
                bool returnValue = true;
                var numericCharInfo = Model.Parent as NumericCharInfo;
                if (numericCharInfo != null)
                    if (numericCharInfo.CommonProperty.OPAttrib == OperationAttrib.NumericDisplay || numericCharInfo.CommonProperty.OPAttrib == OperationAttrib.ReadOnly)
                    {
                        if (Model.DataType == NumericCharDataType.Binary16
                            || Model.DataType == NumericCharDataType.Binary32
                            || Model.DataType == NumericCharDataType.Hex16
                            || Model.DataType == NumericCharDataType.Hex32)
                        {
                            returnValue = false;
                        }
                    }
                return !Model.IsPassword && returnValue;
            }
        }

        /// <summary>
        /// Whether the show-plus option is offered. Only Int16, Int32, Float and Double keep it,
        /// and not for password fields. For every other type the getter also clears
        /// Model.IsShowPlus, so reading it can change the model.
        /// </summary>
        public bool IsShowPlusEnabled
        {
            get
            {
                bool returnValue = true;
                if (Model.DataType == NumericCharDataType.Uint16
                    || Model.DataType == NumericCharDataType.Uint32
                       || Model.DataType == NumericCharDataType.BCD16
                    || Model.DataType == NumericCharDataType.BCD32
                    || Model.DataType == NumericCharDataType.Binary16
                    || Model.DataType == NumericCharDataType.Binary32
                    || Model.DataType == NumericCharDataType.Hex16
                    || Model.DataType == NumericCharDataType.Hex32)
                {
                    Model.IsShowPlus = false;
                    returnValue = false;
                }
                return !Model.IsPassword && returnValue;
            }
        }

        /// <summary>
        /// The screen creates its own view. GetView relies on this type when it casts the view to
        /// find the named controls.
        /// </summary>
        protected override object CreateView()
        {
            return new NumericCharNumberFormatView();
        }

        /// <summary>
        /// Page visibility follows the model's enabled flag. Model_PropertyChanged raises this name
        /// when IsEnabled changes.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return Model.IsEnabled;
            }
        }

        /// <summary>
        /// Radio-button handlers that each select one computation type in the model.
        /// Model_PropertyChanged also sets ComputationType when the data type changes, replacing
        /// what these handlers chose.
        /// </summary>
        public void Per_radioButton()
        {
            this.Model.ComputationType = NumericalComputationType.RatioTransformation;
        }
        public void Zoom_radioButton()
        {
            this.Model.ComputationType = NumericalComputationType.Zoom;
        }
        public void Logic_radioButton()
        {
            this.Model.ComputationType = NumericalComputationType.LogicOperation;
        }
        public void OffSet_radioButton()
        {
            this.Model.ComputationType = NumericalComputationType.Displacement;
        }

        /// <summary>
        /// After the base screen supplies the view, keeps references to its spinners and address
        /// boxes. These stay null if the view is not a NumericCharNumberFormatView.
        /// </summary>
        public override object GetView(object context = null)
        {
            var view = base.GetView(context);
            var vvView = View as NumericCharNumberFormatView;
            if (vvView != null)
            {
                _intUpDown = vvView.IntUpDown;
                _decUpDown = vvView.DecUpDown;
                _offSetUpDown = vvView.OffSetUpDown;
                _minConstantUpDown = vvView.MinValueConstant;
                _maxConstantUpDown = vvView.MaxValueConstant;
                _minAddressboxUpDown = vvView.UpDown_Minaddressbox;
                _maxAddressboxUpDown = vvView.UpDown_Maxaddressbox;
            }
            return view;
        }

        /// <summary>
        /// Reacts to model changes while the view is open. It is attached in OnViewOpened and
        /// detached in OnViewClosed. If the model raises PropertyChanged for the values this
        /// handler assigns, the handler runs again inside itself with that property's name, so the
        /// order of the blocks below affects the final values.
        /// </summary>
        void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == NumericCharNumberFormatPropertyInfo.IsEnabledProperty.Name)
            {
                NotifyOfPropertyChange("IsVisible");
            }
            // Any change to the digit counts, the data type or the limit flag recomputes all four
            // bounds and rewrites both limit constants.
            if (e.PropertyName == NumericCharNumberFormatPropertyInfo.IntegerValueProperty.Name
                || e.PropertyName == NumericCharNumberFormatPropertyInfo.DecimalValueProperty.Name
                || e.PropertyName == NumericCharNumberFormatPropertyInfo.DataTypeProperty.Name
                || e.PropertyName == NumericCharNumberFormatPropertyInfo.IsNumericalLimitProperty.Name)
            {
                NotifyOfPropertyChange(() => DoubleUpDownMinimum);
                NotifyOfPropertyChange(() => DoubleUpDownMaximum);
                NotifyOfPropertyChange(() => Minimum);
                NotifyOfPropertyChange(() => Maximum);
                // With limiting off, both limits become constants set to the full type range. For
                // example, Int16 gives -32768 and 32767.
                if (!Model.IsNumericalLimit)
                {
                    Model.MinValueType = NumericCharValueType.Constant;
                    Model.MaxValueType = NumericCharValueType.Constant;
                    Model.MinValueConstant = GetDefaultMin(Model.DataType);
                    Model.MaxValueConstant = GetDefaultMax(Model.DataType);
                }
                else
                {
                    // With limiting on, hex and binary types take their limits from Minimum (0)
                    // and the digit-based Maximum. For example, Hex16 with 4 digits gives 0 to
                    // 65535. Other types use the GetNum-based bounds.
                    if (Model.DataType == NumericCharDataType.Binary16
                        || Model.DataType == NumericCharDataType.Binary32
                        || Model.DataType == NumericCharDataType.Hex16
                        || Model.DataType == NumericCharDataType.Hex32)
                    {
                        Model.MinValueConstant = Minimum;
                        Model.MaxValueConstant = Maximum;
                    }
                    else
                    {
                        Model.MinValueConstant = DoubleUpDownMinimum;
                        Model.MaxValueConstant = DoubleUpDownMaximum;
                    }
                }
                // Only a data-type change caps the logic and offset constants to the new type's
                // range, and resets the computation type to the default for that type family.
                if (e.PropertyName == NumericCharNumberFormatPropertyInfo.DataTypeProperty.Name)
                {
                    NotifyOfPropertyChange(() => HexMaximum);
                    // Switching from a 32-bit to a 16-bit type lowers a logic constant of, for
                    // example, 100000 to 65535.
                    if (Model.LogicValueConstant > HexMaximum)
                    {
                        Model.LogicValueConstant = HexMaximum;
                    }
                    NotifyOfPropertyChange(() => OffsetMaximum);
                    if (Model.OffsetValueConstant > OffsetMaximum)
                    {
                        Model.OffsetValueConstant = OffsetMaximum;
                    }
                    // Hex and binary types get logic operation; every other type gets ratio
                    // transformation.
                    switch (Model.DataType)
                    {
                        case NumericCharDataType.Hex16:
                        case NumericCharDataType.Hex32:
                        case NumericCharDataType.Binary16:
                        case NumericCharDataType.Binary32:
                            Model.ComputationType = NumericalComputationType.LogicOperation;
                            break;
                        default:
                            Model.ComputationType = NumericalComputationType.RatioTransformation;
                            break;
                    }
                }
            }
            // A password-flag change refetches the data-type list and refreshes the three
            // enable/visibility getters before the data type is reassigned.
            if (e.PropertyName == NumericCharNumberFormatPropertyInfo.IsPasswordProperty.Name)
            {
                NumericCharDataTypeCollection = !Model.IsPassword ? FenviDor.Components.DataSource.NumericCharDataTypeCollection.Fetch() : FenviDor.Components.DataSource.NumericCharDataTypeCollection.Fetch(true);
                NotifyOfPropertyChange(() => NumericCharDataTypeCollection);
                NotifyOfPropertyChange(() => IsDecimalVisibility);
                NotifyOfPropertyChange(() => IsNumericalComputationEnabled);
                NotifyOfPropertyChange(() => IsShowPlusEnabled);
                // For Uint16 or Uint32, the type is set to the other value and then back. The
                // final type stays the same, but the model sees a data-type change, so the
                // data-type handling runs again. Any other type is replaced by Uint16.
                if (Model.DataType == NumericCharDataType.Uint32)
                {
                    Model.DataType = NumericCharDataType.Uint16;
                    Model.DataType = NumericCharDataType.Uint32;
                }
                else if (Model.DataType == NumericCharDataType.Uint16)
                {
                    Model.DataType = NumericCharDataType.Uint32;
                    Model.DataType = NumericCharDataType.Uint16;
                }
                else
                {
                    Model.DataType = NumericCharDataType.Uint16;
                }
            }
            // On a data-type change the digit counts are reset to 4 integer and 0 decimal. Each
            // value is then clamped into the cached spinner's range when that spinner and both its
            // limits exist.
            if (e.PropertyName == NumericCharNumberFormatPropertyInfo.DataTypeProperty.Name)
            {
                Model.IntegerValue = 4;
                Model.DecimalValue = 0;
                if (_intUpDown != null && _intUpDown.Minimum != null && _intUpDown.Maximum != null)
                {

                    // Spinner limits are cast to byte before comparing. For example, with the
                    // integer spinner limited to 1 to 3, the reset value 4 becomes 3.
                    var min = (byte)_intUpDown.Minimum.Value;
                    var max = (byte)_intUpDown.Maximum.Value;
                    Model.IntegerValue = Model.IntegerValue < min ? min : Model.IntegerValue > max ? max : Model.IntegerValue;
                }
                if (_decUpDown != null && _decUpDown.Minimum != null && _decUpDown.Maximum != null)
                {

                    var min = (byte)_decUpDown.Minimum.Value;
                    var max = (byte)_decUpDown.Maximum.Value;
                    Model.DecimalValue = Model.DecimalValue < min ? min : Model.DecimalValue > max ? max : Model.DecimalValue;
                }
                if (_offSetUpDown != null && _offSetUpDown.Minimum != null && _offSetUpDown.Maximum != null)
                {
                    var min = (byte)_offSetUpDown.Minimum.Value;
                    var max = (byte)_offSetUpDown.Maximum.Value;
                    // The offset value is clamped in the same way. It is not reset first, so it
                    // keeps its current value when that is in range.
                    Model.OffSetValue = Model.OffSetValue < min ? min : Model.OffSetValue > max ? max : Model.OffSetValue;
                }
                // These getters depend on the data type and can change model flags when read, so
                // they are refreshed last, after the type-dependent values are set.
                NotifyOfPropertyChange(() => IsNumericalComputationEnabled);
                NotifyOfPropertyChange(() => IsDecimalVisibility);
                NotifyOfPropertyChange(() => IsShowPlusEnabled);
            }
        }

        /// <summary>
        /// Full lower value for each data type, used when limiting is off. It is 0 for unsigned,
        /// BCD, hex and binary types, the signed minimum for Int16 and Int32, and -1000000000 for
        /// Float.
        /// </summary>
        public static double GetDefaultMin(NumericCharDataType dataType)
        {
            double result = 0;
            switch (dataType)
            {
                case NumericCharDataType.BCD16:
                    result = 0;
                    break;
                case NumericCharDataType.BCD32:
                    result = 0;
                    break;
                case NumericCharDataType.Int16:
                    result = -32768;
                    break;
                case NumericCharDataType.Uint16:
                    result = 0;
                    break;
                case NumericCharDataType.Int32:
                    result = -2147483648;
                    break;
                case NumericCharDataType.Uint32:
                    result = 0;
                    break;
                case NumericCharDataType.Hex16:
                    result = 0;
                    break;
                case NumericCharDataType.Hex32:
                    result = 0;
                    break;
                case NumericCharDataType.Binary16:
                    result = 0;
                    break;
                case NumericCharDataType.Binary32:
                    result = 0;
                    break;
                case NumericCharDataType.Float:
                    result = -1000000000;
                    break;
                case NumericCharDataType.Double:
                    // Double throws instead of giving a value. An enum value not listed here falls
                    // through and returns 0.
                    throw new ArgumentException("FenviDor.Components.Parts.NumericCharPart.NumericCharDataType.Double");
            }
            return result;
        }
        /// <summary>
        /// Full upper value for each data type: the all-nines value for BCD, the type maximum for
        /// the integer, hex and binary types, and 1000000000 for Float. Maximum and the bound
        /// getters use it when limiting is off.
        /// </summary>
        public static double GetDefaultMax(NumericCharDataType dataType)
        {
            double result = 0;
            switch (dataType)
            {
                case NumericCharDataType.BCD16:
                    result = 9999;
                    break;
                case NumericCharDataType.BCD32:
                    result = 99999999;
                    break;
                case NumericCharDataType.Int16:
                    result = 32767;
                    break;
                case NumericCharDataType.Uint16:
                    result = 65535;
                    break;
                case NumericCharDataType.Int32:
                    result = 2147483647;
                    break;
                case NumericCharDataType.Uint32:
                    result = 4294967295;
                    break;
                case NumericCharDataType.Hex16:
                    result = 65535;
                    break;
                case NumericCharDataType.Hex32:
                    result = 4294967295;
                    break;
                case NumericCharDataType.Binary16:
                    result = 65535;
                    break;
                case NumericCharDataType.Binary32:
                    result = 4294967295;
                    break;
                case NumericCharDataType.Float:
                    result = 1000000000;
                    break;
                case NumericCharDataType.Double:
                    // As in GetDefaultMin, Double throws, and an unlisted value returns 0.
                    throw new ArgumentException("FenviDor.Components.Parts.NumericCharPart.NumericCharDataType.Double");
            }
            return result;
        }

        /// <summary>
        /// Starts listening to the model only while the view is open, so closing the view stops the
        /// handler from writing into the model.
        /// </summary>
        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            Model.PropertyChanged += Model_PropertyChanged;
        }

        /// <summary>
        /// Detaches the same handler added in OnViewOpened, so each open/close pair leaves no
        /// subscription behind.
        /// </summary>
        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.PropertyChanged -= Model_PropertyChanged;
        }

        /// <summary>
        /// When the view attaches, asks the model to check the rules for the input and output macro
        /// properties, so their state is current when the page is shown.
        /// </summary>
        protected override void OnViewAttached(object view, object context)
        {
            base.OnViewAttached(view, context);
            Model.CheckRules(NumericCharNumberFormatPropertyInfo.OutputMacroProperty);
            Model.CheckRules(NumericCharNumberFormatPropertyInfo.InputMacroProperty);
        }
        /// <summary>
        /// Fixed key that selects this page's help topic.
        /// </summary>
        public string HelpContextKey
        {
            get { return "NumericCharNumberFormat"; }
        }
    }
}
