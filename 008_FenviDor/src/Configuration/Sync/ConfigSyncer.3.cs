/*
 * Fills the model's key table from a keyboard's six keys, treating a zero key as absent: it counts
 * the present keys, sizes the code array to that count, then writes each present key's slot code
 * into the next row and passes that row to ProcessKey.
 */
using FenviDor.Hmi.Models.Device;

namespace Configuration.Sync
{
    internal partial class ConfigSyncer
    {
        private void WriteKeyboardFrame(SegmentTypes.ConfigurationModel model)
        {
            var keyboard = (KeyboardModel)GetKeyboard(description);

            int[] keys =
            {
                GetKey1(keyboard),
                GetKey2(keyboard),
                GetKey3(keyboard),
                GetKey4(keyboard),
                GetKey5(keyboard),
                GetKey6(keyboard)
            };

            int[] slotCodes = { 0x313031, 0x323031, 0x333031, 0x343031, 0x353031, 0x363031 };

            // For example, keys 5,0,7,0,0,2 give 3 missing, so the count becomes 3.
            int missingKeys = (keys[0] == 0 ? 1 : 0) + (keys[1] == 0 ? 1 : 0) + (keys[2] == 0 ? 1 : 0)
                + (keys[3] == 0 ? 1 : 0) + (keys[4] == 0 ? 1 : 0) + (keys[5] == 0 ? 1 : 0);

            SetKeyCount(GetKeyTable(model), 6 - missingKeys);
            // This must follow SetKeyCount, because the array's row count is read back from it.
            SetKeyCodes(GetKeyTable(model), new int[GetKeyCount(GetKeyTable(model)), 2]);

            // The row advances only for present keys, so rows stay packed while i keeps the slot:
            // in the example, slots 0, 2 and 5 fill rows 0, 1 and 2.
            int row = 0;
            for (int i = 0; i < 6; i++)
            {
                if (keys[i] == 0)
                {
                    continue;
                }

                GetKeyCodes(GetKeyTable(model))[row, 0] = slotCodes[i];
                ProcessKey(model, row, keys[i]);
                row++;
            }
        }
    }
}
