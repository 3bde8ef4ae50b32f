using System.Reflection;
using SystemSegmentBuild;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Device;
using FenviDor.Options;
using FenviDor.Tests.Operations;
using Torvoto.Services;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// The system segment's key map (008 SystemSegmentBuild PropertyAccessors, the WriteKeyboardState step that Build runs when the
    /// panel uses a keyboard with key mapping): the map counts the panel keys that are mapped, one row each.
    /// </summary>
    [Collection("IDE host")]
    public class SystemSegmentKeyMapTests
    {
        [Fact]
        public void TheKeyMapCountsOnlyTheMappedKeys()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<ICultureOptions>(new DecryptCommandTests.Culture(new CultureLanguage("zh", "Chinese")));
            // the shipped serial keypad (ID 1, keys F1 to F6), with four of the panel's six keys mapped
            var panel = new HMIProjectModel
            {
                KeyboardInfo = new KeyboardModel
                {
                    IsUseKeyBoard = true, IsUseMapping = true, KeyboardID = 1,
                    FirKeySetting = 1, SecKeySetting = 0, ThirKeySetting = 3, FouKeySetting = 0, FifKeySetting = 5, SixKeySetting = 6
                }
            };
            var system = new PropertyAccessors(Fake.Of<IStringParser>());
            // as Build reads the panel from the device model service, and attaches the key map before this step
            typeof(PropertyAccessors).GetField("DeviceInfo", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(system, panel);
            var sys = new SysSeg { _keyMap = new KeyMapTab() };

            typeof(PropertyAccessors).GetMethod("WriteKeyboardState", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(system, new object[] { sys });

            Assert.Equal(4, sys._keyMap._n);
            Assert.Equal(4, sys._keyMap._keys.GetLength(0));
            Assert.DoesNotContain(0, new[] { sys._keyMap._keys[0, 0], sys._keyMap._keys[1, 0], sys._keyMap._keys[2, 0], sys._keyMap._keys[3, 0] });
        }
    }
}
