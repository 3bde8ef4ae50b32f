/*
 * Turns a data-transmission notice model into two groups of operations, one for before the
 * transmission and one for after. Each public builder creates a fresh OperGrps with an empty
 * OperOffsTab. It then appends a bit write, a word write and a macro call, in that order, each
 * only when the model's matching flag is set. Bit and word writes need five services taken from
 * the build context, which are handed to OperationFactory as separate arguments; the macro call
 * needs only its Guid. The small extension getters cast the object argument to
 * DataTransmissionNoticeModel, and the flag getters turn a null model into false.
 */
using BuildContexts;
using BuildServices;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice;
using Operations;

namespace NoticeOperationBuilders
{
    /// <summary>
    /// Every member takes and returns object, so an argument of the wrong type is caught only at
    /// run time, as an InvalidCastException at the cast sites.
    /// </summary>
    internal static class NoticeOperationMapper
    {
        /// <summary>
        /// 通知情報解析 通知前
        /// </summary>
        /// <param name="target"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public static OperGrps BuildBeforeNoticeGroupOps(this object target, object context)
        {
            // The group is created before any flag is checked, so callers always get a non-null
            // group; with a null model every flag check below returns false and the group comes
            // back empty.
            var operGrps = new OperGrps { _ops = new OperOffsTab() };
            // Operations are added to this collection in the order bit write, word write, macro
            // call, so a model with all three flags set yields three entries in that sequence.
            var references = operGrps._ops.References;

            // The bit operation is built from BeforeBitAddress together with the IsSetOnBefore
            // boolean.
            if (target.HasBeforeBitNotice())
            {
                // The context is read only inside the bit and word branches, so it is cast to
                // IBuildContext only when one of those notices is present; a model with only a
                // macro call never touches it.
                var services = GetServices(context);
                // The five service arguments come from the container as register table, project,
                // address label, device tag library and session cache, matching
                // CreateBitOperation's parameter order; reordering them would put a different
                // service into each slot.
                references.Add((Oper)CreateBitOperation(target.GetBeforeBitAddress(),
                                                        target.IsBeforeSetOn(),
                                                        GetSourceKey(services),
                                                        GetSourceName(services),
                                                        GetSourceAddress(services),
                                                        GetSourceValue(services),
                                                        GetSourceLength(services)));
            }

            // The word notice is checked independently of the bit notice, so both writes can end
            // up in the same group.
            if (target.HasBeforeWordNotice())
            {
                // Services are fetched again here because the variable from the bit branch is
                // scoped to that block.
                var services = GetServices(context);
                // WriteValueBefore is a double and is boxed to object on its way into
                // CreateWordOperation; a value of 12.5, for example, reaches
                // BuildDataTypeOperation as a boxed double 12.5.
                references.Add((Oper)CreateWordOperation(target.GetBeforeWordAddress(),
                                                         target.GetBeforeWriteValue(),
                                                         GetSourceKey(services),
                                                         GetSourceName(services),
                                                         GetSourceAddress(services),
                                                         GetSourceValue(services),
                                                         GetSourceLength(services)));
            }

            // The macro call comes last and uses only the Guid from TriggerMacroBefore, not the
            // services.
            if (target.IsBeforeTriggerMacro())
            {
                references.Add((Oper)ToMacroReference(target.GetBeforeTriggerMacroId()));
            }

            return operGrps;
        }

