/*
 * Three editable business objects hold the settings of function-key actions: a keyboard function
 * with its parameters, a macro reference, and a print orientation. Each class is filled from its
 * DTO in a constructor and writes a new DTO back in SaveTo. Enum-typed fields pass through FromDto
 * on load and ToDto on save, and other fields are copied as they are, so a load followed by SaveTo
 * gives back the same field values. Every value is stored through a registered PropertyInfo, so
 * reads and writes go through the CSLA GetProperty and SetProperty calls.
 */
using System;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.SwitchNew.FunctionKeyActions;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Reference;
using Csla;
using Csla.Core;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions {
    /// <summary>
    /// Holds a keyboard function type plus the parameters that go with it: a key string, a cursor
    /// direction, a text selection type, a text manipulation type and a mapped keyboard function.
    /// </summary>
    [Serializable]
    public class KeyboardFuncActionData
        : ReversableBusinessBase<KeyboardFuncActionData>,
          IKeyboardFuncActionData {
        #region Designer Properties

        /// <summary>
        /// The lambda lets RegisterProperty take the property name, and the property below reads
        /// and writes its value only through this field.
        /// </summary>
        public static readonly PropertyInfo<SwitchKeyboardFuncType> KeyboardFuncTypeProperty =
            RegisterProperty<SwitchKeyboardFuncType>(c => c.KeyboardFuncType);

        public SwitchKeyboardFuncType KeyboardFuncType {
            get => GetProperty(KeyboardFuncTypeProperty);
            set => SetProperty(KeyboardFuncTypeProperty, value);
        }

        public static readonly PropertyInfo<string> KeyProperty = RegisterProperty<string>(c => c.Key);

        public string Key {
            get => GetProperty(KeyProperty);
            set => SetProperty(KeyProperty, value);
        }

        public static readonly PropertyInfo<SwitchCursorDirection> CursorDirectionProperty =
            RegisterProperty<SwitchCursorDirection>(c => c.CursorDirection);

        public SwitchCursorDirection CursorDirection {
            get => GetProperty(CursorDirectionProperty);
            set => SetProperty(CursorDirectionProperty, value);
        }

        public static readonly PropertyInfo<SwitchTextSelectionType> TextSelectionTypeProperty =
            RegisterProperty<SwitchTextSelectionType>(c => c.TextSelectionType);

        public SwitchTextSelectionType TextSelectionType {
            get => GetProperty(TextSelectionTypeProperty);
            set => SetProperty(TextSelectionTypeProperty, value);
        }

        public static readonly PropertyInfo<SwitchTextManipulationType> TextManipulationTypeProperty =
            RegisterProperty<SwitchTextManipulationType>(c => c.TextManipulationType);

        public SwitchTextManipulationType TextManipulationType {
            get => GetProperty(TextManipulationTypeProperty);
            set => SetProperty(TextManipulationTypeProperty, value);
        }

        public static readonly PropertyInfo<SwitchMapKeyboardFunction> MapKeyboardFunctionProperty =
            RegisterProperty<SwitchMapKeyboardFunction>(c => c.MapKeyboardFunction);

        public SwitchMapKeyboardFunction MapKeyboardFunction {
            get => GetProperty(MapKeyboardFunctionProperty);
            set => SetProperty(MapKeyboardFunctionProperty, value);
        }

        #endregion

        #region Constructing

        /// <summary>
        /// Reads every member of the dto directly, so a null dto throws NullReferenceException. Key
        /// is copied unchanged, and each of the five enum fields is converted with FromDto. The
        /// values are set through the property setters, so they pass through SetProperty during
        /// construction.
        /// </summary>
        public KeyboardFuncActionData(KeyboardFuncActionDto dto) {
            KeyboardFuncType = dto.KeyboardFuncType.FromDto();
            Key = dto.Key;
            CursorDirection = dto.CursorDirection.FromDto();
            TextSelectionType = dto.TextSelectionType.FromDto();
            TextManipulationType = dto.TextManipulationType.FromDto();
            MapKeyboardFunction = dto.MapKeyboardFunction.FromDto();
        }

        /// <summary>
        /// Builds a new DTO on each call. It converts the enum fields back with ToDto and passes
        /// the Key string reference through.
        /// </summary>
        public KeyboardFuncActionDto SaveTo() {
            return new KeyboardFuncActionDto {
                KeyboardFuncType = KeyboardFuncType.ToDto(),
                Key = Key,
                CursorDirection = CursorDirection.ToDto(),
                TextSelectionType = TextSelectionType.ToDto(),
                TextManipulationType = TextManipulationType.ToDto(),
                MapKeyboardFunction = MapKeyboardFunction.ToDto(),
            };
        }

        #endregion
    }

    /// <summary>
    /// Refers to a macro only by its Guid. Nothing here checks that the Guid is non-empty or that a
    /// macro with that id exists.
    /// </summary>
    [Serializable]
    public class MacroFunActionData
        : ReversableBusinessBase<MacroFunActionData>,
          IMacroFunActionData {
        #region Designer Properties

        public static readonly PropertyInfo<Guid> MacroProperty = RegisterProperty<Guid>(a => a.Macro);

        public Guid Macro {
            get => GetProperty(MacroProperty);
            set => SetProperty(MacroProperty, value);
        }

        #endregion

        #region Constructing

        /// <summary>
        /// Copies the Guid as it is. A null dto throws when Macro is read.
        /// </summary>
        public MacroFunActionData(MacroFunActionDto dto) {
            Macro = dto.Macro;
        }

        /// <summary>
        /// Returns a new DTO that holds only the macro Guid.
        /// </summary>
        public MacroFunActionDto SaveTo() {
            return new MacroFunActionDto {
                Macro = Macro
            };
        }

        #endregion
    }

    /// <summary>
    /// Unlike the two classes above, this one implements no interface. Its single setting is the
    /// print orientation.
    /// </summary>
    [Serializable]
    public class PrintFuncActionData
        : ReversableBusinessBase<PrintFuncActionData> {
        #region Designer Properties

        public static readonly PropertyInfo<SwitchPrintOrientation> PrintOrientationProperty =
            RegisterProperty<SwitchPrintOrientation>(c => c.PrintOrientation);

        public SwitchPrintOrientation PrintOrientation {
            get => GetProperty(PrintOrientationProperty);
            set => SetProperty(PrintOrientationProperty, value);
        }

        #endregion

        #region Constructing

        /// <summary>
        /// Converts the DTO's orientation with FromDto, and a null dto throws.
        /// </summary>
        public PrintFuncActionData(PrintFuncActionDto dto) {
            PrintOrientation = dto.PrintOrientation.FromDto();
        }

        /// <summary>
        /// Converts the orientation back with ToDto into a new DTO.
        /// </summary>
        public PrintFuncActionDto SaveTo() {
            return new PrintFuncActionDto {
                PrintOrientation = PrintOrientation.ToDto()
            };
        }

        #endregion
    }
}
