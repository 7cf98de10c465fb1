using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;

namespace Garvanex.Views.Grids
{
    /// <summary>
    /// A grid row that checks itself with its validator; any broken rule makes it invalid.
    /// </summary>
    public abstract class ValidatableGridItem : CommandViewModel
    {
        /// <summary>
        /// One empty array shared by all rows. As an IList it is fixed-size, so Add throws on it.
        /// </summary>
        private static readonly IList<Message> NoMessages = new Message[0];

        protected ValidatableGridItem(IValidator validator)
        {
            Validator = validator;
        }

        public IValidator Validator { get; }

        /// <summary>
        /// The rules broken at the last <see cref="Validate"/>.
        /// </summary>
        public IList<Message> ValidationMessages { get; private set; } = NoMessages;

        public virtual bool Validate()
        {
            // No validator, or one that returns null, leaves no messages, so the row counts as
            // valid.
            ValidationMessages = Validator?.Validate(this) ?? NoMessages;
            return ValidationMessages.Count == 0;
        }

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // An equal value changes nothing and raises no notification. The return value tells
            // the caller whether the field changed.
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
