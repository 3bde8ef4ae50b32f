using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions;
using FenviDor.Hmi.Project;
using FenviDor.Tests.Configs;
using FunctionKeyOperMapping;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// A function key that types a character, with no character given (008 FunctionKeyOperMapper).
    /// </summary>
    [Collection("IDE host")]
    public class FunctionKeyCharacterTests
    {
        [Fact]
        public void AFunctionKeyTypingACharacterBuildsWithNoCharacterGiven()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<IHmiProjectService>(new HmiConfigSetTests.NoOpenProject());
            var dto = FunctionKeySwitchActionDto.Default();
            dto.KeyboardFunc = new KeyboardFuncActionDto { KeyboardFuncType = SwitchKeyboardFuncTypeDto.Unicode, Key = string.Empty };

            Assert.Equal(773u, new FunctionKeySwitchActionData(dto).BuildOper(null)._flag);
        }
    }
}
