/*
 * Converts a formula model into a FormulaRecord. The record holds a flag word, the length and
 * name, up to three resolved addresses, and one FormulaDataEntry per data item. BuildHeaderFlags
 * derives bits 8 to 10 of Head from NormalInfo, and AddressResolver.Resolve runs only for
 * addresses whose enabling flag is set. Data items are appended to the data header in source
 * order.
 */
namespace FormulaMapping
{
    using Torvoto.Annotations;
    using System;
    using System.CodeDom.Compiler;
    using FenviDor.Hmi;
    
    
    internal static class FormulaEntryBuilder
    {
        
        /// <summary>
        /// lZFXtjlWwYAuulFiGOo, b, e and g are not used directly; they are forwarded as-is to every
        /// AddressResolver.Resolve call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FormulaRecord BuildFormulaRecord(this System.Object a ,
                                                       System.Func<AddressSource, System.Int32> lZFXtjlWwYAuulFiGOo,
                                                       System.Object b,
                                                       System.Object e,
                                                       System.Object g)
        {
            FormulaRecord i = new FormulaRecord();
            i.Head = BuildHeaderFlags(((FenviDor.Hmi.Models.Formula.FormulaModel)(a)).NormalInfo);
            i.Length = ((UInt32)(((FenviDor.Hmi.Models.Formula.FormulaModel)(a)).NormalInfo.FormulaLength));
            i.Name = ((FenviDor.Hmi.Models.Formula.FormulaModel)(a)).NormalInfo.Name;
            // These three tests read the same flags that BuildHeaderFlags turned into Head bits. A
            // set bit therefore goes with a resolved address, and an unset one leaves the address
            // null without reading it.
            i.ExternalAddress = (((FenviDor.Hmi.Models.Formula.FormulaModel)(a)).NormalInfo.IsUseExternalAddress ? AddressResolver.Resolve(((FenviDor.Hmi.Models.Formula.FormulaModel)(a)).NormalInfo.ExternalAddress, lZFXtjlWwYAuulFiGOo, b, e, g) : null);
            i.CurrentFormulaAddress = (((FenviDor.Hmi.Models.Formula.FormulaModel)(a)).NormalInfo.IsClearCurrentFormulaAddress ? AddressResolver.Resolve(((FenviDor.Hmi.Models.Formula.FormulaModel)(a)).NormalInfo.CurrentFormulaAddress, lZFXtjlWwYAuulFiGOo, b, e, g) : null);
            i.AllFormulaAddress = (((FenviDor.Hmi.Models.Formula.FormulaModel)(a)).NormalInfo.IsClearAllFormulaAddress ? AddressResolver.Resolve(((FenviDor.Hmi.Models.Formula.FormulaModel)(a)).NormalInfo.AllFormulaAddress, lZFXtjlWwYAuulFiGOo, b, e, g) : null);
            // Head is passed by reference after it has been assigned above. Calling this earlier
            // would have its effect overwritten by that assignment.
            Torvoto.BitHelper.SetBitOn(ref i.Head, 16);
            // Count is taken from the same list the loop walks, so it matches the number of
            // entries appended below.
            i.SetDataHeader(new FormulaHeader()
                               {
                                   Count = ((FenviDor.Hmi.Models.Formula.FormulaModel)(a)).FormulaDataInfo.FormulaDataInfos.Count
                               });
            foreach (FenviDor.Hmi.Models.Formula.FormulaDataModel k in ((FenviDor.Hmi.Models.Formula.FormulaModel)(a)).FormulaDataInfo.FormulaDataInfos) {
                // GroupLength is 1 for a single item and the model's GroupLength for a group.
                // GroupInterval doubles AdressNum, so AdressNum 3 gives 6.
                FormulaDataEntry t = new FormulaDataEntry()
                                {
                                    GroupLength = (k.IsDataGroup ? k.GroupLength : 1),
                                    FlagAndDataLength = ((UInt32)(0)),
                                    GroupInterval = (k.AdressNum * 2)
                                };
                // Type codes run from 0 for Bool to 7 for String and are ORed into a zero start,
                // so FlagAndDataLength equals the code. A DataType not listed keeps 0, the same as
                // Bool.
                switch (k.DataType) {
                    case FenviDor.Hmi.DataType.Bool:
                        t.FlagAndDataLength = t.FlagAndDataLength | 0X00u;
                        break;
                    case FenviDor.Hmi.DataType.Uint8:
                        t.FlagAndDataLength = t.FlagAndDataLength | 0X01u;
                        break;
                    case FenviDor.Hmi.DataType.Int8:
                        t.FlagAndDataLength = t.FlagAndDataLength | 0X02u;
                        break;
                    case FenviDor.Hmi.DataType.Uint16:
                        t.FlagAndDataLength = t.FlagAndDataLength | 0X03u;
                        break;
                    case FenviDor.Hmi.DataType.Int16:
                        t.FlagAndDataLength = t.FlagAndDataLength | 0X04u;
                        break;
                    case FenviDor.Hmi.DataType.Int32:
                        t.FlagAndDataLength = t.FlagAndDataLength | 0X05u;
                        break;
                    case FenviDor.Hmi.DataType.Real:
                        t.FlagAndDataLength = t.FlagAndDataLength | 0X06u;
                        break;
                    // For strings, StringLength replaces GroupLength even when IsDataGroup had set
                    // a group length.
                    case FenviDor.Hmi.DataType.String:
                        t.FlagAndDataLength = t.FlagAndDataLength | 0X07u;
                        t.GroupLength = k.StringLength;
                        break;
                }
                i.GetDataHeader().Entries.Add(t);
            }
            return i;
        }
        
        /// <summary>
        /// a is the NormalInfo object, not the whole formula. The flags start at 0 and set 0x100
        /// for an external address, 0x200 for clearing the current formula and 0x400 for clearing
        /// all. For example, external plus clear-all gives 0x500.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static System.UInt32 BuildHeaderFlags(System.Object a)
        {
            UInt32 b = ((UInt32)(0));
            if (HasExternalAddress(a)) {
                b |= ((UInt32)((1 << 8)));
            }
            if (ClearsCurrentFormula(a)) {
                b |= ((UInt32)((1 << 9)));
            }
            if (ClearsAllFormulas(a)) {
                b |= ((UInt32)((1 << 10)));
            }
            return b;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Boolean HasExternalAddress(System.Object a)
        {
            return ((FenviDor.Hmi.Models.Formula.FormulaNormalModel)(a)).IsUseExternalAddress;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Boolean ClearsCurrentFormula(System.Object a)
        {
            return ((FenviDor.Hmi.Models.Formula.FormulaNormalModel)(a)).IsClearCurrentFormulaAddress;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Boolean ClearsAllFormulas(System.Object a)
        {
            return ((FenviDor.Hmi.Models.Formula.FormulaNormalModel)(a)).IsClearAllFormulaAddress;
        }
    }
}
