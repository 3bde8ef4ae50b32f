/*
 * Base adapter that takes an IVisual's Name and Icon from host objects that subclasses assign.
 * Each host setter moves the weak PropertyChanged listener from the old host to the new one and
 * refreshes the matching value. ReceiveWeakEvent refreshes Name or Icon when a host reports
 * DisplayName, IconKey or an empty property name. Listening through PropertyChangedEventManager
 * means a host does not keep this adapter alive.
 */
using Torvoto.Annotations;
using FenviDor.Services.Fs;
using ICSharpCode.Core.Presentation;
using System;
using System.ComponentModel;
using System.Windows;

namespace FenviDor.Components.GraphicAdapters
{
    internal class VisualAdapter : VisualAdapterBase, IWeakEventListener
    {
        /// <summary>
        /// These names filter the weak subscriptions and are matched again in ReceiveWeakEvent, so
        /// they must equal the hosts' property names exactly.
        /// </summary>
        private const string DisplayNamePropertyName = "DisplayName";
        private const string IconKeyPropertyName = "IconKey";

        private GraphicsDesign.IHasDisplayName displayNameHost;

        private System.Windows.Media.ImageSource icon;
        /// <summary>
        /// Starts null, so when there is no host on the first update, the key is unchanged and Icon
        /// stays null.
        /// </summary>
        private string lastIconKey;
        private GraphicsDesign.IHasIconKey iconKeyHost;

        #region Properties

        /// <summary>
        /// Falls back to the base Name, an empty string, while no host is set.
        /// </summary>
        public override string Name => DisplayNameHost == null ? base.Name : DisplayNameHost.DisplayName;

        /// <summary>
        /// IHasDisplayName接口的宿主对象。
        /// </summary>
        [CanBeNull]
        protected GraphicsDesign.IHasDisplayName DisplayNameHost
        {
            get => displayNameHost;
            set
            {
                // This is a reference comparison: assigning the same host again neither
                // re-subscribes nor raises Name.
                if (displayNameHost == value)
                    return;
                if (displayNameHost != null)
                    PropertyChangedEventManager.RemoveListener(displayNameHost, this, DisplayNamePropertyName);
                displayNameHost = value;
                if (displayNameHost != null)
                    PropertyChangedEventManager.AddListener(displayNameHost, this, DisplayNamePropertyName);
                NotifyOfPropertyChange(() => Name);
            }
        }

        public override System.Windows.Media.ImageSource Icon => icon;

        /// <summary>
        /// 提供图标键的对象。
        /// </summary>
        [CanBeNull]
        protected GraphicsDesign.IHasIconKey IconKeyHost
        {
            get => iconKeyHost;
            set
            {
                if (iconKeyHost == value)
                    return;
                if (iconKeyHost != null)
                    PropertyChangedEventManager.RemoveListener(iconKeyHost, this, IconKeyPropertyName);
                iconKeyHost = value;
                if (iconKeyHost != null)
                    PropertyChangedEventManager.AddListener(iconKeyHost, this, IconKeyPropertyName);
                UpdateIcon();
            }
        }

        #endregion

        private void UpdateIcon()
        {
            System.Windows.Media.ImageSource newIcon = null;
            try
            {
                var newIconKey = IconKeyHost?.IconKey;
                // When the key matches the last one, including when both are null, the method
                // returns without touching icon or raising Icon.
                if (lastIconKey == newIconKey)
                    return;
                if (!string.IsNullOrEmpty(newIconKey))
                    newIcon = PresentationResourceService.GetBitmapSource(newIconKey);
                // The key is stored only after a successful lookup. After a missing resource it is
                // left unstored, so the next update with that key tries again.
                lastIconKey = newIconKey;
            }
            catch (ICSharpCode.Core.ResourceNotFoundException ex)
            {
                // The failure is logged and swallowed, and the code below still runs with newIcon
                // null, which clears the icon.
                LoggingService.Error("获取Icon资源失败。", ex);
            }
            icon = newIcon;
            NotifyOfPropertyChange(() => Icon);
        }

        #region IWeakEventListener Implementation

        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(PropertyChangedEventManager))
            {
                var args = (PropertyChangedEventArgs)e;
                // An empty property name signals that all properties changed, so both Name and
                // Icon are refreshed.
                if (args.PropertyName == DisplayNamePropertyName || args.PropertyName == string.Empty)
                    NotifyOfPropertyChange(() => Name);
                if (args.PropertyName == IconKeyPropertyName || args.PropertyName == string.Empty)
                    UpdateIcon();
                return true;
            }
            return false;
        }

        #endregion
    }
}
