using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using FenviDor.Tests.Programs;
using FenviDor.Tests.Views;
using Xunit;

namespace FenviDor.Tests.Shapes
{
    /// <summary>
    /// Each kind reaches the canvas: every keyed style of Themes/Shapes.xaml that a binder sets sets properties its view
    /// registers, and each binding path in it names a member of the DataContext that binder gives the view.
    /// </summary>
    public class ComponentStyleBindingTests
    {
        // The style key and the class its binder makes the view's DataContext (its view model, or the component's Info).
        static readonly Dictionary<string, string> DataContexts = new Dictionary<string, string>
        {
            { "SwitchStyleKey", "FenviDor.GraphicsDesigner.Binders.Components.SwitchViewModel" },
            { "SwitchChangeStyleKey", "FenviDor.GraphicsDesigner.Binders.Components.SwitchChangeViewModel" },
            { "MoveStyleKey", "FenviDor.GraphicsDesigner.Binders.Components.MoveViewModel" },
            { "NumericCharStyleKey", "FenviDor.GraphicsDesigner.Binders.Components.NumericCharViewModel" },
            { "StaticTextStyleKey", "FenviDor.GraphicsDesigner.Binders.Components.StaticTextViewModel" },
            { "SlidingStyleKey", "SlidingBinding.SlidingViewModel2" },
            { "PipelineStyleKey", "PipelineViewModels.PipelineViewModel" },
            { "CalendarAndTimeStyleKey", "FenviDor.GraphicsDesigner.Binders.Components.CalendarAndTimeViewModel" },
            { "QRCodeStyleKey", "FenviDor.GraphicsDesigner.Binders.Components.QRCodeViewModel" },
            { "UserRightsBrowserStyleKey", "FenviDor.GraphicsDesigner.Binders.Components.UserRightsBrowserViewModel" },
            { "TrendChartStyleKey", "FenviDor.Components.Parts.TrendChartPart.TrendChartInfo" },
            { "XYChartStyleKey", "FenviDor.Components.Parts.XYChartPart.XYChartInfo" },
            { "DataBlockStyleKey", "FenviDor.Components.Parts.DataBlockPart.DataBlockInfo" },
            { "StaticPictureStyleKey", "StaticPictureBinding.StaticPictureBinder" },
            { "SingleSelectorStyleKey", "FenviDor.GraphicsDesigner.Binders.Components.SingleSelectorViewModel" },
            { "PieChartStyleKey", "PieChartViewModels.PieChartTextsGalleryViewModel" },
            { "BarStyleKey", "FenviDor.Components.Parts.BarPart.BarInfo" },
            { "MeterKey", "FenviDor.Components.Parts.MeterPart.MeterInfo" },
            { "AlertAndEventStyleKey", "FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventInfo" },
            { "HistoryDataStyleKey", "FenviDor.Components.Parts.HistoryDataPart.HistoryDataInfo" },
            { "OperateLogStyleKey", "OperateLogBinders.OperateLogViewModel" },
            { "DiskCurveStyleKey", "App.DiskCurveViewModels.DiskCurveViewModel" },
            { "RecipeDisplayStyleKey", "RecipeDisplayBinders.RecipeDisplayBinder" },
        };

        [Fact]
        public void EachKeyedStyleSetsPropertiesOfItsViewFromMembersOfItsDataContext()
        {
            var types = ViewBindingTests.LibraryTypes();
            var xaml = File.ReadAllText(Path.Combine(MonoProcess.RepoRoot, "009_FenviDorGraphicsDesignerPresenta/src/Themes/Shapes.xaml"));
            var faults = new List<string>();
            var styles = Regex.Matches(xaml, "<Style x:Key=\"\\{x:Static b:BinderResources\\.(\\w+)\\}\" TargetType=\"\\{x:Type s:(\\w+)\\}\".*?</Style>", RegexOptions.Singleline);
            Assert.Equal(DataContexts.Count, styles.Count);
            foreach (Match style in styles)
            {
                var name = DataContexts[style.Groups[1].Value];
                var dataContext = types.Single(t => t.FullName == name);
                var view = types.Single(t => t.FullName == "FenviDor.GraphicsDesigner.Presentation.Shapes." + style.Groups[2].Value);
                foreach (Match setter in Regex.Matches(style.Value, "<Setter Property=\"(\\w+)\""))
                {
                    if (!Registers(view, setter.Groups[1].Value))
                        faults.Add(style.Groups[1].Value + ": " + view.Name + " has no " + setter.Groups[1].Value);
                }
                foreach (Match binding in Regex.Matches(style.Value, "\\{Binding\\s+(?:Path=)?([\\w.]+)([^}]*)\\}|<Binding Path=\"([\\w.]+)\"(\\s*/>)"))
                {
                    var path = binding.Groups[1].Success ? binding.Groups[1].Value : binding.Groups[3].Value;
                    if (Regex.IsMatch(binding.Groups[2].Value, "RelativeSource|ElementName"))
                        continue;
                    PropertyInfo property;
                    if (!ViewBindingTests.Resolves(dataContext, path, out property))
                        faults.Add(style.Groups[1].Value + ": " + dataContext.Name + " has no " + path);
                }
            }
            Assert.True(faults.Count == 0, string.Join("\n", faults));
        }

        // A dependency property: its static field, of any access, on the view or a class of the library it derives from;
        // the WPF classes above them, which the metadata reader can't follow, register the rest (Template, Background ...).
        static bool Registers(Type view, string property)
        {
            try
            {
                for (var type = view; type.Assembly.GetName().Name == "FenviDor"; type = type.BaseType)
                {
                    if (type.GetField(property + "Property", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null)
                        return true;
                }
            }
            catch (FileNotFoundException)
            {
            }
            return Regex.IsMatch(property, "^(Template|Background|BorderBrush|BorderThickness)$");
        }
    }
}
