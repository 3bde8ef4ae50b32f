/*
 * Sets up the context that address-label rules run against and collects the results they report.
 * The constructor takes the string parser and error pad, and Initialize must be called before
 * Services is read, because it builds the container. RegisterServices copies services out of the
 * build context's ServiceContainer into a fresh RuleServiceContainer, keyed by interface or model
 * type. Every rule result goes through AddResultHelper, which both raises HasErrors and forwards
 * an ErrorItem to the error pad.
 */
using Torvoto.Services;
using FenviDor.Build.Services;
using FenviDor.Hmi.Models.AddressLabel;
using FenviDor.Hmi.Rule;
using FenviDor.Library;
using FenviDor.Locating;
using FenviDor.Workbench;
using GChwGrcUY8vmor8lCb;
using RcUoACmiseDNtBsbQAw;
using YED5XZ7xeotkxJIEdY;
using cxMkvoEqiDfMrhBhLh;
using System;

namespace AddressLabelRules {
    class AddressLabelRuleContext : IRuleContext {
        /// <summary>
        /// Held as object and cast back to IStringParser when registered, so the stored instance is
        /// the one checked for null in the constructor.
        /// </summary>
        readonly object stringParser;
        /// <summary>
        /// Cast back to IErrorPad on each reported result.
        /// </summary>
        readonly object errorPad;
        public RuleServiceContainer Services { get; private set; }
        /// <summary>
        /// Stays true once set; no shown member clears it, and a new Initialize call does not reset
        /// it.
        /// </summary>
        public bool HasErrors { get; private set; }
        public void AddErrorResult(string description, Location location) {
            AddResultHelper(ErrorType.Error, description, location);
        }
        public void AddWarningResult(string description, Location location) {
            AddResultHelper(ErrorType.Warning, description, location);
        }
        public void AddInformationResult(string description, Location location) {
            AddResultHelper(ErrorType.Information, description, location);
        }
        /// <summary>
        /// Warnings and information results set HasErrors exactly like errors, so the flag means
        /// any result was reported, not only errors.
        /// </summary>
        void AddResultHelper(ErrorType errorType, [Torvoto.Annotations.NotNull] string description, [Torvoto.Annotations.NotNull] Location location) {
            HasErrors = true;
            ((IErrorPad)errorPad).AddError(new ErrorItem(errorType, description, location));
        }
        public AddressLabelRuleContext([Torvoto.Annotations.NotNull] IStringParser stringParser, [Torvoto.Annotations.NotNull] IErrorPad errorPad) {
            if (stringParser == null) {
                throw new ArgumentNullException("stringParser");
            }
            if (errorPad == null) {
                throw new ArgumentNullException("errorPad");
            }
            this.stringParser = stringParser;
            this.errorPad = errorPad;
        }
        public void Initialize([Torvoto.Annotations.NotNull] BuildContext buildContext, [Torvoto.Annotations.NotNull] LabelStorage storage) {
            if (buildContext == null) {
                throw new ArgumentNullException("buildContext");
            }
            if (storage == null) {
                throw new ArgumentNullException("storage");
            }
            // Each call replaces the previous container, so services registered before a second
            // Initialize are dropped, and Services is null until the first call.
            Services = new RuleServiceContainer();
            RegisterServices(buildContext, storage);
        }
        void RegisterServices(BuildContext context, LabelStorage storage) {
            // The string parser comes from the constructor; all other services except
            // IAddressLabelList are read from the build context's ServiceContainer.
            AddServiceToContainer(Services, typeof(IStringParser), stringParser);
            AddServiceToContainer(Services, typeof(IDialogDeviceService), ((ServiceContainer)context.Services).av3RqWTfXY);
            AddServiceToContainer(Services, typeof(IDialogAddressService), ((ServiceContainer)context.Services).EyJRHWaNsY);
            AddServiceToContainer(Services, typeof(IAddressParser), ((ServiceContainer)context.Services).qebR0nfBoZ);
            AddServiceToContainer(Services, typeof(IDialogUserService), ((ServiceContainer)context.Services).DJXRFA40mL);
            AddServiceToContainer(Services, typeof(IDevice), ((ServiceContainer)context.Services).LO7RI1bGgv);
            AddServiceToContainer(Services, typeof(IOperationAreaService), ((ServiceContainer)context.Services).SXpROKAAnP);
            AddServiceToContainer(Services, typeof(PageLibModel), ((ServiceContainer)context.Services).MgNmZGw7gj);
            AddServiceToContainer(Services, typeof(IUserLoginService), ((ServiceContainer)context.Services).uDyRxmikss);
            AddServiceToContainer(Services, typeof(AddressLabelLibModel), ((ServiceContainer)context.Services).SeTRQLytsd);
            // Built from the storage's AddressLabelLibModel rather than the context, giving a new
            // list wrapper on every Initialize.
            AddServiceToContainer(Services, typeof(IAddressLabelList), new AddressLabelList(((AddressLabelLibModel)storage.PYJ9MZilwA).AddressLabels));
            AddServiceToContainer(Services, typeof(KeyGroupLibModel), ((ServiceContainer)context.Services).gdNR67EjPp);
            AddServiceToContainer(Services, typeof(UserLibModel), ((ServiceContainer)context.Services).eOFRmme7yV);
            AddServiceToContainer(Services, typeof(AppConfigLibModel), ((ServiceContainer)context.Services).opYRp7svnD);
        }
        /// <summary>
        /// Throws InvalidCastException if the container does not derive from ServiceContainerBase.
        /// </summary>
        static void AddServiceToContainer(object container, Type serviceType, object service) {
            ((ServiceContainerBase)container).AddService(serviceType, service);
        }
    }
}
