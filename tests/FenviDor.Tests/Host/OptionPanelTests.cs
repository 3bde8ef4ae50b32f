using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Xml.Linq;
using Xunit;

namespace FenviDor.Tests.Host
{
    /// <summary>The options dialog's pages (052's FenviDor.addin, OptionPanel items): the host makes each page from its class
    /// name with no arguments (ICSharpCode.Core's AddIn.CreateObject), so each class needs a public constructor without
    /// parameters. The pages are WPF controls, which Mono cannot make; the library's metadata is read instead.</summary>
    public class OptionPanelTests
    {
        [Fact]
        public void EveryOptionPageCanBeMadeFromItsClassName()
        {
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            var pages = XDocument.Load(Path.Combine(bin, "FenviDor.addin")).Descendants("OptionPanel").Select(e => (string)e.Attribute("class")).ToList();
            using (var pe = new PEReader(File.OpenRead(Path.Combine(bin, "FenviDor.dll"))))
            {
                var md = pe.GetMetadataReader();
                var withoutParameters = md.TypeDefinitions.Select(md.GetTypeDefinition)
                    .Where(t => t.GetMethods().Select(md.GetMethodDefinition).Any(m =>
                        md.GetString(m.Name) == ".ctor" && (m.Attributes & MethodAttributes.Public) != 0 && m.GetParameters().Count == 0))
                    .Select(t => md.GetString(t.Namespace) + "." + md.GetString(t.Name))
                    .ToList();

                Assert.Equal(5, pages.Count);
                Assert.All(pages, page => Assert.Contains(page, withoutParameters));
            }
        }
    }
}
