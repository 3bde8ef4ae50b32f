/*
 * Builds an array-payload record that describes a data-transfer switch action. It casts the action
 * and the build context, sets header flags, and fills three items: the encoded transfer capacity,
 * a binding for the source address and a binding for the target address. It then writes a mode
 * field and a type field into the WordsData of both bindings. Every branch writes the same values
 * to source and target, so the two always carry matching marks.
 */
using Addressing;
using BindingSourceModels;
using BuildContextModels;
using Torvoto;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions;
using PartLayoutModels;
using RecordsArrayPayload;
using um8pUXbLLN14ilyChPZ;

namespace SwitchTransferBits
{
    internal static class SwitchStateBuilder
    {
        #region Public Methods

        /// <summary>
        /// Works as an extension on any object. The action must be a DataTransferSwitchActionData
        /// and the context a BuildContext whose Services is a ServiceContainer; otherwise the casts
        /// throw InvalidCastException.
        /// </summary>
        public static ArrayPayloadRecord CreateSwitchState(this object action, object context)
        {
            // offset and antiOffset select the mode field, which the branches below set to 0, 1 or
            // 3; typeOffset and typeLength select the type field, which they set to 16 or 32.
            const int offset = 12;
            const int antiOffset = 4;
            const int typeOffset = 16;
            const int typeLength = 6;

            DataTransferSwitchActionData x = (DataTransferSwitchActionData)action;
            ServiceContainer services = (ServiceContainer)((BuildContext)context).Services;

            // HeaderId starts at 1793; a two-way transfer also sets bit 24 and leaves the other
            // bits as they are.
            ArrayPayloadRecord record = new ArrayPayloadRecord { HeaderId = 1793u };
            if (x.IsTransferByTwoWay)
            {
                BitHelper.SetBitOn(ref record.HeaderId, 24);
            }

            // ItemsArray must already be an object[] with at least three slots, or the cast or the
            // indexing throws.
            object[] items = (object[])record.ItemsArray;
            items[0] = DataEncoder.Encode(x.TransferCapacity, DataType.Word, services.FirstSlot, services.SecondSlot, services.ThirdSlot, services.FourthSlot, false, false);
            items[1] = AddressBindingFactory.CreateBinding(x.SourceAddress, services.FirstSlot, services.SecondSlot, services.ThirdSlot, services.FourthSlot);
            items[2] = AddressBindingFactory.CreateBinding(x.TargetAddress, services.FirstSlot, services.SecondSlot, services.ThirdSlot, services.FourthSlot);

            // These casts expect CreateBinding to return BitfieldRegister instances for both
            // addresses.
            BitfieldRegister sourceWord = (BitfieldRegister)items[1];
            BitfieldRegister targetWord = (BitfieldRegister)items[2];

            if (x.TransferDataType == SwitchDataTransferDataType.WordData)
            {
                // Without a transport data type, the mode field is cleared to 0 and the type field
                // keeps whatever CreateBinding produced.
                if (!x.IsUseTransportDatatype)
                {
                    BitHelper.SetBits(ref sourceWord.WordsData, offset, antiOffset, 0);
                    BitHelper.SetBits(ref targetWord.WordsData, offset, antiOffset, 0);
                }
                else
                {
                    switch (x.TransportDataType)
                    {
                        case TransferDataType.WordData:
                            // Word and bit transport both write mode 1, so only the type field (16
                            // versus 32) tells them apart.
                            BitHelper.SetBits(ref sourceWord.WordsData, offset, antiOffset, 1);
                            BitHelper.SetBits(ref targetWord.WordsData, offset, antiOffset, 1);
                            BitHelper.SetBits(ref sourceWord.WordsData, typeOffset, typeLength, 16);
                            BitHelper.SetBits(ref targetWord.WordsData, typeOffset, typeLength, 16);
                            break;
                        case TransferDataType.BitData:
                            BitHelper.SetBits(ref sourceWord.WordsData, offset, antiOffset, 1);
                            BitHelper.SetBits(ref targetWord.WordsData, offset, antiOffset, 1);
                            BitHelper.SetBits(ref sourceWord.WordsData, typeOffset, typeLength, 32);
                            BitHelper.SetBits(ref targetWord.WordsData, typeOffset, typeLength, 32);
                            break;
                        case TransferDataType.SwitchData:
                            // Switch transport writes mode 3 and leaves the type field as built.
                            BitHelper.SetBits(ref sourceWord.WordsData, offset, antiOffset, 3);
                            BitHelper.SetBits(ref targetWord.WordsData, offset, antiOffset, 3);
                            break;
                        // Any other transport type writes nothing, so both bindings stay as
                        // created.
                        default:
                            break;
                    }
                }
            }
            else if (x.TransferDataType == SwitchDataTransferDataType.BitData)
            {
                // Bit data clears the mode to 0 whatever IsUseTransportDatatype says; any other
                // TransferDataType skips every field write.
                BitHelper.SetBits(ref sourceWord.WordsData, offset, antiOffset, 0);
                BitHelper.SetBits(ref targetWord.WordsData, offset, antiOffset, 0);
            }

            return record;
        }
        #endregion

    }
}
