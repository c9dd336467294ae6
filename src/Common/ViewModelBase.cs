/*
 * Subclasses call onPropertyChanged with a property's name to raise PropertyChanged; with no
 * subscribers the call does nothing.
 */
using System.ComponentModel;

namespace ralrinia.Common
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void onPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
