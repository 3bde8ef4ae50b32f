/*
 * Turns a LocusModel into a TCmpLocus made of three parts: a TCmpButton for its on-screen area,
 * display and condition settings, an address value compiled from the read address, and an array of
 * 16-bit points. BuildLocus drives these steps and takes every service it needs from the build
 * context. It must set the point count before FillPoints runs, because FillPoints sizes its array
 * from that count.
 */
using System;
using AddressCompiler;
using BuildContexts;
using ConditionControls;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Models.Components.Parts.LocusPart;
using FenviDor.Utility;
using GraphicsLayout;
using IndicatorDspBuilding;
using Point = FenviDor.Build.Common.Structs.Point;

namespace LocusComponents
{
    internal static class LocusComponentBuilder
    {
        public static TCmpLocus BuildLocus(this object locusModel, object buildContext, System.Windows.Vector offset)
        {
            // The timing started here is closed by EndPerfLog with the same label just before
            // BuildLocus returns.
            PerfLog.StartPerfLog("轨迹", 0);
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            var locus = new TCmpLocus();
            locus._button = BuildButton(locusModel, buildContext, offset);
            var commonProperty = ((LocusModel)locusModel).LocusCommonProperty;
            var services = ((IBuildContext)buildContext).Services;
            locus._lcsVal = RegisterCompiler.BuildAddressValue(commonProperty.ReadAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
            locus._nPts = (uint)commonProperty.LocusPositionItemInfos.Count;
            FillPoints(locusModel, locus);
            PerfLog.EndPerfLog("轨迹");
            return locus;
        }

        /// <summary>
        /// Callers may omit the offset, in which case it is the zero vector.
        /// </summary>
        public static TCmpButton BuildButton(this object locusModel, object buildContext, System.Windows.Vector offset = default(System.Windows.Vector))
        {
            var model = (LocusModel)locusModel;
            var displaySettings = model.DisplaySettings;
            var services = ((IBuildContext)buildContext).Services;
            return new TCmpButton
            {
                _rt = PositionExtensions.GetBoundsOffset(displaySettings.Position, offset),
                _dspPrm = IndicatorDspBuilder.BuildDspPrm(model.IndicatorProperty, model.TagProperty, model.GraphProperty, displaySettings.Position.GetSize(), buildContext, null),
                _dspCtrl = ConditionControlExtensions.BuildEffectiveCondition(displaySettings.Settings, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache())
            };
        }

        private static void FillPoints(object locusModel, object locus)
        {
            var target = (TCmpLocus)locus;
            // The array is sized from _nPts, which BuildLocus sets to the position count just
            // before calling here.
            target._pts = new Point[(int)target._nPts];
            var commonProperty = ((LocusModel)locusModel).LocusCommonProperty;
            foreach (var position in commonProperty.LocusPositionItemInfos)
            {
                // SerialNumber is 1-based, so serials 1, 2 and 3 fill indices 0, 1 and 2. A
                // repeated serial overwrites the earlier point, a skipped serial leaves its slot
                // at the default value, and a serial above the count throws. Coordinates outside
                // the Int16 range make Convert.ToInt16 throw an OverflowException.
                target._pts[position.SerialNumber - 1] = new Point
                {
                    _x = Convert.ToInt16(position.XPosition),
                    _y = Convert.ToInt16(position.YPosition)
                };
            }
        }
    }
}
