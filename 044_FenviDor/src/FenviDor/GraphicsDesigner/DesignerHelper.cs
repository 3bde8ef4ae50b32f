/*
 * Offers an extension method that rejects a null design item, then runs the edit delegate on it
 * through SettingOperation.RunInChangeGroup under the given title.
 */
using System;
using FenviDor.GraphicsDesigner.Operations;

using Torvoto.Annotations;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner {
    /// <summary>
    /// 设计器辅助类
    /// </summary>
    public static class DesignerHelper {

        #region 流程控制

        public static void Edit([NotNull] this ICSharpCode.WpfDesign.DesignItem designItem, Func<DesignItem, bool?> edit, string title) {

            if (designItem == null) { throw new ArgumentNullException("designItem"); }

            SettingOperation.RunInChangeGroup(designItem, edit, title);
        }

        #endregion
    }
}
