/*
 * Converts a window action model into an Oper instruction by branching on its execute type. Each
 * branch passes the relevant model fields, plus services pulled from the build context, to
 * InstructionFactory.
 */
using System;
using BuildContexts;
using InstructionBuilders;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Window.Action;
using FenviDor.Hmi.Window;

namespace WindowActionMapping
{
    internal static class WindowActionMapper
    {
        /// <summary>
        /// Both action and context are cast directly, so passing anything other than an
        /// HMIWindowActionModel and a BuildContext throws InvalidCastException. parentId is used
        /// only by the window-jump branch.
        /// </summary>
        public static Oper BuildOperation(this object action, object context, uint parentId)
        {
            var model = (HMIWindowActionModel)action;
            var services = ((BuildContext)context).Services;
            switch (model.ExecuteType)
            {
                // The bit and word branches pass the same five services in the same order; only
                // the address and value fields differ between them.
                case HMIWindowExecuteType.SwitchBit:
                    return InstructionFactory.CreateBoolInstruction(model.BitAddress,
                        model.BitStage,
                        services.GetTempStore(),
                        services.GetHmiProjectBuilder(),
                        services.GetAddressLabelService(),
                        services.GetTagService(),
                        services.GetTagLibraryUpdater()
                        );
                case HMIWindowExecuteType.ExecuteMacro:
                    return InstructionFactory.CreateGuidInstruction(model.MacroId);
                case HMIWindowExecuteType.JumpWindow:
                    return InstructionFactory.CreateGuidCountInstruction(model.SwitchPage, parentId);
                case HMIWindowExecuteType.ChangeWord:
                    return InstructionFactory.CreateDataTypeInstruction(model.WordAddress,
                        model.WordAddressConstant,
                        services.GetTempStore(),
                        services.GetHmiProjectBuilder(),
                        services.GetAddressLabelService(),
                        services.GetTagService(),
                        services.GetTagLibraryUpdater()
                        );
                // Any execute type without a case fails here, with the type's value appended to
                // the exception message.
                default:
                    throw new InvalidOperationException("执行类型异常" + model.ExecuteType.ToString());
            }
        }
    }
}
