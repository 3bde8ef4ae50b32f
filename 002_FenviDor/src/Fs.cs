using Caliburn.Micro;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Options;
using FenviDor.Services;
using FenviDor.UI;
using FenviDor.Workbench;
using IoC = Torvoto.Infrastructure.IoC;
using IEventAggregator = Torvoto.Services.IEventAggregator;

namespace FenviDor
{
    /// <summary>
    /// The program's services as objects, for code that has none handed in (Fs.StringParser,
    /// Fs.MessageService, ...): each is the one registered in the container.
    /// </summary>
    public static class Fs
    {
        public static IStringParser StringParser
        {
            get { return IoC.Resolve<IStringParser>(); }
        }

        public static IMessageService MessageService
        {
            get { return IoC.Resolve<IMessageService>(); }
        }

        public static ILoggingService LoggingService
        {
            get { return IoC.Resolve<ILoggingService>(); }
        }

        public static IEventAggregator EventAggregator
        {
            get { return IoC.Resolve<IEventAggregator>(); }
        }

        public static IProductInformation ProductInformation
        {
            get { return IoC.Resolve<IProductInformation>(); }
        }

        public static IAsynchronousWaitDialog AsynchronousWaitDialog
        {
            get { return IoC.Resolve<IAsynchronousWaitDialog>(); }
        }

        public static IMessageLoop MessageLoop
        {
            get { return IoC.Resolve<IMessageLoop>(); }
        }

        public static IWorkbench Workbench
        {
            get { return IoC.Resolve<IWorkbench>(); }
        }

        public static IStatusBarService StatusBarService
        {
            get { return IoC.Resolve<IStatusBarService>(); }
        }

        public static IWindowManager WindowManager
        {
            get { return IoC.Resolve<IWindowManager>(); }
        }

        public static IViewSettingsProvider ViewSettingsProvider
        {
            get { return IoC.Resolve<IViewSettingsProvider>(); }
        }

        public static IDependencyResolver DependencyResolver
        {
            get { return IoC.Resolver; }
        }

        public static ICultureOptions CultureOptions
        {
            get { return IoC.Resolve<ICultureOptions>(); }
        }

        public static IFontFileService FontFileService
        {
            get { return IoC.Resolve<IFontFileService>(); }
        }

        /// <summary>
        /// The signed-in cloud account (Services.Fs.AccountInformation).
        /// </summary>
        public static class AccountInformation
        {
            public static bool HasLoggedIn
            {
                get { return Services.Fs.AccountInformation.HasLoggedIn; }
            }

            public static string AccessToken
            {
                get { return Services.Fs.AccountInformation.AccessToken; }
            }

            public static void SetLoginState(bool hasLoggedIn, string accessToken, string userName)
            {
                Services.Fs.AccountInformation.SetLoginState(hasLoggedIn, accessToken, userName);
            }
        }
    }
}
