/*
 * Tells a PDF document (0) apart from a graph (1) for the PDF part.
 */
namespace FenviDor.Hmi.Components.Parts.PDF
{
    public enum DocumentType
    {
        PDF = 0,
        Graph = 1
    }
}