        /// <summary>
        /// 通知情報解析 通知後
        /// </summary>
        /// <param name="target"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public static OperGrps BuildAfterNoticeGroupOps(this object target, object context)
        {
            // Mirrors the before builder step for step but reads the model's After properties:
            // AfterBitAddress, IsSetOnAfter, AfterWordAddress, WriteValueAfter and
            // TriggerMacroAfter.
            var operGrps = new OperGrps { _ops = new OperOffsTab() };
            var references = operGrps._ops.References;

            if (target.HasAfterBitNotice())
            {
                // Same service lookup as the before side, again only reached when a bit or word
                // notice is present.
                var services = GetServices(context);
                references.Add((Oper)CreateBitOperation(target.GetAfterBitAddress(),
                                                        target.IsAfterSetOn(),
                                                        GetSourceKey(services),
                                                        GetSourceName(services),
                                                        GetSourceAddress(services),
                                                        GetSourceValue(services),
                                                        GetSourceLength(services)));
            }

            if (target.HasAfterWordNotice())
            {
                var services = GetServices(context);
                references.Add((Oper)CreateWordOperation(target.GetAfterWordAddress(),
                                                         target.GetAfterWriteValue(),
                                                         GetSourceKey(services),
                                                         GetSourceName(services),
                                                         GetSourceAddress(services),
                                                         GetSourceValue(services),
                                                         GetSourceLength(services)));
            }

            // As on the before side, the macro call is appended after any bit and word writes.
            if (target.IsAfterTriggerMacro())
            {
                references.Add((Oper)ToMacroReference(target.GetAfterTriggerMacroId()));
            }

            return operGrps;
        }

        /// <summary>
        /// ビットアドレス通知か
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private static bool HasBeforeBitNotice(this object target)
        {
            // A null model gives false, which is what keeps the builder from reaching the address
            // getter below with a null model.
            if (target == null)
                return default;
            return ((DataTransmissionNoticeModel)target).IsNoticeBitAddressBefore;
        }

        /// <summary>
        /// ビットアドレス
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private static object GetBeforeBitAddress(this object target) =>
            ((DataTransmissionNoticeModel)target).BeforeBitAddress;

        /// <summary>
        /// 書込値か
        /// TRUE設定
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private static bool IsBeforeSetOn(this object target)
        {
            if (target == null)
                return default;
            return ((DataTransmissionNoticeModel)target).IsSetOnBefore;
        }

        /// <summary>
        /// サービス
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private static object GetServices(object target)
        {
            // The context must implement IBuildContext; its Services value is returned as object,
            // and each GetSource helper casts it to HmiServiceContainer.
            return ((IBuildContext)target).Services;
        }

        /// <summary>
        /// 転送サービス
        /// </summary>
        /// <param name="services"></param>
        /// <returns></returns>
        private static object GetSourceKey(object services) =>
            ((HmiServiceContainer)services).RegisterTableService();

        /// <summary>
        /// プロジェクトサービス
        /// </summary>
        /// <param name="services"></param>
        /// <returns></returns>
        private static object GetSourceName(object services) =>
            ((HmiServiceContainer)services).HmiProjectService();

        /// <summary>
        /// アドレスラベルサービス
        /// </summary>
        /// <param name="services"></param>
        /// <returns></returns>
        private static object GetSourceAddress(object services) =>
            ((HmiServiceContainer)services).AddressLabelService();

        /// <summary>
        /// デバイスタグライブラリサービス
        /// </summary>
        /// <param name="services"></param>
        /// <returns></returns>
        private static object GetSourceValue(object services) =>
            ((HmiServiceContainer)services).DeviceTagLibraryService();

        /// <summary>
        /// セッションキャッシュ
        /// </summary>
        /// <param name="services"></param>
        /// <returns></returns>
        private static object GetSourceLength(object services) =>
            ((HmiServiceContainer)services).SessionCache();

        /// <summary>
        /// ビット書込OPER
        /// </summary>
        private static object CreateBitOperation(object address, bool isSetOn, object transmissionService, object projectService, object addressLabelService, object deviceTagLibraryService, object sessionCache)
        {
            // Arguments are passed through unchanged, so each slot receives whatever the matching
            // GetSource helper returned: GetSourceKey goes into transmissionService, GetSourceName
            // into projectService, and so on down to GetSourceLength into sessionCache.
            return OperationFactory.BuildBoolOperation(address, isSetOn, transmissionService, projectService, addressLabelService, deviceTagLibraryService, sessionCache);
        }

        /// <summary>
        /// ワードアドレスか
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private static bool HasBeforeWordNotice(this object target)
        {
            if (target == null)
                return default;
            // This flag gates both the word address and write value reads for the before side.
            return ((DataTransmissionNoticeModel)target).IsNoticeWordAddressBefore;
        }

        /// <summary>
        /// ワードアドレス
        /// </summary>        
        /// <param name="target"></param>
        /// <returns></returns>
        private static object GetBeforeWordAddress(this object target) =>
            ((DataTransmissionNoticeModel)target).BeforeWordAddress;

