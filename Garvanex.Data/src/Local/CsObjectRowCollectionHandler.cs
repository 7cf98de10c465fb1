/*
 * Binds a row collection, one collection-change action and a typed callback, so that DataSet can
 * call the callback for each row added to or removed from that collection.
 */
using System;
using System.Collections.Specialized;

namespace Garvanex.Data.Local
{
    public class CsObjectRowCollectionHandler<TRow> : IRowCollectionHanlder
           where TRow : ICsObjectRow<CentralServer.ICSObject>
    {
        private readonly CsObjectRowCollection<TRow> _master;
        private readonly NotifyCollectionChangedAction _changedAction;
        private readonly Action<IRow> _actionDelegate;

        public CsObjectRowCollectionHandler(CsObjectRowCollection<TRow> master, NotifyCollectionChangedAction changedAction, Action<TRow> action)
        {
            _master = master;
            _changedAction = changedAction;
            // The typed callback is wrapped in an untyped one, so the cast throws
            // InvalidCastException if a row of another type reaches it.
            _actionDelegate = x => action((TRow)x);
        }

        public NotifyCollectionChangedAction Action => _changedAction;
        IRowCollection IRowCollectionHanlder.Collection => _master;
        Action<IRow> IRowCollectionHanlder.ActionDelegate => _actionDelegate;

    }
}
