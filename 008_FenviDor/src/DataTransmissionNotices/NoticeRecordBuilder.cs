/*
 * Builds the record block that runs before or after a data-transmission notice. Each method casts
 * its untyped notice and context and creates a BlockInfo whose hLtrk32Zml is a fresh
 * ArrayPayloadRecordRegistry. It then appends up to three records chosen by the model's flags,
 * always in this order: a bit-address record, a word-address record, then a macro record. The two
 * methods mirror each other and differ only in reading the Before or the After properties.
 */
using BindingSourceModels;
using BuildContextModels;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice;
using LhRUA2fKoMKGL0SFxIu;
using RecordsArrayPayload;
using RecordsRegistry;
using w7Piph2mh7sl2ELmiGm;

namespace DataTransmissionNotices {
    internal static class NoticeRecordBuilder {
        public static BlockInfo BuildBeforeNoticeItems(this object notice, object context) {
            // Direct casts throw InvalidCastException if notice or context has any other type.
            var model = (DataTransmissionNoticeModel)notice;
            var buildContext = (BuildContext)context;
            var block = new BlockInfo { hLtrk32Zml = new ArrayPayloadRecordRegistry() };
            // The registry is reached through its ILanguageTextList<ArrayPayloadRecord> interface,
            // so this cast throws if the registry does not implement it.
            var items = ((ILanguageTextList<ArrayPayloadRecord>)block.hLtrk32Zml).G55MD1llEB();

            if (model.IsNoticeBitAddressBefore) {
                // Services is cast only inside this branch, so a context without a
                // ServiceContainer fails only when an address record is requested. The same four
                // members feed both address builders.
                var services = (ServiceContainer)buildContext.Services;
                items.Add((ArrayPayloadRecord)eTglGfY4syWiWxf34o.a69NxIrv7kKJZh99C8.eYJHLAXN1m(
                    model.BeforeBitAddress,
                    model.IsSetOnBefore,
                    services.O5N1rFN8Pw,
                    services.Rgf1MADah6,
                    services.Y6i1DgRi6H,
                    services.MR01u5XruZ));
            }

            if (model.IsNoticeWordAddressBefore) {
                var services = (ServiceContainer)buildContext.Services;
                items.Add((ArrayPayloadRecord)eTglGfY4syWiWxf34o.a69NxIrv7kKJZh99C8.s1ZHMrXluo(
                    model.BeforeWordAddress,
                    model.WriteValueBefore,
                    services.O5N1rFN8Pw,
                    services.Rgf1MADah6,
                    services.Y6i1DgRi6H,
                    services.MR01u5XruZ));
            }

            // The macro record needs no services. With the bit and macro flags set, the block
            // holds two records: the bit record first and the macro record second.
            if (model.IsTriggerMacroBefore) {
                items.Add((ArrayPayloadRecord)eTglGfY4syWiWxf34o.a69NxIrv7kKJZh99C8.DxoH61Do3l(
                    model.TriggerMacroBefore));
            }

            // With no flags set, the block is returned empty, never null.
            return block;
        }

        public static BlockInfo BuildAfterNoticeItems(this object notice, object context) {
            var model = (DataTransmissionNoticeModel)notice;
            var buildContext = (BuildContext)context;
            var block = new BlockInfo { hLtrk32Zml = new ArrayPayloadRecordRegistry() };
            var items = ((ILanguageTextList<ArrayPayloadRecord>)block.hLtrk32Zml).G55MD1llEB();

            if (model.IsNoticeBitAddressAfter) {
                var services = (ServiceContainer)buildContext.Services;
                items.Add((ArrayPayloadRecord)eTglGfY4syWiWxf34o.a69NxIrv7kKJZh99C8.eYJHLAXN1m(
                    model.AfterBitAddress,
                    model.IsSetOnAfter,
                    services.O5N1rFN8Pw,
                    services.Rgf1MADah6,
                    services.Y6i1DgRi6H,
                    services.MR01u5XruZ));
            }

            if (model.IsNoticeWordAddressAfter) {
                var services = (ServiceContainer)buildContext.Services;
                items.Add((ArrayPayloadRecord)eTglGfY4syWiWxf34o.a69NxIrv7kKJZh99C8.s1ZHMrXluo(
                    model.AfterWordAddress,
                    model.WriteValueAfter,
                    services.O5N1rFN8Pw,
                    services.Rgf1MADah6,
                    services.Y6i1DgRi6H,
                    services.MR01u5XruZ));
            }

            if (model.IsTriggerMacroAfter) {
                items.Add((ArrayPayloadRecord)eTglGfY4syWiWxf34o.a69NxIrv7kKJZh99C8.DxoH61Do3l(
                    model.TriggerMacroAfter));
            }

            return block;
        }
    }
}
