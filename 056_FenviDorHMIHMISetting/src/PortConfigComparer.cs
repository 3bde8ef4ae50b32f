/*
 * Treats two port configs as equal when they are the same reference or share an ID, and treats
 * null as equal only to null. GetHashCode returns 0 for every object, so hashing leaves each match
 * to Equals.
 */
using System.Collections.Generic;
using FenviDor.HMIWizard.Configurations;

namespace FenviDor.HMI.HMISetting
{
    internal class PortConfigComparer : IEqualityComparer<PortConfig>
    {
        public bool Equals(PortConfig x, PortConfig y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }
            return x.ID == y.ID;
        }

        public int GetHashCode(PortConfig obj)
        {
            return 0;
        }
    }
}
