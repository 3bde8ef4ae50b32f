/*
 * Turns a data-transmission notice model into lists of action blocks: one list for the "before"
 * stage and one for the "after" stage. Each builder starts with an empty list. It then checks
 * three independent flags on the notice in a fixed order (bit address, word address, trigger
 * macro) and appends one block for each flag that is set. The bit and word blocks also take four
 * tags read from the host's build services, and those tags are fetched again for each block. Every
 * reader helper casts its object argument to one concrete type, so passing any other type throws
 * InvalidCastException.
 */
namespace DataTransmissionNotice
{
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// Both public builders are extension methods on object, so the compiler accepts any receiver.
    /// Only a DataTransmissionNoticeModel notice and a ServiceHost host get past the casts inside.
    /// </summary>
    internal static class DataTransmissionNoticeMapper
    {
        /// <summary>
        /// Builds the "before" list. Example: if the bit flag is true, the word flag is false and
        /// the macro flag is true, the result holds two entries, a bool block followed by a Guid
        /// block.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ActionListHolder BuildNoticeItems(
                    this object notice, 
                    object host)
        {
            // Items must be an EntryList<ActionResult> underneath, because each add below casts it
            // to that type before calling GetEntries.
            ActionListHolder holder = new ActionListHolder { Items = new ActionItemList() };
            
            // The bit block pairs the before bit address with the IsSetOnBefore state, plus the
            // four service tags.
            if (ReadIsNoticeBitAddressBefore(notice))
            {
                ((EntryList<ActionResult>)holder.Items).GetEntries().Add(((ActionResult)(CreateBitNoticeItem(ReadBeforeBitAddress(notice), ReadIsSetOnBefore(notice), ReadPrimaryTag(ReadServices(host)), ReadSecondaryTag(ReadServices(host)), ReadTertiaryTag(ReadServices(host)), ReadQuaternaryTag(ReadServices(host))))));
            }
            
            // The double write value is boxed to object so it fits the general value parameter of
            // the data-type block factory.
            if (ReadIsNoticeWordAddressBefore(notice))
            {
                ((EntryList<ActionResult>)holder.Items).GetEntries().Add(((ActionResult)(CreateWordNoticeItem(ReadBeforeWordAddress(notice), ((object)(ReadWriteValueBefore(notice))), ReadPrimaryTag(ReadServices(host)), ReadSecondaryTag(ReadServices(host)), ReadTertiaryTag(ReadServices(host)), ReadQuaternaryTag(ReadServices(host))))));
            }
            
            // A macro entry carries only the Guid and no service tags.
            if (ReadIsTriggerMacroBefore(notice))
            {
                ((EntryList<ActionResult>)holder.Items).GetEntries().Add(((ActionResult)(ConvertGuidToItem(ReadTriggerMacroBefore(notice)))));
            }
            
            // If none of the three flags is set, the holder is returned with an empty list rather
            // than null.
            return holder;
        }
        
