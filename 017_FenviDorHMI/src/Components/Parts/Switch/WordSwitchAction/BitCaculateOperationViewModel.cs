/*
 * View-model conductor for the bit-calculation action; it adds only a Maximum value that raises
 * change notifications and builds no child items.
 */
using System;
using Torvoto.Infrastructure;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction
{
    public class BitCaculateOperationViewModel : ConductorWithModel<object, BitCaculateOperationInfo>
    {
        private readonly IDependencyResolver _resolver;

        public BitCaculateOperationViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        /// <summary>
        /// Starts at 0; the setter raises a change notice only when the value actually differs.
        /// </summary>
        private int _maximum;

        public int Maximum
        {
            get { return _maximum; }
            set
            {
                if (value == _maximum) return;
                _maximum = value;
                NotifyOfPropertyChange(() => Maximum);
            }
        }

    }
}
