using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using FenviDor.Components.Parts.GCodeEditor;
using FenviDor.Components.Parts.GCodeEditorPart;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// A G-code editor's registers (018's GCodeEditorNormalInfo) as a screen loads them from its DTO and saves them back.
    /// </summary>
    [Collection("IDE host")]
    public class GCodeEditorNormalInfoTests
    {
        [Fact]
        public void ADisabledPathRegisterIsSavedAsTheDefaultSystemVariableAndAnEnabledOneAsStored()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var dto = new GCodeEditorNormalInfoDto
            {
                TargetPlcPath = "PlcLogic/_cnc/",
                UseAgePathRegister = false,
                PathRegisterAddress = new AddressInfoDto { AddressType = AddressTypeDto.Word },
                UseFileOperation = true,
                FileOperationAddress = new AddressInfoDto { AddressType = AddressTypeDto.Word },
            };

            var info = GCodeEditorNormalInfo.FetchAsChild(dto);
            var saved = new GCodeEditorNormalInfoDto();
            info.Save(saved);

            Assert.Equal(AddressTypeDto.SystemVariable, saved.PathRegisterAddress.AddressType);
            Assert.Equal(16, saved.PathRegisterAddress.WordCount);
            Assert.Equal(AddressTypeDto.Word, saved.FileOperationAddress.AddressType);
        }

        /// <summary>An interface whose members all give default values (no project is open).</summary>
        private class Fake : RealProxy
        {
            private Fake(Type type) : base(type) { }

            public static T Of<T>() { return (T)new Fake(typeof(T)).GetTransparentProxy(); }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var returnType = ((MethodInfo)call.MethodBase).ReturnType;
                object result = returnType.IsValueType && returnType != typeof(void) ? Activator.CreateInstance(returnType) : null;
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
