using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using Xunit;
using ActionTypeDto = FenviDor.Components.Parts.SwitchChangePart.ActionTypeDto;
using SwitchTypeDto = FenviDor.Components.Parts.SwitchChangePart.SwitchTypeDto;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// A switch-change part set as a task button (027's SwitchChangeBitViewModel) carries no action: both values are
    /// saved under their own names and read back, and the older values keep theirs.
    /// </summary>
    public class SwitchChangeTaskButtonTests
    {
        [Fact]
        public void ATaskButtonWithNoActionIsSavedAndReadBack()
        {
            Assert.Equal(SwitchTypeDto.ButtonTask, SwitchType.ButtonTask.ToDto());
            Assert.Equal(SwitchType.ButtonTask, SwitchTypeDto.ButtonTask.FromDto());
            Assert.Equal(ActionTypeDto.None, ActionType.None.ToDto());
            Assert.Equal(ActionType.None, ActionTypeDto.None.FromDto());
            Assert.Equal(SwitchType.Reset, SwitchType.Reset.ToDto().FromDto());
            Assert.Equal(ActionType.Up, ActionType.Up.ToDto().FromDto());
        }
    }
}