        /// <summary>
        /// Same sequence as BuildNoticeItems, but it reads the "after" flags, addresses, value and
        /// macro id. The entry order is therefore the same: bit, word, macro.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ActionListHolder BuildAfterNoticeItems(
                    this object notice, 
                    object host)
        {
            ActionListHolder holder = new ActionListHolder { Items = new ActionItemList() };
            
            // Uses the after bit address with IsSetOnAfter.
            if (ReadIsNoticeBitAddressAfter(notice))
            {
                ((EntryList<ActionResult>)holder.Items).GetEntries().Add(((ActionResult)(CreateBitNoticeItem(ReadAfterBitAddress(notice), ReadIsSetOnAfter(notice), ReadPrimaryTag(ReadServices(host)), ReadSecondaryTag(ReadServices(host)), ReadTertiaryTag(ReadServices(host)), ReadQuaternaryTag(ReadServices(host))))));
            }
            
            // The after write value is boxed the same way as in the before list.
            if (ReadIsNoticeWordAddressAfter(notice))
            {
                ((EntryList<ActionResult>)holder.Items).GetEntries().Add(((ActionResult)(CreateWordNoticeItem(ReadAfterWordAddress(notice), ((object)(ReadWriteValueAfter(notice))), ReadPrimaryTag(ReadServices(host)), ReadSecondaryTag(ReadServices(host)), ReadTertiaryTag(ReadServices(host)), ReadQuaternaryTag(ReadServices(host))))));
            }
            
            // Appends the after macro Guid as a block, last in the list.
            if (ReadIsTriggerMacroAfter(notice))
            {
                ((EntryList<ActionResult>)holder.Items).GetEntries().Add(((ActionResult)(ConvertGuidToItem(ReadTriggerMacroAfter(notice)))));
            }
            
            // Returns an empty list when no after flag is set.
            return holder;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsNoticeBitAddressBefore(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).IsNoticeBitAddressBefore;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadBeforeBitAddress(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).BeforeBitAddress;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsSetOnBefore(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).IsSetOnBefore;
        }
        
        /// <summary>
        /// The host must be a ServiceHost. The returned Services object is then cast to
        /// BuildServices by each tag reader.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadServices(object host)
        {
            return ((ServiceHost)(host)).Services;
        }
        
        /// <summary>
        /// Reads one of four tags. The builders pass all four, in primary-to-quaternary order, to
        /// both block factories.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadPrimaryTag(object services)
        {
            return ((BuildServices)(services)).PrimaryTag;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadSecondaryTag(object services)
        {
            return ((BuildServices)(services)).SecondaryTag;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadTertiaryTag(object services)
        {
            return ((BuildServices)(services)).TertiaryTag;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadQuaternaryTag(object services)
        {
            return ((BuildServices)(services)).QuaternaryTag;
        }
        
        /// <summary>
        /// Hands the address, on/off state and tags unchanged to BlockFactory.BuildBoolBlock. The
        /// builders cast its result to ActionResult.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateBitNoticeItem(object address, bool setOn, object primary, object secondary, object tertiary, object quaternary)
        {
            return BlockFactories.BlockFactory.BuildBoolBlock(address, setOn, primary, secondary, tertiary, quaternary);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsNoticeWordAddressBefore(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).IsNoticeWordAddressBefore;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadBeforeWordAddress(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).BeforeWordAddress;
        }
        
        /// <summary>
        /// Returns the raw double, which the builders box before passing it on.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double ReadWriteValueBefore(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).WriteValueBefore;
        }
        
        /// <summary>
        /// Forwards to BlockFactory.BuildDataTypeBlock. Its result must be an ActionResult for the
        /// add in the builders to succeed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateWordNoticeItem(object address, object value, object primary, object secondary, object tertiary, object quaternary)
        {
            return BlockFactories.BlockFactory.BuildDataTypeBlock(address, value, primary, secondary, tertiary, quaternary);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsTriggerMacroBefore(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).IsTriggerMacroBefore;
        }
        
        /// <summary>
        /// Returns the macro Guid as stored. Nothing here checks it, so Guid.Empty passes through
        /// unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Guid ReadTriggerMacroBefore(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).TriggerMacroBefore;
        }
        
        /// <summary>
        /// Wraps a macro Guid through BlockFactory.CreateGuidBlock. It is used for both the before
        /// and the after macro entries.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConvertGuidToItem(System.Guid macroId)
        {
            return BlockFactories.BlockFactory.CreateGuidBlock(macroId);
        }
        
        /// <summary>
        /// The "after" readers mirror the "before" ones field for field on the same model type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsNoticeBitAddressAfter(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).IsNoticeBitAddressAfter;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadAfterBitAddress(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).AfterBitAddress;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsSetOnAfter(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).IsSetOnAfter;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsNoticeWordAddressAfter(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).IsNoticeWordAddressAfter;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadAfterWordAddress(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).AfterWordAddress;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double ReadWriteValueAfter(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).WriteValueAfter;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsTriggerMacroAfter(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).IsTriggerMacroAfter;
        }
        
        /// <summary>
        /// Supplies the Guid that BuildAfterNoticeItems passes to ConvertGuidToItem.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Guid ReadTriggerMacroAfter(object notice)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice.DataTransmissionNoticeModel)(notice)).TriggerMacroAfter;
        }
    }
}
