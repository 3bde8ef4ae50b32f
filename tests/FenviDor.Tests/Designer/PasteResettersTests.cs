using System;
using System.Collections.Generic;
using System.Linq;
using AudioPropertyReset;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Descriptor;
using MacroPropertyReset;
using Xunit;

namespace FenviDor.Tests.Designer
{
    /// <summary>
    /// On paste into another project the graphics' audio and macro references name nothing there: the paste
    /// resetters (on PasteOperations.OperationBase) clear every such Guid property of every pasted graphic.
    /// </summary>
    public class PasteResettersTests
    {
        [Fact]
        public void PastedGraphicsLoseTheirAudioAndMacroReferences()
        {
            var audio = new FakeProvider(2);
            var macro = new FakeProvider(1);
            var graphics = new IGraphic[] { null, null };

            new AudioPropertiesResetter(graphics, audio).Run();
            new MacroPropertiesResetter(graphics, macro).Run();

            Assert.Equal(4, audio.Properties.Count);
            Assert.All(audio.Properties, p => Assert.Equal(Guid.Empty, p.GetValue()));
            Assert.Equal(2, macro.Properties.Count);
            Assert.All(macro.Properties, p => Assert.Equal(Guid.Empty, p.GetValue()));
        }

        private sealed class FakeProvider : IPropertiesDescriptorProvider<Guid>
        {
            private readonly int _perGraphic;
            public readonly List<Property> Properties = new List<Property>();

            public FakeProvider(int perGraphic) { _perGraphic = perGraphic; }

            public IPropertiesDescriptor<Guid> GetDescriptor(object data)
            {
                var properties = Enumerable.Range(0, _perGraphic).Select(i => new Property(Guid.NewGuid())).ToList();
                Properties.AddRange(properties);
                return new Descriptor(properties);
            }
        }

        private sealed class Descriptor : IPropertiesDescriptor<Guid>
        {
            private readonly List<Property> _properties;
            public Descriptor(List<Property> properties) { _properties = properties; }
            public IEnumerable<IPropertyDescriptor<Guid>> GetProperties() { return _properties; }
            public IEnumerable<IPropertyDescriptor<Guid>> GetEffectiveProperties() { return _properties; }
        }

        private sealed class Property : IPropertyDescriptor<Guid>
        {
            private Guid _value;
            public Property(Guid value) { _value = value; }
            public object Owner { get { return null; } }
            public string PropertyName { get { return "AudioId"; } }
            public Guid GetValue() { return _value; }
            public void SetValue(Guid value) { _value = value; }
        }
    }
}
