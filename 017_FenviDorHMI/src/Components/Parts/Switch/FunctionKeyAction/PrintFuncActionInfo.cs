/*
 * Business object for a print function key that holds only a print orientation. Load copies it
 * from PrintFuncActionData. No rules are added, and Load does not call CheckRules.
 */
using System;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions;
using FenviDor.Model;

namespace FenviDor.Hmi.Components.Parts.Switch.FunctionKeyAction
{
    public class PrintFuncActionInfo : DataModelBase<PrintFuncActionInfo, PrintFuncActionData>
    {
        private readonly IDependencyResolver _resolver;

        public static readonly PropertyInfo<SwitchPrintOrientation> PrintOrientationProperty = RegisterProperty<SwitchPrintOrientation>(c => c.PrintOrientation);

        public SwitchPrintOrientation PrintOrientation
        {
            get { return GetProperty(PrintOrientationProperty); }
            set { SetProperty(PrintOrientationProperty, value); }
        }

        public PrintFuncActionInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        /// <summary>
        /// A null record throws ArgumentNullException. Returns this so loading can be chained after
        /// construction.
        /// </summary>
        public PrintFuncActionInfo Load([NotNull]PrintFuncActionData data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));

            // The single assignment runs inside the bypass scope, so no property checks run while
            // loading.
            using (BypassPropertyChecks) PrintOrientation = data.PrintOrientation;
            return this;
        }
    }
}
