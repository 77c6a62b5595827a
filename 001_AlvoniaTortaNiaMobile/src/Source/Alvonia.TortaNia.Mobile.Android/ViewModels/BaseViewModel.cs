/*
 * Base for bindable view models. Property setters in subclasses store the value and then call
 * OnPropertyChanged with nameof so bound views refresh.
 */
using System.ComponentModel;

namespace Alvonia.TortaNiaMobile.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscriber attached, the event is null and nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
