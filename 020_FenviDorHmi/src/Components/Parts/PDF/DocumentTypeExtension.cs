/*
 * Converts DocumentType to DocumentTypeDto and back for PDF and Graph. Each member is mapped to
 * the one with the same name, so the result is independent of the enums' numeric values.
 */
using System;
using FenviDor.Components.Parts.PDFPart;

namespace FenviDor.Hmi.Components.Parts.PDF
{
    public static class DocumentTypeExtension
    {
        public static DocumentTypeDto ToDto(this DocumentType documentType)
        {
            switch (documentType)
            {
                case DocumentType.PDF:
                    return DocumentTypeDto.PDF;

                case DocumentType.Graph:
                    return DocumentTypeDto.Graph;

                default:
                    // Any value other than PDF or Graph throws InvalidCastException here, and the
                    // matching default in FromDto does the same. A new document type needs a case
                    // in both methods.
                    throw new InvalidCastException("unknown type:" + documentType.GetType()
                        + "." + documentType);
            }
        }

        public static DocumentType FromDto(this DocumentTypeDto documentTypeDto)
        {
            switch (documentTypeDto)
            {
                case DocumentTypeDto.PDF:
                    return DocumentType.PDF;
                case DocumentTypeDto.Graph:
                    return DocumentType.Graph;
                default:
                    throw new InvalidCastException("unknown type:" + documentTypeDto.GetType()
                        + "." + documentTypeDto);
            }
        }
    }
}
