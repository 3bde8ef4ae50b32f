/*
 * Turns a locus model into a sync payload that carries its display settings, a footer binding
 * built from the model's read address, and one child node per position item. CreateLocusBuffer
 * builds the payload, gets its display settings from CreateLocusRenderModel, and then calls
 * ReadData to fill in the points. ReadData sizes its array from the payload's Length, so Length
 * must be set first.
 */
using BorderFactories;
using BuildContexts;
using ColorFactories;
using DisplaySettingsModels;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Models.Components.Parts.LocusPart;
using IndicatorFactories;
using Net.Sync.Payloads;
using PositionGeometry;
using SyncNodes;
using System;
using System.Windows;

namespace LocusPartBuilders
{
    internal static class LocusPartMapper
    {
        public static PayloadSyncMessage CreateLocusBuffer(this LocusModel locusModel, ServiceContainer buildContext, Vector canvasMtx)
        {
            // The check runs before the initializer, which reads buildContext.Services for the
            // footer and the display settings.
            if (buildContext == null) throw new ArgumentNullException(nameof(buildContext));

            var locusProperty = new PayloadSyncMessage()
            {
                DisplaySettings = locusModel.CreateLocusRenderModel(buildContext, canvasMtx),
                Footer = BindingFactory.Create(locusModel.LocusCommonProperty.ReadAddress, buildContext.Services.ChannelService, buildContext.Services.DeviceService, buildContext.Services.AddressLabelService, buildContext.Services.LicenseService),
                Length = (uint)locusModel.LocusCommonProperty.LocusPositionItemInfos.Count,
            };

            // This call must come after the initializer, because ReadData sizes Elements from
            // Length.
            ReadData(locusModel, locusProperty);

            return locusProperty;
        }

        public static DisplaySettingsData CreateLocusRenderModel(this LocusModel locusModel, ServiceContainer buildContext, Vector canvasMtx = default(Vector))
        {
            return new DisplaySettingsData()
            {
                CanvasMtx = PositionExtensions.GetShortBoundsOffset(locusModel.DisplaySettings.Position, canvasMtx),
                IndicatorProperty = IndicatorFactory.Create(locusModel.IndicatorProperty, locusModel.TagProperty, locusModel.GraphProperty, GraphicsPositionExtensions.GetSize(locusModel.DisplaySettings.Position), buildContext, null),
                BorderProperty = BorderFactory.Create(locusModel.DisplaySettings.Settings, buildContext.Services.ChannelService, buildContext.Services.DeviceService, buildContext.Services.AddressLabelService, buildContext.Services.LicenseService),
            };
        }

        private static void ReadData(this LocusModel locusModel, PayloadSyncMessage locusProperty)
        {
            // The array has one slot per position item, and an empty item list gives an empty
            // array.
            locusProperty.Elements = new ChildNode[(int)locusProperty.Length];

            foreach (var item in locusModel.LocusCommonProperty.LocusPositionItemInfos)
            {
                // Serial numbers are 1-based: for three items numbered 1, 2 and 3, they land at
                // slots 0, 1 and 2. A serial number of 0 or above the count throws, and a
                // duplicate overwrites a slot and leaves another one null.
                locusProperty.Elements[item.SerialNumber - 1] = new ChildNode
                {
                    XPosition = Convert.ToInt16(item.XPosition),
                    YPosition = Convert.ToInt16(item.YPosition)
                };
            }
        }
    }
}
