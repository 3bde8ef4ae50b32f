using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using FenviDor.Tests.Programs;
using Xunit;

namespace FenviDor.Tests.Views
{
    /// <summary>
    /// A control that sets its own type as its default style key shows nothing unless a style for its type holds a
    /// template: each such control named in the checked views has an unkeyed style in the dictionaries the add-in merges
    /// into the application (Themes/CustomStyles.xaml and what it merges), based on a WPF control's style or with a
    /// template that holds something.
    /// </summary>
    public class DefaultStyleTests
    {
        [Fact]
        public void EachLooklessControlOfTheViewsHasAStyleThatShowsIt()
        {
            var root = MonoProcess.RepoRoot;
            var lookless = new HashSet<string>();
            foreach (var file in Directory.GetFiles(root, "*.cs", SearchOption.AllDirectories).Where(f => Regex.IsMatch(f, "/0\\d\\d_[^/]+/src/")))
                foreach (Match m in Regex.Matches(File.ReadAllText(file),
                    "DefaultStyleKeyProperty\\s*\\.OverrideMetadata\\(\\s*typeof\\s*\\((\\w+)\\)\\s*,\\s*new\\s+(?:System\\.Windows\\.)?FrameworkPropertyMetadata\\(\\s*typeof\\s*\\(\\1\\)|DefaultStyleKey\\s*=\\s*typeof\\((\\w+)\\)"))
                    lookless.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);

            // The dictionaries by their pack paths, as the library links them, from the one the add-in merges.
            var project = File.ReadAllText(Path.Combine(root, "build/FenviDor/FenviDor.csproj"));
            var links = Regex.Matches(project, "Page Update=\"\\$\\(Root\\)([^\"]+)\" Link=\"([^\"]+)\"").Cast<Match>()
                .ToDictionary(m => "/FenviDor;component/" + m.Groups[2].Value.Replace('\\', '/'), m => m.Groups[1].Value);
            var styles = new List<string>();
            var pending = new Queue<string>(new[] { "/FenviDor;component/Themes/CustomStyles.xaml" });
            var seen = new HashSet<string>();
            while (pending.Count > 0)
            {
                var source = pending.Dequeue();
                if (!seen.Add(source)) continue;
                var xaml = File.ReadAllText(Path.Combine(root, links[source]));
                styles.Add(xaml);
                foreach (Match merged in Regex.Matches(xaml, "<ResourceDictionary Source=\"([^\"]+)\""))
                    pending.Enqueue(merged.Groups[1].Value);
            }

            var faults = new List<string>();
            foreach (var view in ViewBindingTests.Views)
            {
                var xaml = File.ReadAllText(Path.Combine(root, view.Split('#')[0]));
                foreach (var type in Regex.Matches(xaml, "<\\w+:(\\w+)[\\s/>]").Cast<Match>().Select(m => m.Groups[1].Value).Distinct())
                {
                    if (!lookless.Contains(type)) continue;
                    var style = styles.Select(s => Regex.Match(s, "<Style(?![^>]*x:Key)[^>]*TargetType=\"\\{x:Type \\w+:" + type + "\\}\"[^>]*?(/>|>.*?</Style>)", RegexOptions.Singleline))
                        .FirstOrDefault(m => m.Success);
                    if (style == null)
                        faults.Add(view + ": " + type + " has no style");
                    else if (!style.Value.Contains("BasedOn=\"{StaticResource {x:Type ")
                             && !Regex.IsMatch(style.Value, "<ControlTemplate[^>]*>\\s*(<!--.*?-->\\s*)*<\\w+(:\\w+)?[^>]*(/>|>\\s*<(?!/))", RegexOptions.Singleline))
                        faults.Add(view + ": " + type + "'s template shows nothing");
                }
            }
            Assert.True(faults.Count == 0, string.Join("\n", faults));
        }
    }
}
