/*
 * Adapts a group graphic to the container adapter. Its name is read live from the group's
 * DisplayName, and its icon is loaded once at construction from the presentation resources under a
 * fixed key.
 */
using System;
using System.Windows.Media;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using ICSharpCode.Core.Presentation;

namespace FenviDor.Components.GraphicAdapters
{
    class GroupAdapter: VisualContainerAdapter
    {
        private readonly GroupGraphicInfo _groupGraphicInfo;
        private readonly ImageSource _icon;

        public override string Name
        {
            get { return _groupGraphicInfo.DisplayName; }
        }

        public override ImageSource Icon
        {
            get { return _icon; }
        }
 
        public GroupAdapter([NotNull] GroupGraphicInfo groupGraphicInfo):base(groupGraphicInfo)
        {
            // The check runs after the base constructor has already been handed the same argument.
            if (groupGraphicInfo == null)
            {
                throw new ArgumentNullException("groupGraphicInfo");
            }
            _groupGraphicInfo = groupGraphicInfo;
            DisplayNameHost = groupGraphicInfo;
            _icon = PresentationResourceService.GetBitmapSource("Icon.FenviDor.Combination");
        }
    }
}
