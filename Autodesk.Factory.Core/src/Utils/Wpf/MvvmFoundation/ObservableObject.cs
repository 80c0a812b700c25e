using System.ComponentModel;

namespace Autodesk.Factory.Utils.Wpf.MvvmFoundation
{
    /// <summary>Base of the view models: raises PropertyChanged by name ("" means all properties).</summary>
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        // The only overload: ValidationUtil finds it by reflection.
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>Detaches every PropertyChanged listener.</summary>
        public void Dispose()
        {
            PropertyChanged = null;
        }
    }
}
