using FenviDor.GraphicsDesigner.Extensions.Zoom;
using Xunit;

namespace FenviDor.Tests.Designer
{
    /// <summary>
    /// The design surface's zoom (044 ZoomSettingInfo), as the zoom-in and zoom-out commands step it and the
    /// "GetCurrentZoom" service reads it.
    /// </summary>
    [Collection("IDE host")]
    public class ZoomSettingTests
    {
        [Fact]
        public void ZoomStepsInQuartersAndStopsAtTwiceAndHalfTheSize()
        {
            var zoom = ZoomSettingInfo.Instance;
            zoom.CurrentZoom = ZoomSettingInfo.DefaultZoom;

            zoom.ZoomIn();
            Assert.Equal(1.25, ZoomService.GetCurrentZoom());
            for (int i = 0; i < 5; i++) zoom.ZoomIn();
            Assert.Equal(2.0, zoom.CurrentZoom);

            for (int i = 0; i < 10; i++) zoom.ZoomOut();
            Assert.Equal(0.5, zoom.CurrentZoom);

            zoom.CurrentZoom = ZoomSettingInfo.DefaultZoom;
        }
    }
}
