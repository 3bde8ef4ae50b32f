/*
 * Turns a recipe-transfer switch action into one build operation. BuildRecipeTransferOper reads
 * the action data passed as its first argument and the build context passed as its second. It
 * picks a numeric flag from the action's formula transfer type and fills up to three parameter
 * slots of a new Oper. Slot 0 holds either a resolved formula id or a built address, slot 1
 * repeats the address for the two window types, and slot 2 holds the notify address when that
 * option is on. Each helper casts its object argument to one concrete type and reads a single
 * member, so an argument of any other type throws an InvalidCastException.
 */
using System;
namespace RecipeTransferSwitchMapping
{
    internal static class RecipeTransferMapper
    {
        /// <summary>
        /// `a` must be a RecipeTransferSwitchActionData, and `b` must be a BuildContext whose
        /// Services is a StudioServiceContainer. For example, an LcsWindow action with an empty
        /// RecipeId gets _flag 2049 and the same Address-built value in slots 0 and 1. A Recipe
        /// action with a non-empty RecipeId gets _flag 2314, a formula id in slot 0 and nothing
        /// written to slot 1.
        /// </summary>
        public static FenviDor.Build.Common.Structs.Oper BuildRecipeTransferOper(this object a,object b)
        {
            FenviDor.Build.Common.Structs.Oper c = new FenviDor.Build.Common.Structs.Oper();
            var type = GetFormulaTransferType(a);
            // Each transfer type maps to its own flag value. A type not listed here leaves _flag
            // as the new Oper set it, and the method still goes on to fill the parameters.
            switch(type)
            {
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFormulaTransferType.LcsWindow:
                    c._flag = 2049;
                    break;
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFormulaTransferType.HmiWindow:
                    c._flag = 2050;
                    break;
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFormulaTransferType.LcsMultiple:
                    c._flag = 2305;
                    break;
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFormulaTransferType.LcsRemote:
                    c._flag = 2306;
                    break;
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFormulaTransferType.LogicalPart:
                    c._flag = 2307;
                    break;
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFormulaTransferType.LcsToMws:
                    c._flag = 2308;
                    break;
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFormulaTransferType.HmiToLcs:
                    c._flag = 2309;
                    break;
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFormulaTransferType.LcsDataPackage:
                    c._flag = 2310;
                    break;
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFormulaTransferType.Ulog:
                    c._flag = 2311;
                    break;
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFormulaTransferType.LcsCrossService:
                    c._flag = 2312;
                    break;
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFormulaTransferType.OpcNodeId:
                    c._flag = 2313;
                    break;
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFormulaTransferType.Recipe:
                    c._flag = 2314;
                    break;
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFormulaTransferType.Npoi:
                    c._flag = 2315;
                    break;
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFormulaTransferType.LcsFile:
                    c._flag = 2316;
                    break;
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFormulaTransferType.LcsCloud:
                    c._flag = 2317;
                    break;
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFormulaTransferType.LcsBatch:
                    c._flag = 2318;
                    break;
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFormulaTransferType.LcsSync:
                    c._flag = 2319;
                    break;
            }
            // A non-empty RecipeId takes precedence over Address. The id is looked up through the
            // device tag service, used as an IFormulaResolver, and the uint result is wrapped as a
            // Var. Only when the id is Guid.Empty is Address turned into a value by TQXmrQZSqM
            // with the five container services.
            if(!AreGuidsEqual(GetRecipeId(a),Guid.Empty))
                c._prm[0] = ToVariant(ResolveFormulaId(GetFormulaSource(GetServices(b)),GetRecipeId(a)));
            else
                c._prm[0] = VariableFactories.RegisterAddressBuilder.TQXmrQZSqM(GetAddress(a),GetServiceParameterOne(GetServices(b)),GetServiceParameterTwo(GetServices(b)),GetServiceParameterThree(GetServices(b)),GetServiceParameterFour(GetServices(b)),GetServiceParameterFive(GetServices(b)),false);
            // Only the LcsWindow and HmiWindow types write slot 1, and they always write the
            // Address-built value there, even when slot 0 took the formula id.
            if(GetFormulaTransferType(a) == FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFormulaTransferType.LcsWindow
                || GetFormulaTransferType(a) == FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFormulaTransferType.HmiWindow)
                c._prm[1] = VariableFactories.RegisterAddressBuilder.TQXmrQZSqM(GetAddress(a),GetServiceParameterOne(GetServices(b)),GetServiceParameterTwo(GetServices(b)),GetServiceParameterThree(GetServices(b)),GetServiceParameterFour(GetServices(b)),GetServiceParameterFive(GetServices(b)),false);
            // Slot 2 is written only when IsNotifyAddress is set; otherwise it stays as the new
            // Oper left it, so callers cannot assume all three slots are filled.
            if(IsNotifyAddressEnabled(a))
                c._prm[2] = VariableFactories.RegisterAddressBuilder.TQXmrQZSqM(GetNotifyAddress(a),GetServiceParameterOne(GetServices(b)),GetServiceParameterTwo(GetServices(b)),GetServiceParameterThree(GetServices(b)),GetServiceParameterFour(GetServices(b)),GetServiceParameterFive(GetServices(b)),false);
            return c;
        }
        internal static FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFormulaTransferType GetFormulaTransferType(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions.RecipeTransferSwitchActionData)a).FormulaTransfer;
        }
        internal static Guid GetRecipeId(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions.RecipeTransferSwitchActionData)a).RecipeId;
        }
        /// <summary>
        /// Plain Guid equality, used to test the recipe id against Guid.Empty.
        /// </summary>
        internal static bool AreGuidsEqual(Guid a,Guid b)
        {
            return a == b;
        }
        internal static object GetAddress(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions.RecipeTransferSwitchActionData)a).Address;
        }
        /// <summary>
        /// `a` must be a BuildContext; the returned Services object is what the getters below cast
        /// to StudioServiceContainer.
        /// </summary>
        internal static object GetServices(object a)
        {
            return ((BuildContexts.BuildContext)a).Services;
        }
        /// <summary>
        /// These five getters supply, in this order, the arguments that follow the address in every
        /// TQXmrQZSqM call, for both Address and NotifyAddress.
        /// </summary>
        internal static object GetServiceParameterOne(object a)
        {
            return ((DeviceHosting.StudioServiceContainer)a).GetTempStore();
        }
        internal static object GetServiceParameterTwo(object a)
        {
            return ((DeviceHosting.StudioServiceContainer)a).GetHmiProjectBuilder();
        }
        internal static object GetServiceParameterThree(object a)
        {
            return ((DeviceHosting.StudioServiceContainer)a).GetAddressLabelService();
        }
        internal static object GetServiceParameterFour(object a)
        {
            return ((DeviceHosting.StudioServiceContainer)a).PPgnCCAGGI();
        }
        internal static object GetServiceParameterFive(object a)
        {
            return ((DeviceHosting.StudioServiceContainer)a).GetTagLibraryUpdater();
        }
        /// <summary>
        /// The device tag service is returned as the formula source and is later cast to
        /// IFormulaResolver, so it must implement that interface.
        /// </summary>
        internal static object GetFormulaSource(object a)
        {
            return ((DeviceHosting.StudioServiceContainer)a).GetDeviceTagService();
        }
        internal static uint ResolveFormulaId(object a,Guid b)
        {
            return ((WKFJ66AXZlERFBiB7RS.IFormulaResolver)a).GetFormulaId(b);
        }
        /// <summary>
        /// Wraps the resolved formula id as a Var so it can fill a parameter slot.
        /// </summary>
        internal static FenviDor.Build.Common.Structs.Var ToVariant(uint a)
        {
            return VarConversion.ValueConverter2.ToVarFromUInt32(a);
        }
        internal static bool IsNotifyAddressEnabled(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions.RecipeTransferSwitchActionData)a).IsNotifyAddress;
        }
        internal static object GetNotifyAddress(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions.RecipeTransferSwitchActionData)a).NotifyAddress;
        }
    }
}
