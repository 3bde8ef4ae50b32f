// Stand-in for the setup bootstrapper's wizard framework (VirtoCommerce.ManagementClient.Core): a wizard step's view-model
// base with property change notification, and the factory that hands out the main view model.
using System.ComponentModel;

namespace VirtoCommerce.ManagementClient.Core.Infrastructure
{
    public interface IViewModelsFactory<out T>
    {
        T GetViewModelInstance(params object[] parameters);
    }
}

namespace VirtoCommerce.ManagementClient.Core.Infrastructure.Wizard
{
    public abstract class WizardStepViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public abstract string Description { get; }
        public abstract bool IsBackTrackingDisabled { get; }
        public abstract bool IsValid { get; }
        public abstract bool IsLast { get; }

        /// <summary>An empty name tells that every property changed.</summary>
        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
