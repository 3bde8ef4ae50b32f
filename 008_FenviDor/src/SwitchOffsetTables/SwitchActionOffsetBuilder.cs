/*
 * Turns a switch part's configured action list into an action offset table for the build, or
 * returns null when the switch function is disabled. Actions are grouped by their trigger type,
 * and each group becomes one WgtAct entry. Each entry gets a numeric flag for its trigger and an
 * operation table. Each item in the group is converted into an operation by the builder that
 * matches its model class. The second argument is not read here and is only passed through to
 * those builders.
 */
namespace SwitchOffsetTables {
    static class SwitchActionOffsetBuilder {
        /// <summary>
        /// a must be a SwitchPropertyModel, or the casts throw. Example: a list of [Press bit,
        /// Release word, Press window] yields two entries. The first is Press with flag 1 and two
        /// operations, bit then window. The second is Release with flag 2 and one word operation.
        /// </summary>
        public static FenviDor.Build.Common.Structs.WgtActOffsTab BuildActionOffsetTable(this object a, object b) {
            FenviDor.Build.Common.Structs.WgtActOffsTab c = null;
            // The caller gets null rather than an empty table when the function is off, so it must
            // handle null.
            if (!IsSwitchFunctionEnabled(a)) {
                return c;
            }
            c = new FenviDor.Build.Common.Structs.WgtActOffsTab();
            // GroupBy keeps keys in the order each is first seen, and items keep list order within
            // a group, so entry order follows the action list.
            System.Collections.Generic.IEnumerable<System.Linq.IGrouping<FenviDor.Hmi.Components.Parts.SwitchPart.SwitchActionType, FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.SwitchActionListItemBaseModel>> f = System.Linq.Enumerable.GroupBy(((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.SwitchPropertyModel)a).ActionList, (FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.SwitchActionListItemBaseModel action) => action.Action);
            int g = System.Linq.Enumerable.Count(f);
            for (int i = 0; i < g; i++) {
                System.Linq.IGrouping<FenviDor.Hmi.Components.Parts.SwitchPart.SwitchActionType, FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.SwitchActionListItemBaseModel> o = System.Linq.Enumerable.ElementAt(f, i);
                FenviDor.Build.Common.Structs.WgtAct p = new FenviDor.Build.Common.Structs.WgtAct();
                // The entry is added to the table before its flag and operations are filled in.
                c.References.Add(p);
                // Throws for any trigger type SetActionFlag does not map, which abandons the whole
                // table.
                ApplyActionType(p, o.Key);
                BuildActionOpers(b, p, o);
            }
            return c;
        }
        /// <summary>
        /// Builds one operation per item of group c and stores them on entry b, with a passed on as
        /// each builder's second argument. Items whose model matches none of the six checked
        /// classes add nothing, so the operation count can be lower than the group size.
        /// </summary>
        static void BuildActionOpers(object a, FenviDor.Build.Common.Structs.WgtAct b, System.Linq.IGrouping<FenviDor.Hmi.Components.Parts.SwitchPart.SwitchActionType, FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.SwitchActionListItemBaseModel> c) {
            FenviDor.Build.Common.Structs.OperOffsTab f = new FenviDor.Build.Common.Structs.OperOffsTab();
            foreach (FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.SwitchActionListItemBaseModel i in c) {
                // Checks run top to bottom, so an item takes the first branch whose class it
                // matches.
                if (i is FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun.SwitchBitFuncModel) {
                    FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun.SwitchBitFuncModel o = i as FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun.SwitchBitFuncModel;
                    f.References.Add(FormulaSwitchBinding.FormulaSwitchHelper.ApplySwitchBitFunc(o, a));
                } else if (i is FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel) {
                    FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel p = i as FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel;
                    f.References.Add(App.Switching.OperBuilding.SwitchOperBuilder.BuildOper(p, a));
                } else if (i is FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun.SwitchWindowFuncModel) {
                    FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun.SwitchWindowFuncModel t = i as FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun.SwitchWindowFuncModel;
                    f.References.Add(SwitchWindowFuncs.SwitchWindowFuncOperBuilder.BuildWindowOper(t, a));
                } else if (i is FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.KeyFun.SwitchFKeyFuncModel) {
                    FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.KeyFun.SwitchFKeyFuncModel w = i as FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.KeyFun.SwitchFKeyFuncModel;
                    f.References.Add(SwitchActions.SwitchActionBuilder.BuildFunctionOper(w, a));
                } else if (i is FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.DataTransfer.SwitchDataTransferModel) {
                    FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.DataTransfer.SwitchDataTransferModel x = i as FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.DataTransfer.SwitchDataTransferModel;
                    f.References.Add(SwitchDataTransfer.SwitchDataTransferMapper.BuildDataTransferOper(x, a));
                } else if (i is FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer.SwitchFormulaTransferModel) {
                    FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer.SwitchFormulaTransferModel y = i as FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer.SwitchFormulaTransferModel;
                    f.References.Add(SwitchFormulaCompilation.SwitchFormulaCompiler.BuildOperation(y, a));
                }
            }
            // Assigning a new OperGrps replaces any operations the entry already held.
            b._ops = new FenviDor.Build.Common.Structs.OperGrps(){_ops = f};
        }
        /// <summary>
        /// a must be a WgtAct. Flags fall in two bands, 1–3 for the first three types and 513–518
        /// (0x201–0x206) for the other six.
        /// </summary>
        static void SetActionFlag(object a, FenviDor.Hmi.Components.Parts.SwitchPart.SwitchActionType b) {
            FenviDor.Build.Common.Structs.WgtAct action = (FenviDor.Build.Common.Structs.WgtAct)a;
            switch (b) {
            case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchActionType.Press:
                action._flag = 1u;
                return;
            case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchActionType.Release:
                action._flag = 2u;
                return;
            case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchActionType.LongPress:
                action._flag = 3u;
                return;
            case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchActionType.StateOn:
                action._flag = 513u;
                return;
            case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchActionType.StateOff:
                action._flag = 514u;
                return;
            case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchActionType.RisingEdge:
                action._flag = 515u;
                return;
            case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchActionType.FallingEdge:
                action._flag = 516u;
                return;
            case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchActionType.ValueChanged:
                action._flag = 517u;
                return;
            case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchActionType.Timer:
                action._flag = 518u;
                return;
            }
            // Reached for any value without a case, including undefined numeric values, whose
            // ToString gives the number.
            throw new System.InvalidOperationException((string)ConcatMessage("SwitchActionType数据异常", b.ToString()));
        }

        internal static bool IsSwitchFunctionEnabled(object a) {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.SwitchPropertyModel)a).SwitchFunctionIsEnabled;
        }
        internal static void ApplyActionType(object a, FenviDor.Hmi.Components.Parts.SwitchPart.SwitchActionType b) {
            SetActionFlag(a,b);
        }
        /// <summary>
        /// string.Concat over objects treats a null argument as an empty string.
        /// </summary>
        internal static object ConcatMessage(object a, object b) {
            return string.Concat(a,b);
        }
    }
}
