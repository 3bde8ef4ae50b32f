/*
 * Exposes the auto-recover settings as typed properties over one property container taken from the
 * property service under the "Hmi.AutoRecover" key. Each getter reads its key with a fallback, so
 * an unset key yields the default given in code, and each setter writes the value back into that
 * same container.
 */
namespace FenviDor.Hmi.AutoRecover
{
    using ICSharpCode.Core;

    public class AutoRecoverOptions : IAutoRecoverOptions
    {
        /// <summary>
        /// Shared by all five properties; nothing is cached here, so each get reflects the latest
        /// set.
        /// </summary>
        private readonly ICSharpCode.Core.Properties properties;

        public bool UseAutoRecover
        {
            get
            {
                return this.properties.Get<bool>("UseAutoRecover", true);
            }
            set
            {
                this.properties.Set<bool>("UseAutoRecover", value);
            }
        }

        public int Interval
        {
            get
            {
                return this.properties.Get<int>("AutoRecover_Interval", 2);
            }
            set
            {
                this.properties.Set<int>("AutoRecover_Interval", value);
            }
        }

        public bool AutoSaveInactive
        {
            get
            {
                return this.properties.Get<bool>("AutoSaveInactive", true);
            }
            set
            {
                this.properties.Set<bool>("AutoSaveInactive", value);
            }
        }

        public int MaxStep
        {
            get
            {
                return this.properties.Get<int>("MaxStep", 30);
            }
            set
            {
                this.properties.Set<int>("MaxStep", value);
            }
        }

        public bool ResetStep
        {
            get
            {
                return this.properties.Get<bool>("ResetStep", true);
            }
            set
            {
                this.properties.Set<bool>("ResetStep", value);
            }
        }

        public AutoRecoverOptions()
        {
            // If the service holds nothing under this key, the fresh empty container is used and
            // every getter returns its default, e.g. MaxStep gives 30.
            this.properties = PropertyService.Get<ICSharpCode.Core.Properties>("Hmi.AutoRecover", new ICSharpCode.Core.Properties());
        }
    }
}
