/*
 * Holds a timer's function settings and its trigger-and-break settings as two CSLA child objects,
 * and copies them to and from a DTO. A new instance gets both children created through
 * Child_Create. FetchAsChild passes a DTO through the data portal into Child_Fetch, which loads
 * only the parts the DTO carries. Save writes each child that is set back into the DTO, adding a
 * missing DTO part first.
 */
using System;
using Csla;
using System.Linq.Expressions;
using System.Reflection;

using FenviDor.Model;

namespace FenviDor.Components.Parts.TimerPart{
    [Serializable]
    public class TimerDetailsInfo : XmlModelBase<TimerDetailsInfo>
    {
        public TimerFunctionInfo TimerFunction
        {
            get { return GetProperty(TimerFunctionProperty); }
            private set { SetProperty(TimerFunctionProperty, value); }
        }

        /// <summary>
        /// Registered with RelationshipTypes.Child, so CSLA treats the value as a child object
        /// rather than a plain field value.
        /// </summary>
        public static readonly PropertyInfo<TimerFunctionInfo> TimerFunctionProperty =
            RegisterProperty<TimerFunctionInfo>(c => c.TimerFunction, RelationshipTypes.Child);

        public TimerTriggerAndBreakInfo TimerTriggerAndBreakInfo
        {
            get { return GetProperty(TimerTriggerAndBreakInfoProperty); }
            private set { SetProperty(TimerTriggerAndBreakInfoProperty, value); }
        }

        public static readonly PropertyInfo<TimerTriggerAndBreakInfo> TimerTriggerAndBreakInfoProperty =
            RegisterProperty<TimerTriggerAndBreakInfo>(c => c.TimerTriggerAndBreakInfo, RelationshipTypes.Child);

        #region Child Create

        protected override void Child_Create()
        {
            // The setters are private, and checks are bypassed so both children can be assigned
            // during creation without running property rules.
            using (BypassPropertyChecks)
            {
                TimerTriggerAndBreakInfo = TimerTriggerAndBreakInfo.CreateAsChild();
                TimerFunction = TimerFunctionInfo.CreateAsChild();
            }
            base.Child_Create();
        }
        #endregion

        public static TimerDetailsInfo FetchAsChild(TimerDetailsInfoDto timerDetailsInfoDto)
        {
            return DataPortal.FetchChild<TimerDetailsInfo>(timerDetailsInfoDto);
        }

        /// <summary>
        /// Reached through the data portal from FetchAsChild. A null part in the DTO leaves that
        /// property unset, and Save later skips it.
        /// </summary>
        [Obfuscation]
        private void Child_Fetch(TimerDetailsInfoDto timerDetailsInfoDto)
        {
            if (timerDetailsInfoDto == null) throw new ArgumentNullException("timerDetailsInfoDto");
            using (BypassPropertyChecks)
            {
                if (timerDetailsInfoDto.TimerFunction != null) TimerFunction = TimerFunctionInfo.FetchAsChild(timerDetailsInfoDto.TimerFunction);
                if (timerDetailsInfoDto.TimerTriggerAndBreakInfo != null) TimerTriggerAndBreakInfo = TimerTriggerAndBreakInfo.FetchAsChild(timerDetailsInfoDto.TimerTriggerAndBreakInfo);
            }
        }

        /// <summary>
        /// Fills the given DTO in place. For example, if the DTO's TimerFunction is null, a new
        /// TimerFunctionInfoDto is attached and then filled by TimerFunction.Save. If a child
        /// property is null, the matching DTO part is left untouched.
        /// </summary>
        public void Save(TimerDetailsInfoDto timerDetailsInfoDto)
        {
            if (timerDetailsInfoDto == null) throw new ArgumentNullException("timerDetailsInfoDto");
            if (TimerFunction != null)
            {
                if (timerDetailsInfoDto.TimerFunction == null)
                {
                    timerDetailsInfoDto.TimerFunction = new TimerFunctionInfoDto();
                }
                TimerFunction.Save(timerDetailsInfoDto.TimerFunction);
            }
            if (TimerTriggerAndBreakInfo != null)
            {
                if (timerDetailsInfoDto.TimerTriggerAndBreakInfo == null)
                {
                    timerDetailsInfoDto.TimerTriggerAndBreakInfo = new TimerTriggerAndBreakInfoDto();
                }
                TimerTriggerAndBreakInfo.Save(timerDetailsInfoDto.TimerTriggerAndBreakInfo);
            }
        }


    }
}
