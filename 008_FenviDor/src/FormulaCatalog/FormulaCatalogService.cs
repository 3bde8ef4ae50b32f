/*
 * Keeps the loaded formula models and maps each formula's Guid to a 1-based number and a 16-bit
 * register address. LoadFormulas must run first: it fills FormulasById, keeps the ordered sequence
 * that Check uses, and builds five register descriptors for each formula. ResolveFormulaNumber
 * sits behind GetFormulaId and GetFormulaRegisterId. It numbers a formula by its position among
 * the FormulasById keys and records the Guid in formulaOrder. GetFormulas walks formulaOrder, and
 * SetFormulas rebuilds it. Both public numbering methods call CheckIsFrozen from the
 * FreezableService base before resolving.
 */
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Build.Services;
using FenviDor.Hmi;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Formula;
using FenviDor.Hmi.Rule;
using FormulaRegistries;
using FenviDor.Locating;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace FormulaCatalog
{
    internal class FormulaCatalogService : FreezableService, IFormulaRegistry, IReadonlyFormulaService
    {
        // 公式寄存器地址从FormulaRegisterBaseAddress开始
        private static readonly ushort FormulaRegisterBaseAddress = 10000;

        /// <summary>
        /// Null until LoadFormulas assigns it; Exists, GetFormulas, SetFormulas and the numbering
        /// methods all read it.
        /// </summary>
        public Dictionary<Guid, FormulaModel> FormulasById;

        /// <summary>
        /// Guids in the order they were first numbered. This list, not FormulasById, sets the order
        /// in which GetFormulas returns formulas.
        /// </summary>
        private readonly List<Guid> formulaOrder = new List<Guid>();

        private List<IFormulaRegister> formulaRegisters;
        public IEnumerable<IFormulaRegister> FormulaRegisters { get { return formulaRegisters; } }

        ReadOnlyObservableCollection<IMutableFormulaRegister> IReadonlyFormulaService.ObservableRegisters
        {
            // Reading this member through the interface always throws.
            get { throw new NotSupportedException(); }
        }

        private IEnumerable<FormulaModel> loadedFormulas;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean Exists(Guid id)
        {
            IdentifierConstraint.Formula.CheckIdArgument(id, nameof(id));
            return FormulasById.ContainsKey(id);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadFormulas([NotNull] IEnumerable<FormulaModel> formulas)
        {
            // Sorting by Index first means ToDictionary inserts the formulas into FormulasById in
            // ascending Index order.
            formulas = formulas.OrderBy(x => x.Index);

            loadedFormulas = formulas ?? throw new ArgumentNullException(nameof(formulas));

            // ToDictionary throws ArgumentException when two formulas share an Id.
            FormulasById = formulas.ToDictionary(t => t.Id, t => t);

            // Each formula gets the five registers that the recipe library makes for it (041's FormulaService).
            formulaRegisters = new List<IFormulaRegister>(FormulasById.Count * 5);

            foreach (var formula in FormulasById.Values)
            {
                formulaRegisters.Add(new FormulaRegister(new FormulaRegisterKey(formula.Id, FormulaRegisterType.Word), formula));
                formulaRegisters.Add(new FormulaRegister(new FormulaRegisterKey(formula.Id, FormulaRegisterType.Bit), formula));
                formulaRegisters.Add(new FormulaRegister(new FormulaRegisterKey(formula.Id, FormulaRegisterType.WordIndex), formula));
                formulaRegisters.Add(new FormulaRegister(new FormulaRegisterKey(formula.Id, FormulaRegisterType.BitIndex), formula));
                formulaRegisters.Add(new FormulaRegister(new FormulaRegisterKey(formula.Id, FormulaRegisterType.Index), formula));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UInt16 GetFormulaRegisterId(FormulaRegisterKey key)
        {
            // Addresses are handed out only until the service is frozen.
            CheckIsFrozen();

            // 公式ID从1开始
            uint formulaId = this.ResolveFormulaNumber(key.Id); // 1~
            // 公式寄存器id是公式的两倍
            var id = FormulaRegisterBaseAddress + (formulaId - 1u) * 2u /*2 == count of formula registers for per formula only value and formula*/
                     + GetRegisterOffset(key.RegisterType);
            // The address is the base plus two per formula number plus the type offset. For
            // example, formula 3 as Index gives 10000 + (3 - 1) * 2 + 1 = 10005, and as Word it
            // gives 10004.
            return (ushort) id;
        }

        private static int GetRegisterOffset(FormulaRegisterType a)
        {
            // The word and bit registers (and their index forms) share the formula's range start, offset 0;
            // Index, its current-formula register, takes the second address of the pair (041 gives it the range
            // start + 1, and 045's FormulaRegister reads it from CurrentFormulaRegId).
            switch (a)
            {
                case FormulaRegisterType.Word:
                case FormulaRegisterType.Bit:
                case FormulaRegisterType.WordIndex:
                case FormulaRegisterType.BitIndex:
                    return 0;
                case FormulaRegisterType.Index:
                    return 1;
                default:
                    throw new InvalidOperationException("unknown FormulaRegisterType " + a.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UInt32 GetFormulaId(Guid id)
        {
            CheckIsFrozen();

            return this.ResolveFormulaNumber(id);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private UInt32 ResolveFormulaNumber(Guid id)
        {
            IdentifierConstraint.Formula.CheckIdArgument(id, nameof(id));

            // The id's position among the dictionary keys becomes its number. ToList copies all
            // keys on every call.
            int index = FormulasById.Keys.ToList().IndexOf(id);
            if (index < 0)
            {
                // An id that is not loaded gets the number after the ones already recorded. For
                // example, with two ids in formulaOrder it gets 3 and is appended.
                int next = formulaOrder.Count + 1;
                formulaOrder.Add(id);
                return ToUshortId(next);
            }

            // 公式ID从1开始
            UInt32 result = ToUshortId(index + 1);
            // For an id that is not yet recorded, FirstOrDefault returns Guid.Empty, so the id is
            // appended once. Later calls for the same id leave formulaOrder unchanged.
            if (formulaOrder.FirstOrDefault(x => x == id) == Guid.Empty)
            {
                formulaOrder.Add(id);
            }

            return result;
        }

        private static ushort ToUshortId(int value)
        {
            // Convert.ToUInt16 throws OverflowException for values above 65535, which caps how
            // many numbers can be issued.
            return Convert.ToUInt16(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<FormulaModel> GetFormulas()
        {
            // Evaluated lazily. FindFormula uses First, which throws InvalidOperationException if
            // formulaOrder holds an id that FormulasById lacks.
            return formulaOrder.Select(FindFormula);
        }

        private FormulaModel FindFormula(Guid formulaId)
        {
            return FormulasById.First(t => t.Key == formulaId).Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetFormulas(List<FormulaModel> a)
        {
            // A null list leaves the current order as it is.
            if (a != null)
            {
                // Clearing first makes the given list's order the new GetFormulas order. The
                // numbers themselves still come from positions in FormulasById.
                this.formulaOrder.Clear();
                //正常來说，FormulasById中的数据都一致
                foreach (var item in a)
                {
                    // With no match, FirstOrDefault yields the default pair, whose Key is
                    // Guid.Empty, so that item is skipped.
                    var keyValue = FormulasById.Where(f => f.Value.Id == item.Id).FirstOrDefault();
                    if (!keyValue.Key.IsEmpty())
                        this.ResolveFormulaNumber(keyValue.Key);
                }
            }
        }

        public void Check(IRuleContext context, Location location)
        {
            // Checks the sequence stored by LoadFormulas, so Check needs LoadFormulas to have run
            // first.
            new FormulaLibChecker(loadedFormulas).Check(context, location);
        }
    }
}
