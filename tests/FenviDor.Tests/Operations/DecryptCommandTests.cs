using System;
using System.IO;
using System.Threading;
using FenviDor.Build.Commands;
using FenviDor.Options;
using FenviDor.Tests.Programs;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Operations
{
    /// <summary>
    /// The decrypt command starts the device's decrypt tool from the program folder in the current user interface
    /// language (the tool's stand-in records what it was asked).
    /// </summary>
    public class DecryptCommandTests
    {
        [Fact]
        public void DecryptStartsTheDecryptToolInTheCurrentLanguage()
        {
            var log = Path.Combine(MonoProcess.NewFolder(), "device-tools.log");
            var container = new UnityContainer();
            container.RegisterInstance<ICultureOptions>(new Culture(new CultureLanguage("en", "English")));
            IoC.Initialize(new UnityDependencyResolver(container));
            Environment.SetEnvironmentVariable("DEVICE_TOOLS_LOG", log);
            try
            {
                new DecryptCommand().Execute(null);
                // The command does not wait for the tool.
                for (var i = 0; i < 300 && !(File.Exists(log) && File.ReadAllText(log).EndsWith("\n")); i++)
                    Thread.Sleep(100);
            }
            finally
            {
                Environment.SetEnvironmentVariable("DEVICE_TOOLS_LOG", null);
            }

            Assert.Equal(new[] { "FileDecrypt en" }, File.ReadAllLines(log));
        }

        internal sealed class Culture : ICultureOptions
        {
            public Culture(CultureLanguage language)
            {
                CurrentLanguage = language;
            }

            public CultureLanguage CurrentLanguage { get; }

            public CultureLanguage DefaultLanguage => CurrentLanguage;

            public bool IsDefaultLanguage => true;

            public event EventHandler LanguageChanged { add { } remove { } }
        }
    }
}
