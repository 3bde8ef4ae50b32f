/*
 * Treats two VariableTagNodeInfo entries as equal when full name, data type, array flag and both
 * array bounds match, for use in hashed collections and LINQ set operations.
 */
namespace FenviDor.HMIWizard.Configurations
{
    using System.Collections.Generic;
    using dbm = FenviDor.DBModel;

    public class VariableTagDataCacheComparer : IEqualityComparer<dbm.VariableTagNodeInfo>
    {
		public bool Equals(dbm.VariableTagNodeInfo a, dbm.VariableTagNodeInfo b)
        {
            if (object.ReferenceEquals(a, b))
            {
                return true;
            }
            if (a == null || b == null)
            {
                return false;
            }
            return a.FullName == b.FullName && a.DataType == b.DataType && a.IsArray == b.IsArray && a.ArrStart == b.ArrStart && a.ArrEnd == b.ArrEnd;
        }

        public int GetHashCode(dbm.VariableTagNodeInfo a)
        {
            if (a == null)
            {
                return 0;
            }
            // Hashing on FullName alone stays consistent with Equals, since equal entries always
            // share a full name.
            return a.FullName.GetHashCode();
        }
    }
}
