using System;
using ComponentAccessors;
using AddressCompiler;
using BuildContexts;
using BuildServices;
using Db2CsvExportSettings;
using FenviDor.Components.Common.GuiExport;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.HMI.Formula;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Common.GuiExport;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Models.HMI;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// A part whose picture is off (008 GraphShadowExtensions, as ComponentConverter calls it for a
    /// numeric display), a new recipe's index and clear addresses (RegisterCompiler), a database-operation CSV export's
    /// custom file name (045 GuiExportData into ExportSettingsBuilder) and the PDF export's custom-name check (018 ExportPDFInfo).
    /// </summary>
    [Collection("IDE host")]
    public class PicturesRecipesExportTests
    {
        [Fact]
        public void ADisplayWhosePictureIsOffBuildsNoPicture()
        {
            BuildProject.OpenPanel(out _);
            // A new numeric display's picture (018 NumericCharInfo): off, with no id.
            var dto = new GraphPropertyInfoDto();
            GraphPropertyInfo.CreateAsChild().Save(dto);
            var graphs = new App.GraphLibrary.GraphLibraryService();
            graphs.SetGraphs(new GraphModel[0]);

            Assert.Equal(0u, ComponentConverter.ComputeLayoutHash(GraphPropertyModel.Load(dto), new System.Windows.Size(100, 40), graphs));
        }

        [Fact]
        public void ANewRecipesIndexAndClearAddressesBuildAsWords()
        {
            Guid panelId;
            var services = BuildProject.OpenPanel(out panelId).Services;
            BuildProject.Keep(services, "_formulaCatalogService", Fake.Of<FormulaRegistries.IFormulaRegistry>());
            var recipe = FormulaNormalInfo.CreateAsChild();

            foreach (var address in new[] { recipe.ExternalAddress, recipe.CurrentFormulaAddress, recipe.AllFormulaAddress })
            {
                address.DeviceId = panelId;
                address.RegisterId = AddressHelper.CombineRegisterId(255, AddressWidthType.Word);
                address.MainAddress = 5;
                // A word register of 16 bits (bits 12 and 20).
                Assert.Equal(0x00101302u, address.BuildAddressValue(services.RegisterTableService(), services.HmiProjectService(),
                    services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache())._flag);
            }
        }

        [Fact]
        public void ADatabaseExportWithACustomFileNameBuildsItsNameAddress()
        {
            Guid panelId;
            var context = BuildProject.OpenPanel(out panelId);
            // As a database operation's export saves with "custom file name" ticked (the save method stays Auto).
            var data = new GuiExportData(new GuiExportDto
            {
                SaveMethod = HistoryDataSaveMethodDto.Auto, SubDir = "log_db", UseExport = true, UseCustomFileName = true, Version = 1,
                TriggerAddress = Address(panelId, AddressTypeDto.Bit, 254, AddressWidthTypeDto.Bit),
                CustomFileNameAddress = Address(panelId, AddressTypeDto.Word, AddressHelper.CombineRegisterId(255, AddressWidthType.Word), AddressWidthTypeDto.Word),
            });

            Assert.NotNull(ExportSettingsBuilder.BuildCsvExport(data, context)._csvName);
        }

        [Fact]
        public void APdfExportToASingleFileChecksItsCustomNameAddress()
        {
            BuildProject.OpenPanel(out _);
            var info = ExportPDFInfo.CreateAsChild();
            info.IsExportPDF = true;
            info.SaveMethodPDF = HistoryDataSaveMethod.SingleFile;
            info.IsCustomFileNamePDF = true;

            // The address the builder compiles for a single file is in effect and, empty, flagged.
            Assert.True(info.IsPropertyEffective(ExportPDFInfo.CustomFileNameAddressPDFProperty));
            Assert.Contains(info.BrokenRulesCollection, r => r.Property == ExportPDFInfo.CustomFileNameAddressPDFProperty.Name);
        }

        private static AddressDto Address(Guid deviceId, AddressTypeDto type, uint register, AddressWidthTypeDto width)
        {
            return new AddressDto
            {
                AddressType = type, Version = 5, OccupiedWord = 1, AddressLength = 1, DataType = type == AddressTypeDto.Word ? DataTypeDto.UInt16 : (DataTypeDto?)null,
                Raw = new AddressRawDto { DeviceId = deviceId, RegisterId = register, AddressWidth = width, MainAddress = 7, Version = 4, Length = 1 },
            };
        }
    }
}
