/*
 * Turns one action model into an ActionBlock whose Actions list holds zero to four steps.
 * BuildActionEntry is an extension method on that model. It reads the model's flags and values
 * through small helpers and hands step creation to DeviceInterop.InteropBridge. Steps are appended
 * in a fixed order: macro, bit, word, then popup window.
 */
namespace ActionMapping
{
    using Torvoto.Annotations;
    using FenviDor.Components;
    using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
    using FenviDor.Hmi.Models.Events;
    using FenviDor.Hmi.Models.ObjectRefs;
    using FenviDor.Library;
    using System;
    using System.CodeDom.Compiler;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Configurations;
    
    
    internal static class ActionEntryBuilder
    {
        
        /// <summary>
        /// b and windowService are checked before anything is built, so a null never leaves a
        /// half-filled block. e, g and i are not checked here; they are only forwarded to the bit
        /// and word step factories. A null a passes these checks and then fails with
        /// NullReferenceException in the first helper that reads it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ActionBlock BuildActionEntry(this System.Object a ,
                                                   System.Object b,
                                                   [NotNull] WindowBuilds.WindowBuildSource windowService,
                                                   System.Object e,
                                                   System.Object g,
                                                   System.Object i)
        {
            if (b == null)
            {
                throw new System.ArgumentNullException("registerLibService");
            }
            if (windowService == null)
            {
                throw new System.ArgumentNullException("windowService");
            }
            
            // Actions starts as a new empty collection, so a model with none of the four flags set
            // returns a block with no steps rather than null.
            ActionBlock o = new ActionBlock
                    {
                        Actions = new RuntimeSupport.StepCollection()
                    };
            // Steps are appended through this typed cast of o.Actions, and o is what gets
            // returned.
            CollectionModels.ActionStepList<EntryModels.ActionStep> steps = (CollectionModels.ActionStepList<EntryModels.ActionStep>)o.Actions;
            
            // The four checks are independent ifs, not else-if. A model with both IsBitAddr and
            // IsPopupWindow set yields two steps, bit first and window second.
            if (IsMacroAction(a))
            {
                EntryModels.ActionStep p = ((EntryModels.ActionStep)(LoadMacro(GetMacroId(a))));
                steps.GetItems().Add(p);
            }
            if (IsBitAddress(a))
            {
                EntryModels.ActionStep t = ((EntryModels.ActionStep)(CreateBitStep(GetBitAddress(a), GetBitValue(a), b, e, g, i)));
                steps.GetItems().Add(t);
            }
            if (IsWordAddress(a))
            {
                // GetWordValue returns a double, which is boxed to object here to fit
                // CreateWordStep's parameters.
                EntryModels.ActionStep u = ((EntryModels.ActionStep)(CreateWordStep(GetWordAddress(a), ((System.Object)(GetWordValue(a))), b, e, g, i)));
                steps.GetItems().Add(u);
            }
            if (IsPopupWindow(a))
            {
                // Only the window id and windowService reach the window step; b, e, g and i are
                // not passed.
                EntryModels.ActionStep x = ((EntryModels.ActionStep)(DeviceInterop.InteropBridge.CreateWindowStep(GetWindowId(a), windowService, false)));
                steps.GetItems().Add(x);
            }
            return o;
        }
        
        /// <summary>
        /// Each reader below casts a to ExtendedPropertyActionModel and returns one property. An
        /// argument of another type throws InvalidCastException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Boolean IsMacroAction(System.Object a)
        {
            return ((ExtendedPropertyActionModel)(a)).IsMacro;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Guid GetMacroId(System.Object a)
        {
            return ((ExtendedPropertyActionModel)(a)).MacroID;
        }
        
        /// <summary>
        /// The macro step is built from the id alone, unlike the bit and word steps.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object LoadMacro(System.Guid a)
        {
            return (DeviceInterop.InteropBridge.LoadMacroStep(a));
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Boolean IsBitAddress(System.Object a)
        {
            return ((ExtendedPropertyActionModel)(a)).IsBitAddr;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetBitAddress(System.Object a)
        {
            return ((ExtendedPropertyActionModel)(a)).BitAddress;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static SwitchType GetBitValue(System.Object a)
        {
            return ((ExtendedPropertyActionModel)(a)).BitValue;
        }
        
        /// <summary>
        /// Passes its six arguments on unchanged and in the same order. The parameter names are
        /// shifted: b here is the SwitchType bit value. BuildActionEntry's b, e, g and i arrive as
        /// e, g, i and o.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object CreateBitStep(System.Object a,
                                                    SwitchType b,
                                                    System.Object e,
                                                    System.Object g,
                                                    System.Object i,
                                                    System.Object o)
        {
            return (DeviceInterop.InteropBridge.CreateBitStep(a, b, e, g, i, o));
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Boolean IsWordAddress(System.Object a)
        {
            return ((ExtendedPropertyActionModel)(a)).IsWordAddr;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetWordAddress(System.Object a)
        {
            return ((ExtendedPropertyActionModel)(a)).WordAddress;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Double GetWordValue(System.Object o)
        {
            return ((ExtendedPropertyActionModel)(o)).WordValue;
        }
        
        /// <summary>
        /// Same name shift as CreateBitStep: b is the boxed word value, and BuildActionEntry's b,
        /// e, g and i arrive as e, g, i and o.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object CreateWordStep(System.Object a,
                                                     System.Object b,
                                                     System.Object e,
                                                     System.Object g,
                                                     System.Object i,
                                                     System.Object o)
        {
            return (DeviceInterop.InteropBridge.CreateWordStep(a, b, e, g, i, o));
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Boolean IsPopupWindow(System.Object a)
        {
            return ((ExtendedPropertyActionModel)(a)).IsPopupWindow;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Guid GetWindowId(System.Object a)
        {
            return ((ExtendedPropertyActionModel)(a)).WindowId;
        }
    }
}
