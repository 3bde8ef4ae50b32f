/*
 * Export throws InvalidOperationException for any part that is not a bar code, and returns null
 * for a bar-code part.
 */
using System;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Transform.Fd2000.Data;

namespace PartGraphics
{
    internal class PartGraphicsBuilder : PartGraphicsBase
    {
        public GraphicsBaseDto Export(Part obj, ExportContext e)
        {
            if (obj.Type != PartTypes.BarCode)
            {

                throw new InvalidOperationException("The part type must be " + PartTypes.BarCode);
            }
            return null;
        }
    }
}
