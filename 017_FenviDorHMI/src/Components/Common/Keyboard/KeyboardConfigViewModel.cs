using FenviDor.View;

namespace FenviDor.Hmi.Components.Common.Keyboard
{
    /// <summary>
    /// Hosts the keyboard settings editor (<see cref="KeyboardConfigView"/>) of a numeric input or a recipe.
    /// KeyboardType says which keyboard the host offers; CanBitControl lets a host switch the bit-control
    /// option off.
    /// </summary>
    public class KeyboardConfigViewModel : ScreenWithModel<KeyboardConfigInfo>
    {
        private bool _canBitControl = true;
        private KeyboardType _keyboardType;

        public bool CanBitControl
        {
            get { return _canBitControl; }
            set
            {
                if (value == _canBitControl) return;
                _canBitControl = value;
                NotifyOfPropertyChange(() => CanBitControl);
            }
        }

        public KeyboardType KeyboardType
        {
            get { return _keyboardType; }
            set
            {
                if (value == _keyboardType) return;
                _keyboardType = value;
                NotifyOfPropertyChange(() => KeyboardType);
            }
        }
    }
}
