/*
 * Keeps whether an indicator is enabled and, if it is, its usage settings as a child object, and
 * implements IIndicator, the interface that the address provider, checker and location manager
 * read. Usage is built from the DTO only when the DTO has UseIndicator set. SaveTo writes Usage
 * only while UseIndicator is true.
 */
using Csla;
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorUsage;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator
{
    [Serializable]
    public class IndicatorData : ReversableBusinessBase<IndicatorData>, IIndicator
    {
        #region 属性

        #region UseIndicator

        public static readonly PropertyInfo<Boolean> UseIndicatorProperty
            = RegisterProperty<Boolean>(c => c.UseIndicator);

        public Boolean UseIndicator
        {
            get { return GetProperty(UseIndicatorProperty); }
            set { SetProperty(UseIndicatorProperty, value); }
        }

        #endregion

        #region Usage

        public static readonly PropertyInfo<IndicatorUsageData> UsageProperty
            = RegisterProperty<IndicatorUsageData>(c => c.Usage, RelationshipTypes.Child);

        /// <summary>
        /// Null after the parameterless constructor and after loading a DTO whose UseIndicator is
        /// false.
        /// </summary>
        [CanBeNull]
        public IndicatorUsageData Usage
        {
            get { return GetProperty(UsageProperty); }
            set { SetProperty(UsageProperty, value); }
        }

        #endregion

        /// <summary>
        /// Explicit interface member that exposes the same Usage object as IIndicatorUsage, or null
        /// when it is not set.
        /// </summary>
        IIndicatorUsage IIndicator.Usage
        {
            get { return Usage; }
        }

        #endregion

        #region 构造方法

        /// <summary>
        /// Leaves UseIndicator false and Usage null.
        /// </summary>
        public IndicatorData() { }

        /// <exception cref="ArgumentNullException"><paramref name="dto" />为null</exception>
        public IndicatorData([NotNull] IndicatorDto dto)
        {
            if (dto == null)
                throw new ArgumentNullException("dto");
            using (BypassPropertyChecks)
            {
                this.UseIndicator = dto.UseIndicator;
                // When the indicator is disabled, any usage data in the DTO is not loaded, and
                // Usage stays null.
                if (dto.UseIndicator)
                    this.Usage = new IndicatorUsageData(dto.Usage);
            }
        }

        #endregion

        [NotNull]
        public IndicatorDto SaveTo()
        {
            var dto = new IndicatorDto
            {
                UseIndicator = this.UseIndicator
            };
            // Usage must be assigned whenever UseIndicator is true, because it is dereferenced
            // here without a null check.
            if (this.UseIndicator)
                dto.Usage = Usage.SaveTo();
            return dto;
        }
    }
}
