/*
 * Wraps one ICSObject as a row and exposes it both as its concrete type and through the
 * non-generic row interface.
 */
using CentralServer;
using Garvanex.Data.Local;

namespace Garvanex.Data.Local
{
    public class CsObjectRow<T> : ICsObjectRow<T>
        where T : ICSObject
    {
        private readonly T _object;

        public CsObjectRow(T @object)
        {
            _object = @object;
        }

        public T CsObject => _object;
        ICSObject ICsObjectRow.CsObject => _object;
    }
}
