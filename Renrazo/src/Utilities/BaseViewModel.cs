/*
 * Base for view models that raise PropertyChanged; a property setter calls OnPropertyChanged, and
 * its caller name fills propertyName.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Renrazo.Utilities
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
