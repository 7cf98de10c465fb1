using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Sets the backing fields of an owner's properties and raises <see cref="PropertyChanged"/> for the owner
    /// when a value changes.
    /// </summary>
    public class PropertyChangedNotifier : INotifyPropertyChanged
    {
        private readonly object _sender;

        public PropertyChangedNotifier(object sender)
        {
            _sender = sender;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Sets <paramref name="field"/> to <paramref name="value"/>.
        /// </summary>
        /// <returns><c>true</c> if the value changed (and <see cref="PropertyChanged"/> was raised), otherwise <c>false</c>.</returns>
        public bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            PropertyChanged?.Invoke(_sender, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
