/*
 * A plain settable record describing one recipe data entry: its serial number, id, keys, name,
 * addresses, data type, group flag and recipe path. It holds no logic, so any checks on the fields
 * or between them lie with whoever fills it.
 */
using System;
using FenviDor.Hmi;

namespace FenviDor.HMI.Formula
{
    public class RecipeDataInfo
    {
        public int SerialNumber { get; set; }

        public Guid Id { get; set; }

        public string UnionKey { get; set; }

        public int AdressNum { get; set; }

        public string Name { get; set; }

        public int DisContinNumber { get; set; }

        public string IndexAddress
        {
            get;
            set;
        }

        public string RecipeAddress { get; set; }

        public DataType DataType { get; set; }

        public bool IsDataGroup { get; set; }

        public string RecipePath { get; set; }

        public int AddressRawNumber { get; set; }

        public string AddressName { get; set; }
    }

}
