using System;
using System.Reflection;
using FenviDor.Build.Common.Structs;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.BarPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.BarPart.BarGeneric;
using FenviDor.Hmi.Models.Components.Parts.BarPart;
using FenviDor.Tests.Address;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// A bar turned into a sector with its scale shown: its own ReSetScaleInfo (run by the shape change) fits the scale
    /// position, and the build's ScaleHelper codes it as the arc scale the bar mapper (008's BarComponentMapper) asks for.
    /// Past the flags the scale's pen is a WPF colour, which Mono can't load: the build is followed up to its flags.
    /// </summary>
    [Collection("IDE host")]
    public class SectorBarScaleTests
    {
        [Fact]
        public void ASectorBarWithItsScaleShownBuildsItsScale()
        {
            new AddressProject(Guid.NewGuid(), null);
            var bar = NewBar();
            bar.BarScaleAndMarkInfo.ScalePropertyInfo.DisplayScale = true;

            bar.Generic.BarShape = BarShape.Sector;

            var info = new ScaleInf();
            typeof(ScaleDrawing.ScaleHelper).GetMethod("ApplyScaleFlags", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { BarModel.Load(bar.Save(new BarInfoDto())).BarScaleAndMarkInfo.ScalePropertyInfo, info, ScaleType.Arc, false });
            Assert.Equal(768u, info._flag & 768u);
            Assert.Equal(ScalePositionType.Inside, bar.BarScaleAndMarkInfo.ScalePropertyInfo.ScalePositionType);
        }

        /// <summary>
        /// A new bar as its Child_Create makes it, short of the WPF property relations Mono can't load: its parts, its
        /// scale fitted to them, and its change handlers hooked.
        /// </summary>
        private static BarInfo NewBar()
        {
            var bar = (BarInfo)Activator.CreateInstance(typeof(BarInfo), true);
            Set(bar, "BarScaleAndMarkInfo", BarScaleAndMarkInfo.CreateAsChild());
            Set(bar, "DisplaySettings", DisplaySettingsWithConditionModelInfo.CreateAsChild(false));
            bar.DisplaySettings.Position.Width = 50;
            bar.DisplaySettings.Position.Height = 100;
            Set(bar, "Generic", BarGenericInfo.CreateAsChild());
            Set(bar, "Extensional", BarExtensionalInfo.CreateAsChild());
            Call(bar, "ReSetScaleInfo");
            Call(bar, "Init");
            return bar;
        }

        private static void Set(BarInfo bar, string property, object value)
        {
            typeof(BarInfo).GetProperty(property).SetValue(bar, value);
        }

        private static void Call(BarInfo bar, string method)
        {
            typeof(BarInfo).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bar, null);
        }
    }
}
