/*
 * Handles the set-properties action for window designer items. The root item edits the whole
 * window info through HMIWindowService, and any other item falls back to the base behavior.
 */
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Operations;
using Torvoto.Annotations;
using System;

namespace FenviDor.HMI.Window.Designer
{
    /// <summary>
    /// Represents the handle set properties for Window.
    /// </summary>
    class WindowHandleSetProperties:HandleSetProperties
    {
        private readonly HMIWindowInfo _windowInfo;
        public WindowHandleSetProperties([NotNull] HMIWindowInfo windowInfo)
        {
            if (windowInfo == null)
                throw new ArgumentNullException("windowInfo");

            _windowInfo = windowInfo;
        }

        public override void SetProperties(DesignItem designItem)
        {
            // The early return keeps the base handler from also running for the root.
            if (designItem.IsRootItem())
            {
                HMIWindowService.HMIWindowInfoEdit(_windowInfo);
                return;
            }
            base.SetProperties(designItem);
        }
    }
}
