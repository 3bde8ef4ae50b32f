using Torvoto.Annotations;
using FenviDor.Utility;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Hmi.DtoExport
{
    /// <summary>
    /// Base for exporters that build one DTO and save it to the file named by GetFileName.
    /// </summary>
    abstract class DtoExporter<TDto> : IConfigurationEntry where TDto : class
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Export(ExportContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            // CreateDto runs before GetFileName, so a failing DTO build stops before the file name
            // is resolved.
            DataContractSerializerHelper.SaveDto<TDto>(CreateDto(context),GetFileName(context));
        }
        protected abstract TDto CreateDto([NotNull] ExportContext context);
        protected abstract string GetFileName([NotNull] ExportContext context);
    }
}
