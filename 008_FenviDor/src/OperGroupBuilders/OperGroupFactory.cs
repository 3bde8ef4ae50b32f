/*
 * Wraps one data-transmission operation from OperationFactory in a new OperGrps, built either from
 * the target and context alone or with trigger-and-break info as well. Both builders create a
 * fresh OperOffsTab and add exactly one Oper, so the group always holds one entry.
 */
using FenviDor.Build.Common.Structs;
using Operations;

namespace OperGroupBuilders
{
    internal static class OperGroupFactory
    {
        /// <summary>
        /// 単一OPERグループ作成
        /// </summary>
        /// <param name="target"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public static OperGrps BuildSingleOperGroup(this object target, object context)
        {
            var operGrps = new OperGrps { _ops = new OperOffsTab() };
            // The factory returns object, and the cast to Oper throws if it yields another type.
            var oper = (Oper)CreateOperation(target, context);
            operGrps._ops.References.Add(oper);
            return operGrps;
        }

        /// <summary>
        /// 転送設定OPERグループ作成
        /// </summary>
        /// <param name="target"></param>
        /// <param name="triggerAndBreakInfo"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public static OperGrps BuildTripleOperGroup(this object target, object triggerAndBreakInfo, object context)
        {
            var operGrps = new OperGrps { _ops = new OperOffsTab() };
            // The trigger-and-break info is passed through untouched as the middle argument to
            // BuildDataTransmissionWithRegister.
            var oper = (Oper)CreateTripleOperation(target, triggerAndBreakInfo, context);
            operGrps._ops.References.Add(oper);
            return operGrps;
        }

        /// <summary>
        /// データ転送OPER
        /// </summary>
        private static object CreateOperation(object target, object context)
        {
            return OperationFactory.BuildDataTransmissionOperation(target, context);
        }

        /// <summary>
        /// データ転送OPER（トリガブレーク時動作情報付き）
        /// </summary>
        private static object CreateTripleOperation(object target, object triggerAndBreakInfo, object context)
        {
            return OperationFactory.BuildDataTransmissionWithRegister(target, triggerAndBreakInfo, context);
        }
    }
}
