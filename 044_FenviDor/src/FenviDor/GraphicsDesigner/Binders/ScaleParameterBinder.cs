/*
 * Connects a ScaleInfo object to a ScaleParameter through WPF data bindings, so the parameter's
 * dependency properties follow the scale settings without manual copying. The single Bind method
 * creates one Binding per target property, each pointing straight at the given ScaleInfo and
 * reading one property path from it. Almost every binding is one-way, from ScaleInfo to the
 * parameter. StartAngle and EndAngle are two-way, so angle changes made on the parameter are also
 * written back into ScaleInfo.
 */
using System;
using System.Runtime.CompilerServices;
using Torvoto.Annotations;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace FenviDor.GraphicsDesigner.Binders
{
    /// <summary>
    /// Holds no state of its own; all links live in the bindings stored on the ScaleParameter, so
    /// they stay in effect for as long as that object keeps them.
    /// </summary>
    public static class ScaleParameterBinder
    {
        /// <summary>
        /// NoInlining keeps Bind as a separate method frame for the JIT, so it shows up by name in
        /// stack traces.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Bind([NotNull] ScaleParameter scaleParameter, [NotNull] ScaleInfo scaleInfo)
        {
            // Both arguments are checked before any binding is created, so a null argument throws
            // without leaving the parameter partly wired.
            if (scaleParameter == null)
                throw new ArgumentNullException("scaleParameter");
            if (scaleInfo == null)
                throw new ArgumentNullException("scaleInfo");

            {
                // Each block has its own braces so the same local name can be reused for a new
                // Binding object; one Binding instance is never shared between two targets.
                var bindingSource = new Binding("ScaleType")
                                    {Mode = BindingMode.OneWay};
                // Setting Source explicitly makes the binding read from scaleInfo regardless of
                // the parameter's DataContext.
                bindingSource.Source = scaleInfo;
                // SetBinding replaces any earlier binding or local value on this property, so
                // calling Bind again with another ScaleInfo redirects the parameter to the new
                // source.
                scaleParameter.SetBinding(ScaleParameter.ScaleTypeProperty, bindingSource);
            }
          

            {
                // MinValue reads the source's Value path; its type must be one WPF can pass to
                // MinValueProperty, because no converter is set.
                var bindingSource = new Binding("Value")
                                    {Mode = BindingMode.OneWay};
                bindingSource.Source = scaleInfo;
                scaleParameter.SetBinding(ScaleParameter.MinValueProperty, bindingSource);
            }

            {
                // Path names are resolved when the binding runs, not at compile time; a misspelled
                // path does not throw, and the target keeps its default value.
                var bindingSource = new Binding("Length")
                                    {Mode = BindingMode.OneWay};
                bindingSource.Source = scaleInfo;
                scaleParameter.SetBinding(ScaleParameter.MasterScaleScoresProperty, bindingSource);

            }

            {
                var bindingSource = new Binding("Value")
                                    {Mode = BindingMode.OneWay};
                bindingSource.Source = scaleInfo;
                scaleParameter.SetBinding(ScaleParameter.MaxValueProperty, bindingSource);
            }

            {
                var bindingSource = new Binding("Length")
                                    {Mode = BindingMode.OneWay};
                bindingSource.Source = scaleInfo;
                scaleParameter.SetBinding(ScaleParameter.MasterScaleLengthProperty, bindingSource);
            }
            {
                var bindingSource = new Binding("Length")
                                    {Mode = BindingMode.OneWay};
                bindingSource.Source = scaleInfo;
                scaleParameter.SetBinding(ScaleParameter.MinValueTypeProperty, bindingSource);
            }

            {
                var bindingSource = new Binding("Length")
                                    {Mode = BindingMode.OneWay};
                bindingSource.Source = scaleInfo;
                scaleParameter.SetBinding(ScaleParameter.MaxValueTypeProperty, bindingSource);
            }

            {
                // MarkIntegerLength and MarkDecimalLength are bound separately, so a change to one
                // source property updates only its matching target.
                var bindingSource = new Binding("MarkIntegerLength")
                                    {Mode = BindingMode.OneWay};
                bindingSource.Source = scaleInfo;
                scaleParameter.SetBinding(ScaleParameter.MarkIntegerLengthProperty, bindingSource);
            }

            {
                var bindingSource = new Binding("MarkDecimalLength")
                                    {Mode = BindingMode.OneWay};
                bindingSource.Source = scaleInfo;
                scaleParameter.SetBinding(ScaleParameter.MarkDecimalLengthProperty, bindingSource);
            }
           
            {
                // ReverseScale and DisplayMark are one-way, so toggling them on the parameter
                // itself does not change ScaleInfo.
                var bindingSource = new Binding("ReverseScale")
                                    {Mode = BindingMode.OneWay};
                bindingSource.Source = scaleInfo;
                scaleParameter.SetBinding(ScaleParameter.ReverseScaleProperty, bindingSource);
            }

            {
                var bindingSource = new Binding("DisplayMark")
                                    {Mode = BindingMode.OneWay};
                bindingSource.Source = scaleInfo;
                scaleParameter.SetBinding(ScaleParameter.DisplayMarkProperty, bindingSource);
            }

            {
                // Line color and thickness pass through as they are, so whatever formats or limits
                // apply come from ScaleInfo or ScaleParameter, not from here.
                var bindingSource = new Binding("LineColor")
                                    {Mode = BindingMode.OneWay};
                bindingSource.Source = scaleInfo;
                scaleParameter.SetBinding(ScaleParameter.LineColorProperty, bindingSource);
            }

            {
                var bindingSource = new Binding("LineThickness")
                                    {Mode = BindingMode.OneWay};
                bindingSource.Source = scaleInfo;
                scaleParameter.SetBinding(ScaleParameter.LineThicknessProperty, bindingSource);
            }

            {
                // The three mark-font settings (family, size and color) are bound one by one, each
                // to the target property of the same name.
                var bindingSource = new Binding("MarkFontFamily")
                                    {Mode = BindingMode.OneWay};
                bindingSource.Source = scaleInfo;
                scaleParameter.SetBinding(ScaleParameter.MarkFontFamilyProperty, bindingSource);
            }

            {
                var bindingSource = new Binding("MarkFontSize")
                                    {Mode = BindingMode.OneWay};
                bindingSource.Source = scaleInfo;
                scaleParameter.SetBinding(ScaleParameter.MarkFontSizeProperty, bindingSource);
            }

            {
                var bindingSource = new Binding("MarkFontColor")
                                    {Mode = BindingMode.OneWay};
                bindingSource.Source = scaleInfo;
                scaleParameter.SetBinding(ScaleParameter.MarkFontColorProperty, bindingSource);
            }

            {
                // The ScalePositionType value is handed over unchanged; choosing a position based
                // on it is left to ScaleParameter.
                var bindingSource = new Binding("ScalePositionType")
                                    {Mode = BindingMode.OneWay};
                bindingSource.Source = scaleInfo;
                scaleParameter.SetBinding(ScaleParameter.ScalePositionTypeProperty, bindingSource);
            }

            {
                // TwoWay lets a new StartAngle set on the parameter flow back into ScaleInfo; this
                // only works if ScaleInfo's StartAngle can be written.
                var bindingSource = new Binding("StartAngle")
                                    {Mode = BindingMode.TwoWay};
                bindingSource.Source = scaleInfo;
                scaleParameter.SetBinding(ScaleParameter.StartAngleProperty, bindingSource);
            }

            {
                // EndAngle is two-way like StartAngle, so both ends of the angle range are kept in
                // step in both directions.
                var bindingSource = new Binding("EndAngle")
                                    {Mode = BindingMode.TwoWay};
                bindingSource.Source = scaleInfo;
                scaleParameter.SetBinding(ScaleParameter.EndAngleProperty, bindingSource);
            }

            {
                // DisplayAxis and DisplaySlaveScale are one-way flags that copy the source's
                // visibility settings to the parameter.
                var bindingSource = new Binding("DisplayAxis")
                                    {Mode = BindingMode.OneWay};
                bindingSource.Source = scaleInfo;
                scaleParameter.SetBinding(ScaleParameter.DisplayAxisProperty, bindingSource);
            }

            {
                var bindingSource = new Binding("DisplaySlaveScale")
                                    {Mode = BindingMode.OneWay};
                bindingSource.Source = scaleInfo;
                scaleParameter.SetBinding(ScaleParameter.DisplaySlaveScaleProperty, bindingSource);
            }

            {
                // Both slave-scale targets read the same Length path, so one change to the
                // source's Length updates both of them at once.
                var bindingSource = new Binding("Length")
                                    {Mode = BindingMode.OneWay};
                bindingSource.Source = scaleInfo;
                scaleParameter.SetBinding(ScaleParameter.SlaveScaleLengthProperty, bindingSource);
            }
            
            
            {
                var bindingSource = new Binding("Length")
                                    {Mode = BindingMode.OneWay};
                bindingSource.Source = scaleInfo;
                scaleParameter.SetBinding(ScaleParameter.SlaveScaleScoresProperty, bindingSource);
            }

            {
                // DashStyle is the last one-way binding; once it is set, Bind returns and
                // ScaleParameter keeps every binding it created.
                var bindingSource = new Binding("DashStyle")
                                    {Mode = BindingMode.OneWay};
                bindingSource.Source = scaleInfo;
                scaleParameter.SetBinding(ScaleParameter.DashStyleProperty, bindingSource);
            }
        }
    }
}
