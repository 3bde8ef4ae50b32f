using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenviDor.Hmi;
using FenviDor.Models.HMI;
using Xunit;

namespace FenviDor.Tests.Contracts
{
    /// <summary>The model enums and their ToDto/FromDto converters, as saving and loading a project use them.</summary>
    public class EnumConverterTests
    {
        /// <summary>Every ToDto(this E) that has a FromDto back to E, in the designer library.</summary>
        private static IEnumerable<Tuple<MethodInfo, MethodInfo>> ConverterPairs()
        {
            Type[] types;
            try
            {
                types = typeof(ComparatorTypeExtension).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // WPF types do not load under Mono; the converters do not need them.
                types = e.Types.Where(t => t != null).ToArray();
            }
            var methods = types
                .Where(t => t.IsAbstract && t.IsSealed && t.Name.EndsWith("Extension"))
                .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                .Where(m => (m.Name == "ToDto" || m.Name == "FromDto") && IsEnumToEnum(m))
                .ToList();
            foreach (var to in methods.Where(m => m.Name == "ToDto"))
            {
                var model = to.GetParameters()[0].ParameterType;
                var from = methods.FirstOrDefault(m => m.Name == "FromDto" && m.ReturnType == model && m.GetParameters()[0].ParameterType == to.ReturnType);
                if (from != null)
                    yield return Tuple.Create(to, from);
            }
        }

        private static bool IsEnumToEnum(MethodInfo method)
        {
            try
            {
                var parameters = method.GetParameters();
                return parameters.Length == 1 && parameters[0].ParameterType.IsEnum && method.ReturnType.IsEnum;
            }
            catch (System.IO.FileNotFoundException)
            {
                return false; // a WPF type in the signature
            }
        }

        [Fact]
        public void EveryModelValueGoesToItsDtoByNameAndBack()
        {
            var pairs = ConverterPairs().ToList();
            Assert.True(pairs.Count > 40, "converters found: " + pairs.Count);
            foreach (var pair in pairs)
            {
                foreach (var value in Enum.GetValues(pair.Item1.GetParameters()[0].ParameterType))
                {
                    var dto = pair.Item1.Invoke(null, new[] { value });
                    Assert.Equal(value, pair.Item2.Invoke(null, new[] { dto }));
                }
            }
            Assert.Equal(ComparatorTypeDto.GreaterOrEqual, ComparatorType.GreaterOrEqual.ToDto());
            Assert.Equal(TriggerModeType.OffToOn, TriggerModeTypeDto.OffToOn.FromDto());
        }

        [Fact]
        public void AnUnknownValueIsRefusedBothWays()
        {
            Assert.Throws<InvalidCastException>(() => ((ComparatorType)99).ToDto());
            Assert.Throws<InvalidCastException>(() => ((ComparatorTypeDto)99).FromDto());
            Assert.Throws<InvalidCastException>(() => FenviDor.GraphicsDesigner.Presentation.Media.GradientTypeExtension.ToDto((FenviDor.GraphicsDesigner.Presentation.Media.GradientType)99));
        }
    }
}
