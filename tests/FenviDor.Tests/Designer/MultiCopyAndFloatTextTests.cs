using System;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.NumericCharNewPart;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Binders.Text;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.CharSet;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData;
using FenviDor.Models.HMI;
using FenviDor.Tests.Address;
using Xunit;

namespace FenviDor.Tests.Designer
{
    /// <summary>
    /// Multi-copy's address search (MultiCopyOperation → 044 SpecialService) over a picture loaded from a file,
    /// whose image is a byte array, and the canvas text (044 NumericCharTextInfo) of a numeric display set to Float.
    /// </summary>
    [Collection("IDE host")]
    public class MultiCopyAndFloatTextTests
    {
        private const string OnePixelPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==";

        private static T Component<T>() { return (T)Activator.CreateInstance(typeof(T), true); }

        [Fact]
        public void AMultiCopiedPictureLoadedFromAFileIsSearchedPastItsImageBytes()
        {
            new AddressProject(Guid.NewGuid(), null);
            var picture = Component<StaticPictureInfo>();
            var normal = StaticPictureNormalInfo.CreateAsChild();
            normal.LoadFromFile("dot.png", Convert.FromBase64String(OnePixelPng));
            typeof(StaticPictureInfo).GetProperty("NormalInfo").SetValue(picture, normal);

            var shifts = MultiCopyOperations.MultiCopyOperation.LoadMuiltiAddressInfo(new IGraphic[] { picture });

            Assert.Empty(Assert.Single(shifts));
        }

        [Fact]
        public void AFloatNumericDisplayShowsItsSignedPlaceholderText()
        {
            var display = Component<NumericCharInfo>();
            var normal = NumericCharNormalDto.Default();
            normal.DataType = DataTypeDto.Float;
            display.NormalData = new NumericCharNormalData(OperationAttrib.NumericDisplay, normal);
            display.CharSettingData = new NumericCharCharSettingData(NumericCharCharSettingDto.Default());

            Assert.Equal("-1234", new NumericCharTextInfo(display).Text);
        }
    }
}