        /// <summary>
        /// 書込み値
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private static double GetBeforeWriteValue(this object target)
        {
            // A null model would give 0.0, but the builder calls this only after
            // HasBeforeWordNotice has returned true, so that path is not reached from there.
            if (target == null)
                return default;
            return ((DataTransmissionNoticeModel)target).WriteValueBefore;
        }

        /// <summary>
        /// ワード書込OPER
        /// </summary>
        private static object CreateWordOperation(object address, object writeValue, object transmissionService, object projectService, object addressLabelService, object deviceTagLibraryService, object sessionCache)
        {
            // Unlike the bit path, which passes a bool, the value arrives here as object, holding
            // the double from the model.
            return OperationFactory.BuildDataTypeOperation(address, writeValue, transmissionService, projectService, addressLabelService, deviceTagLibraryService, sessionCache);
        }

        /// <summary>
        /// マクロトリガーか
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private static bool IsBeforeTriggerMacro(this object target)
        {
            // The Guid getter below is called only after this returns true, which rules out a null
            // model there.
            if (target == null)
                return default;
            return ((DataTransmissionNoticeModel)target).IsTriggerMacroBefore;
        }

        /// <summary>
        /// マクロトリガーID
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private static System.Guid GetBeforeTriggerMacroId(this object target) =>
            ((DataTransmissionNoticeModel)target).TriggerMacroBefore;

        /// <summary>
        /// マクロ呼出OPER
        /// </summary>
        /// <param name="macroId"></param>
        /// <returns></returns>
        private static object ToMacroReference(System.Guid macroId)
        {
            // The factory result is returned as object; the builder casts it to Oper when adding
            // it to the group.
            return OperationFactory.BuildGuidOperation(macroId);
        }

        /// <summary>
        /// ビットアドレス通知か（通知後）
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private static bool HasAfterBitNotice(this object target)
        {
            // A null model gives false, so BuildAfterNoticeGroupOps adds no bit write and never
            // reads AfterBitAddress.
            if (target == null)
                return default;
            return ((DataTransmissionNoticeModel)target).IsNoticeBitAddressAfter;
        }

        /// <summary>
        /// ビットアドレス（通知後）
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private static object GetAfterBitAddress(this object target) =>
            ((DataTransmissionNoticeModel)target).AfterBitAddress;

        /// <summary>
        /// 書込値か（通知後）
        /// TRUE設定
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private static bool IsAfterSetOn(this object target)
        {
            if (target == null)
                return default;
            return ((DataTransmissionNoticeModel)target).IsSetOnAfter;
        }

        /// <summary>
        /// ワードアドレスか（通知後）
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private static bool HasAfterWordNotice(this object target)
        {
            // This flag gates both AfterWordAddress and WriteValueAfter, so those reads happen
            // only on a non-null model.
            if (target == null)
                return default;
            return ((DataTransmissionNoticeModel)target).IsNoticeWordAddressAfter;
        }

        /// <summary>
        /// ワードアドレス（通知後）
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private static object GetAfterWordAddress(this object target) =>
            ((DataTransmissionNoticeModel)target).AfterWordAddress;

        /// <summary>
        /// 書込み値（通知後）
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private static double GetAfterWriteValue(this object target)
        {
            // Like the before-side value, the 0.0 from a null model is not reached from the
            // builder, since HasAfterWordNotice must return true first.
            if (target == null)
                return default;
            return ((DataTransmissionNoticeModel)target).WriteValueAfter;
        }

        /// <summary>
        /// マクロトリガーか（通知後）
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private static bool IsAfterTriggerMacro(this object target)
        {
            // When this is true the after group gets a macro call built from TriggerMacroAfter.
            if (target == null)
                return default;
            return ((DataTransmissionNoticeModel)target).IsTriggerMacroAfter;
        }

        /// <summary>
        /// マクロトリガーID（通知後）
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private static System.Guid GetAfterTriggerMacroId(this object target) =>
            ((DataTransmissionNoticeModel)target).TriggerMacroAfter;
    }
}
