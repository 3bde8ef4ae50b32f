/*
 * Implements a location checker that throws ArgumentNullException for a null context and otherwise
 * reports false for every context.
 */
using System;
using FenviDor.Hmi.Locating;

namespace FenviDor.Hmi.Models.Locating
{
    public class DummyLocationChecker : ILocationChecker
    {
        public bool CanLocate(LocatingContext locatingContext)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }
            return false;
        }
    }
}
