/*
 * Base class for exporters. Export checks the context, has the subclass build a DTO and choose a
 * file name, then saves the DTO to that file.
 */
using Torvoto.Annotations;
using FenviDor.Utility;
using FenviDor.Hmi.Transform;
using Fd2000Conversion;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Hmi.DtoExport
{
    abstract class DtoExporter<TDto> : IConfigurationEntry where TDto : class
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Export(HmiProjectConverter context)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            // CreateDto is evaluated before GetFileName, and both receive the same context.
            DataContractSerializerHelper.SaveDto<TDto>(CreateDto(context),GetFileName(context));
        }
        protected abstract TDto CreateDto([NotNull] HmiProjectConverter context);
        protected abstract string GetFileName([NotNull] HmiProjectConverter context);
    }
}
