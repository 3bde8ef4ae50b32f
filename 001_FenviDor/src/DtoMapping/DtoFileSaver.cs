/*
 * Base class for savers that build one data-contract DTO from a conversion context and write it to
 * a file; subclasses supply both the DTO and the file name.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Utility;
using Fd2000Conversion;

namespace DtoMapping
{
    internal abstract class DtoFileSaver<TDto> 
        where TDto : class
    {
        protected abstract TDto BuildDto([NotNull] HmiProjectConverter context);

        protected abstract string GetFileName([NotNull] HmiProjectConverter context);

        public void SaveToFile(HmiProjectConverter context)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            // BuildDto runs before GetFileName, because C# evaluates arguments left to right.
            DataContractSerializerHelper.SaveDto<TDto>(BuildDto(context), GetFileName(context));
        }
    }
}
