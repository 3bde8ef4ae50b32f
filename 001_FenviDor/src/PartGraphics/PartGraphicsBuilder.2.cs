/*
 * Accepts only parts of the WordSet type, throwing InvalidOperationException for any other type,
 * and returns null for an accepted part.
 */
using System;
using CdRg4KOvErrJ1QJXhc;
using Fd2000Conversion;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Transform.Fd2000.Data;
using FenviDor.HMI;
using WordSetConfig;

namespace PartGraphics
{
    class PartGraphicsBuilder : PartConverter
    {
        public GraphicsBaseDto BuildGraphics(Part o, HmiProjectConverter t)
        {
            if (o.Type != WordSetDefaults.WordSet)
                throw new InvalidOperationException("The part type must be " + WordSetDefaults.WordSet);
            return null;
        }
    }
}
