using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenviDor.Macro;
using FenviDor.Options;
using FenviDor.Tests.Programs;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Editors
{
    /// <summary>
    /// The macro editor's input helper as it ships (Macro/Config/InputHelper.cfg, read by 042's InputHelperTree): each
    /// function comes with its arguments, and each argument has its editor in InputHelperPart under the key that
    /// ParameterItemTemplateSelector asks for, so Insert code gets the call they make.
    /// </summary>
    [Collection("IDE host")]
    public class InputHelperTests
    {
        [Fact]
        public void EachShippedFunctionHasArgumentsThatTheHelperPartEdits()
        {
            DependencyResolverStartup.Start().RegisterInstance<ICultureOptions>(new Operations.DecryptCommandTests.Culture(new CultureLanguage("en", "English")));
            string part = File.ReadAllText(Path.Combine(MonoProcess.RepoRoot, "003_FenviDorMacro/src/InputHelperPart.xaml"));
            var functions = Functions(InputHelperTree.Instance.Childs).ToList();
            Assert.NotEmpty(functions);
            foreach (InputHelperItem function in functions)
            {
                Assert.NotNull(function.Arguments);
                foreach (ArgumentItem argument in function.Arguments)
                {
                    string key = argument.Type == ArgumentType.@return ? "ReturnValueTemplate" : argument.ValueStyle + "ValueTemplate";
                    Assert.Contains("x:Key=\"" + key + "\"", part);
                }
            }
        }

        private static IEnumerable<InputHelperItem> Functions(IEnumerable<InputHelperItem> items)
        {
            return items.SelectMany(i => Functions(i.Childs).Concat(i.Function != null ? new[] { i } : new InputHelperItem[0]));
        }
    }
}
