/*
 * Turns a switch part's property model into an action table. When the switch function is enabled,
 * the action list is grouped by action type, and each group becomes one WgtAct. That WgtAct holds
 * the operations built from the group's items and a numeric code for its type. BuildActionTable
 * drives the loop. BuildActionOperations sends each item to the builder for its model type and
 * passes the project object along. ApplyActionType then sets the code. An unknown action type ends
 * the build with an exception.
 */
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using Hmi.Interop;
using SwitchDataTransferBuild;
using SwitchKeyFunctions;
using SwitchWords;
using SwitchFormulaBuilding;
using WindowFunctions;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.DataTransfer;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.KeyFun;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace SwitchActions
{
    internal static class SwitchOperationBuilder
    {
        /// <summary>
        /// a must be a SwitchPropertyModel, and b is the project object that the per-item builders
        /// receive. When the switch function is disabled this returns null, not an empty table, so
        /// callers must handle a missing table.
        /// </summary>
        public static WgtActOffsTab BuildActionTable(this object a, object b)
        {
            WgtActOffsTab wgtActOffsTab = null;
            // a is cast without a type check, so any other argument type fails here with an
            // invalid cast.
            if (((SwitchPropertyModel)a).SwitchFunctionIsEnabled)
            {
                wgtActOffsTab = new WgtActOffsTab();
                // GroupBy keeps groups in the order each type first appears, and keeps items in
                // list order within a group. For example, the list ModifyData, ScreenSwitch,
                // ModifyData gives two actions: ModifyData with two operations, then ScreenSwitch
                // with one.
                IEnumerable<IGrouping<SwitchActionType, SwitchActionListItemBaseModel>> actionsEnumerate = ((SwitchPropertyModel)a).ActionList.GroupBy(action => action.Action);

                // Each pass takes the i-th group, builds a fresh WgtAct for it and appends it to
                // References, so the table order matches the group order.
                for (int i = 0, counter = actionsEnumerate.Count(); i < counter; i++)
                {
                    IGrouping<SwitchActionType, SwitchActionListItemBaseModel> action = actionsEnumerate.ElementAt(i);
                    WgtAct wgtAct = new WgtAct();   //动作
                    BuildActionOperations(b, wgtAct, action);    //动作关联的操作

                    // This runs after the operations are built. An unmapped action type therefore
                    // throws only after that group's operations exist, and no table is returned.
                    ApplyActionType(wgtAct, action.Key);               //动作类型转为二进制码

                    wgtActOffsTab.References.Add(wgtAct);     //加到动作组（偏移表）
                }
            }
            return wgtActOffsTab;
        }

        /// <summary>
        /// 按动作类型组成操作列表
        /// </summary>
        /// <param name="a">工程</param>
        /// <param name="b">动作</param>
        /// <param name="c">动作类型下绑定的操作列表（集合）</param>
        private static void BuildActionOperations(object a, object b, IGrouping<SwitchActionType, SwitchActionListItemBaseModel> c)
        {
            // Collects the group's operations in item order; the list is attached to the action
            // only after the loop ends.
            OperOffsTab _wgtActOp = new OperOffsTab();
            // An item that matches none of the six model types below adds nothing, so a group can
            // end up with fewer operations than items, or with none.
            foreach (SwitchActionListItemBaseModel actionItem in c)
            {
                if (actionItem is SwitchBitFuncModel)   //位操作
                {
                    SwitchBitFuncModel _1_switchBitFuncModel = (SwitchBitFuncModel)actionItem;     //强转为位操作类型
                    _wgtActOp.References.Add(PropertyAccessors.ComputeSwitchBitOper(_1_switchBitFuncModel, a)); //根据 _1_switchBitFuncModel类型生成操作，并加入操作列表
                }
                else if (actionItem is SwitchWordFuncModel) //字操作
                {
                    SwitchWordFuncModel _3_switchWordFuncModel = (SwitchWordFuncModel)actionItem;       //强转为字操作类型
                    _wgtActOp.References.Add(SwitchWordBuilder.EvaluateWordFunc(_3_switchWordFuncModel, a));    //根据 _3_switchWordFuncModel类型生成操作，并加入操作列表
                }
                else if (actionItem is SwitchWindowFuncModel)   //窗口操作
                {
                    SwitchWindowFuncModel _12_switchWindowFuncModel = (SwitchWindowFuncModel)actionItem;
                    _wgtActOp.References.Add(WindowFuncBuilder.BuildWindowOperation(_12_switchWindowFuncModel, a));      //根据 _12_switchWindowFuncModel类型生成操作，并加入操作列表
                }
                else if (actionItem is SwitchFKeyFuncModel) //F键功能
                {
                    SwitchFKeyFuncModel _10_switchFKeyFuncModel = (SwitchFKeyFuncModel)actionItem;
                    _wgtActOp.References.Add(SwitchKeyFunctionConverter.BuildSwitchOper(_10_switchFKeyFuncModel, a));     //根据 _10_switchFKeyFuncModel类型生成操作，并加入操作列表
                }
                else if (actionItem is SwitchDataTransferModel) //数据传送
                {
                    SwitchDataTransferModel _4_switchDataTransferModel = (SwitchDataTransferModel)actionItem;
                    _wgtActOp.References.Add(SwitchDataTransferCompiler.BuildSwitchDataTransferOper(_4_switchDataTransferModel, a));    //根据 _4_switchDataTransferModel类型生成操作，并加入操作列表
                }
                else if (actionItem is SwitchFormulaTransferModel)  //公式传值
                {
                    SwitchFormulaTransferModel _5_switchFormulaTransferModel = (SwitchFormulaTransferModel)actionItem;
                    _wgtActOp.References.Add(SwitchFormulaOperBuilder.BuildFormulaTransferOper(_5_switchFormulaTransferModel, a));   //根据 _5_switchFormulaTransferModel类型生成操作，并加入操作列表
                }
            }

            ((WgtAct)b)._ops = new OperGrps()      //动作关联的操作组
            {
                _ops = _wgtActOp
            };
        }
        /// <summary>
        /// Writes the numeric code for the action type into the WgtAct's _flag field; a must be the
        /// WgtAct built for the same group.
        /// </summary>
        private static void ApplyActionType(object a, SwitchActionType b)        //更新wgtAct
        {
            switch (b)
            {
                case SwitchActionType.ScreenSwitch:      //切换到屏幕
                    ((WgtAct)a)._flag = 1;
                    break;
                case SwitchActionType.WindowSwitch:      //窗口切换
                    ((WgtAct)a)._flag = 2;
                    break;
                case SwitchActionType.ModifyData:        //修改数据
                    ((WgtAct)a)._flag = 3;
                    break;
                case SwitchActionType.PlaceModifyMode:        //位修改数据
                    ((WgtAct)a)._flag = 513;
                    break;
                case SwitchActionType.OpenFuncKey:       //开关量功能键放开
                    ((WgtAct)a)._flag = 514;
                    break;
                case SwitchActionType.FuncKey:           //F键动作
                    ((WgtAct)a)._flag = 515;
                    break;
                case SwitchActionType.FuncStatusKey:     //组态功能键
                    ((WgtAct)a)._flag = 517;
                    break;
                case SwitchActionType.ChangWindow:         //打开窗口
                    ((WgtAct)a)._flag = 516;
                    break;
                case SwitchActionType.CloseWindow:         //关闭窗口
                    ((WgtAct)a)._flag = 518;
                    break;
                // Any action type without a code stops the whole table build, and the type name
                // goes into the message.
                default:
                    throw new InvalidOperationException("SwitchActionType数据异常" + b.ToString());
            }
        }
    }
}
