using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Annotations;
using Torvoto;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Configurations
{
    /// <summary>
    /// 配置.
    /// </summary>
    public interface IHmiConfigurationService
    {
        /// <summary>
        /// Locates the specified locating context.
        /// </summary>
        /// <param name="locatingContext">The locating context.</param>
        /// <param name="token">token</param>
        [NotNull]
        Task Locate([NotNull] LocatingContext locatingContext, CancellationToken token, [NotNull]Action<Error> errorCallback,LocatingOption option);

        /// <summary>
        /// Determines whether this instance can locate the specified locating context.
        /// </summary>
        /// <param name="locatingContext">The locating context.</param>
        bool CanLocate([NotNull] LocatingContext locatingContext);

        /// <summary>
        /// Gets the addresses.
        /// </summary>
        [NotNull]
        IEnumerable<IWritableAddress> GetAddresses();
        /// <summary>
        /// Reads addresses from the given project directory rather than from the open project.
        /// </summary>
        [NotNull]
        IEnumerable<IWritableAddress> GetAddresses(DirectoryName projectDirectory);

        /// <summary>
        /// Finds the address.
        /// </summary>
        /// <param name="option">The option.</param>
        /// <param name="progressMonitor">The progress monitor.</param>
        /// <param name="callback">The callback.</param>
        void FindAddress([NotNull] AddressSearchOptions option, [NotNull] IProgressMonitor progressMonitor, [NotNull] Action<AddressSearchResult> callback,[NotNull] Location parentLocation);

        /// <summary>
        /// Replaces the address.
        /// </summary>
        /// <param name="locatingContext">The locating context.</param>
        /// <param name="options">The options.</param>
        [NotNull]
        IAddress ReplaceAddress([NotNull] LocatingContext locatingContext, [NotNull] AddressReplaceOptions options);

        /// <summary>
        /// Replaces the addresses.
        /// </summary>
        /// <param name="locations">The locations.</param>
        /// <param name="options">The options.</param>
        /// <param name="replacedAction">被替换的时候触发.第一个参数代表被替换的位置参数，第二个参数代表被替换的值.</param>
        void ReplaceAddresses([NotNull] IEnumerable<LocationParameter> locations, [NotNull] AddressReplaceOptions options,[NotNull] IHmiProject project,[NotNull] Action<LocationParameter,IAddress> replacedAction);

        /// <summary>
        /// Saves this instance.
        /// </summary>
        void Save(string projectDir);

        /// <summary>
        /// Saves the configuration of the open project.
        /// </summary>
        void Save();

        /// <summary>
        /// Reads a configuration value by name; propertyNames may name a path of nested properties.
        /// </summary>
        object GetConfigurationPropertyValue(string configurationName,params string[] propertyNames);
    }
}
