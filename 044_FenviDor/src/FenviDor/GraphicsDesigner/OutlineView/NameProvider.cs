/*
 * Surfaces a design item's visual name to the outline view and raises change notification for Name
 * whenever Visual.Name changes.
 */
namespace FenviDor.GraphicsDesigner.OutlineView {
	using System.Windows;
	using System.Linq.Expressions;
	using ContinuousLinq.Reactive;
	using Torvoto.Annotations;
	using ICSharpCode.WpfDesign;
	
	
	public class NameProvider : ProviderBase {
		
		static NameProvider() {
			ReactiveObject.Register<NameProvider>()
				.Call(t => t.OnPropertyChanged())
				.OnChanged(t => t.Visual.Name);
		}
		
		public NameProvider([NotNull] DesignItem designItem) : 
				base(designItem) {
		}
		
		private void OnPropertyChanged() {
			OnPropertyChanged(() => Name);
		}

		public string Name {
			get {
				// Returns an empty string rather than null while no visual is set.
				if (Visual == null) {
					return string.Empty;
				}
				return Visual.Name;
			}
		}
	}
}
