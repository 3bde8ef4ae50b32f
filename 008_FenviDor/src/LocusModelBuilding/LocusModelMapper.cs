/*
 * Turns a locus model into a LocusData record. BuildLocusData first checks the build context. It
 * then uses BuildComponentDetail for the shared position, switch part and display value. It binds
 * the read address from the context's four service values and copies the position items into a
 * fixed-size point array. The point count must be stored before FillPoints runs, because that
 * count sets the array length.
 */
using System;
using System.Windows;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.LocusPart;
using FenviDor.Hmi.Models.Macro;
using FenviDor.Hmi.Components;
using Addressing;
using BindingSourceModels;
using BuildContextModels;
using LocusDataModels;
using SwitchPartRendering;

namespace LocusModelBuilding
{
    internal static class LocusModelMapper
    {
        /// <summary>
        /// Throws ArgumentNullException only for a null buildContext; a locus that is not a
        /// LocusModel fails at the cast with InvalidCastException.
        /// </summary>
        public static LocusData BuildLocusData(this object locus, object buildContext, Vector offset)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }
            LocusModel model = (LocusModel)locus;
            BuildContext context = (BuildContext)buildContext;
            LocusData data = new LocusData();
            data.Detail = BuildComponentDetail(locus, buildContext, offset);
            data.ReadAddress = AddressBindingFactory.Create(model.LocusCommonProperty.ReadAddress, context.Services.LeadingValue, context.Services.MidValue, context.Services.TrailingValue, context.Services.LastValue);
            // Counts the position items so FillPoints can size its array from this value.
            data.PointCount = (uint)model.LocusCommonProperty.LocusPositionItemInfos.Count;
            FillPoints(model, data);
            return data;
        }

        /// <summary>
        /// When the offset is omitted it is the zero vector, so the position is left as stored.
        /// </summary>
        public static ComponentDetail BuildComponentDetail(this object locus, object buildContext, Vector offset = default(Vector))
        {
            LocusModel model = (LocusModel)locus;
            BuildContext context = (BuildContext)buildContext;
            return new ComponentDetail
            {
                Position = ComponentFactory.Offset(model.DisplaySettings.Position, offset),
                Part = SwitchPartBuilder.BuildSwitchPart(model.IndicatorProperty, model.TagProperty, model.GraphProperty, GraphicsPositionExtensions.GetSize(model.DisplaySettings.Position), buildContext, null),
                DisplayValue = ColumnQueryExecutor.Execute(model.DisplaySettings.Settings, context.Services.LeadingValue, context.Services.MidValue, context.Services.TrailingValue, context.Services.LastValue)
            };
        }

        /// <summary>
        /// Places each item by its serial number, so serials are taken as 1-based. For example,
        /// serial 1 goes to index 0. A serial of 0 or above the item count throws
        /// IndexOutOfRangeException. A repeated serial overwrites the earlier entry, and a slot
        /// with no item keeps the default value.
        /// </summary>
        private static void FillPoints(LocusModel model, LocusData data)
        {
            data.Points = new PointEntry[(int)data.PointCount];
            foreach (LocusPositionItemModel item in model.LocusCommonProperty.LocusPositionItemInfos)
            {
                // Convert.ToInt16 throws OverflowException for coordinates outside -32768 to
                // 32767.
                data.Points[item.SerialNumber - 1] = new PointEntry
                {
                    X = Convert.ToInt16(item.XPosition),
                    Y = Convert.ToInt16(item.YPosition)
                };
            }
        }
    }
}
