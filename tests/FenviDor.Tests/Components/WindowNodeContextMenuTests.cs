using System;
using System.Collections.Generic;
using FenviDor.Components;
using FenviDor.Hmi.Window;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// A window node of the components browser, made as the browser's model makes it: its constructor fills its
    /// context menu, and a menu item's Command (what the view's MenuItem binds) runs the item's action.
    /// </summary>
    public class WindowNodeContextMenuTests
    {
        [Fact]
        public void TheNodesContextMenuItemRunsItsAction()
        {
            var windowId = Guid.NewGuid();
            var settings = Fake.Of<IWindowSettings>((name, args) => name == "get_UniqueId" ? (object)windowId : null);
            var window = Fake.Of<IWindowInformation>((name, args) => name == "get_Settings" ? settings : null);
            var opened = new List<object[]>();
            var windowService = Fake.Of<IHmiWindowService>((name, args) =>
            {
                if (name == "OpenOrActiveWindow")
                    opened.Add(args);
                return null;
            });

            var node = HmiWindowNode.CreateBasicWindowNode(window, windowService, new List<Guid>());

            Assert.True(node.HasContextMenu);
            // New, delete, copy, then the window's properties.
            var properties = node.ContextMenu[3].Command;
            Assert.True(properties.CanExecute(null));
            properties.Execute(null);

            var call = Assert.Single(opened);
            Assert.Equal(new object[] { windowId, true }, call);
        }
    }
}
