/*
 * Supplies the named and indexed location frames that the switch-settings checkers and location
 * managers use to build and match paths. Each property returns an IdentityLocationFrame wrapping a
 * fixed name, grouped by the action kind that uses it. GetIndexLocationFrame wraps an action's
 * position in the action list. Every property is expression-bodied, so each access creates a new
 * frame object and no frame instance is shared between callers.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew
{
    public class SwitchSettingsLocationTable
    {
        [NotNull]
        public static IndexLocationFrame GetIndexLocationFrame(int index)
        {
            return new IndexLocationFrame(index);
        }

        #region SwitchSettingsData

        [NotNull]
        public static IdentityLocationFrame Actions => new IdentityLocationFrame("Actions");

        #endregion

        #region SwitchAction

        #region BitSwitchActionData

        [NotNull]
        public static IdentityLocationFrame Address => new IdentityLocationFrame("Address");
        [NotNull]
        public static IdentityLocationFrame Bit => new IdentityLocationFrame("Bit");

        #endregion

        #region WordSwitchActionData

        [NotNull]
        public static IdentityLocationFrame Word => new IdentityLocationFrame("Word");
        /// <summary>
        /// The word action checker uses ManualCaculate, AutoCaculate and ConstSet as the first
        /// frame of its error locations, appended after the action's own location.
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame ManualCaculate => new IdentityLocationFrame("ManualCaculate");
        [NotNull]
        public static IdentityLocationFrame AutoCaculate => new IdentityLocationFrame("AutoCaculate");
        [NotNull]
        public static IdentityLocationFrame ConstSet => new IdentityLocationFrame("ConstSet");
        [NotNull]
        public static IdentityLocationFrame LogicCaculate => new IdentityLocationFrame("LogicCaculate");

        #endregion

        #region WindowOperSwitchActionData

        [NotNull]
        public static IdentityLocationFrame Window => new IdentityLocationFrame("Window");
        [NotNull]
        public static IdentityLocationFrame WindowId => new IdentityLocationFrame("WindowId");

        #endregion

        #region FunctionKeySwitchActionData

        [NotNull]
        public static IdentityLocationFrame Key => new IdentityLocationFrame("Key");
        [NotNull]
        public static IdentityLocationFrame Keyboard => new IdentityLocationFrame("Keyboard");

        #endregion

        #region MacroSwitchActionData

        [NotNull]
        public static IdentityLocationFrame Macro => new IdentityLocationFrame("Macro");

        #endregion

        #region DataTransferSwitchActionData

        [NotNull]
        public static IdentityLocationFrame DataTransfer => new IdentityLocationFrame("DataTransfer");
        [NotNull]
        public static IdentityLocationFrame SourceAddress => new IdentityLocationFrame("SourceAddress");
        [NotNull]
        public static IdentityLocationFrame TargetAddress => new IdentityLocationFrame("TargetAddress");
        [NotNull]
        public static IdentityLocationFrame TransferCapacity => new IdentityLocationFrame("TransferCapacity");
        [NotNull]
        public static IdentityLocationFrame TransferCount => new IdentityLocationFrame("TransferCount");

        #endregion

        #region RecipeTransferSwitchActionData

        [NotNull]
        public static IdentityLocationFrame FormulaTransfer => new IdentityLocationFrame("FormulaTransfer");
        [NotNull]
        public static IdentityLocationFrame RecipeId => new IdentityLocationFrame("RecipeId");
        [NotNull]
        public static IdentityLocationFrame PlcAddress => new IdentityLocationFrame("PlcAddress");
        [NotNull]
        public static IdentityLocationFrame NotifyAddress => new IdentityLocationFrame("NotifyAddress");

        #endregion

        #endregion
    }
}
