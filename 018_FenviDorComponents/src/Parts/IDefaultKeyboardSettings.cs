/*
 * Holds one default keyboard window id for number editing and another for other editing, plus
 * Save.
 */
using System;

namespace FenviDor.Components.Parts
{
    public interface IDefaultKeyboardSettings
    {
        Guid GetKeyboardWindowId(bool isNumberEdit);

        void SetAsDefaultKeyboard(bool isNumberEdit, Guid windowId);

        void Save();
    }
}
