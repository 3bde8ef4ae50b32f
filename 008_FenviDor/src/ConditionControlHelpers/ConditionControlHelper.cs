using System.Runtime.CompilerServices;
using CondBuilderHub;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Hmi.Models.Components.Parts.CommunicationSetting;
using FenviDor.Hmi.Models.Components.Parts.CommunicationSettingNew;
using VisibilityType = FenviDor.Hmi.Components.Graphicses.VisibilityType;

namespace ConditionControlHelpers
{
    /// <summary>
    /// CommunicationSettingModelExtにチェック機能追加した拡張クラス
    /// </summary>
    internal static class ConditionControlHelper
    {
        /// <summary>
        /// CommunicationSettingModel用[通信設定][TDB一致]制御拡張メソッド
        /// <para>可視化種別が非表示の場合Nullを返す</para>
        /// </summary>
        /// <param name="model">情報モデル</param>
        /// <param name="isTDBAndNotEquals">TDB一致のチェック処理を追加するDelegate（NotEqualの場合true）</param>
        /// <param name="checkPermission">権限チェック処理</param>
        /// <param name="checkCondition">条件チェック処理</param>
        /// <param name="checkPassword">パスワードチェック処理</param>
        /// <param name="getMessage">利用者に通知する文字列生成処理</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CondCtrl CreateVisibilityCondition(this CommunicationSettingModel model, object isTDBAndNotEquals, object checkPermission, object checkCondition, object checkPassword, object getMessage)
        {
            // Only VisibilityType.Always short-circuits to null, so callers must handle a
            // null CondCtrl. Every other visibility type builds a record from VisibilityInfo with
            // the same five delegates. A null model throws NullReferenceException here.
            return model.VisibilityType == VisibilityType.Always ? null :
                ConditionControlBuilder.BuildVisibilityCondition(model.VisibilityInfo, isTDBAndNotEquals, checkPermission, checkCondition, checkPassword, getMessage);
        }
        /// <summary>
        /// CommunicationSettingNew用[通信設定][TDB一致]制御拡張メソッド
        /// <para>有効種別が無効の場合Nullを返す</para>
        /// </summary>
        /// <param name="model">情報モデル</param>
        /// <param name="isTDBAndNotEquals">TDB一致のチェック処理を追加するDelegate（NotEqualの場合true）</param>
        /// <param name="checkPermission">権限チェック処理</param>
        /// <param name="checkCondition">条件チェック処理</param>
        /// <param name="checkPassword">パスワードチェック処理</param>
        /// <param name="getMessage">利用者に通知する文字列生成処理</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CondCtrl ToCondCtrl(this CommunicationSettingData model, object isTDBAndNotEquals, object checkPermission, object checkCondition, object checkPassword, object getMessage)
        {
            // Only EffectiveType.Always yields null; every other effective type builds a
            // record from EffectiveCondition through BuildPermissionCondition. Both model and
            // model.ConditionControl must be non-null, or the property read throws
            // NullReferenceException before any delegate is used.
            return model.ConditionControl.EffectiveType == EffectiveType.Always ? null :
                ConditionControlBuilder.BuildPermissionCondition(model.ConditionControl.EffectiveCondition, isTDBAndNotEquals, checkPermission, checkCondition, checkPassword, getMessage);
        }
    }
}
