/*
 * Base class that lets subclasses register handlers which run for rows added to or removed from
 * watched collections. Each handler is added to an observable list, and the list's change event
 * subscribes the DataSet to that handler's collection. When a watched collection changes, every
 * handler registered for that collection and that action receives each affected row.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Garvanex.Data.Local
{
    public abstract class DataSet
    {
        private readonly ObservableCollection<IRowCollectionHanlder> _hanlders;
        private readonly IList<IRowCollection> _watchList = new List<IRowCollection>();

        protected DataSet()
        {
            _hanlders = new Garvanex.Infrastructure.Utililities.NonResetableObservableCollection<IRowCollectionHanlder>();
            // This must be wired before any AddHandler call, or new handlers would never subscribe
            // to their collections.
            _hanlders.CollectionChanged += DataCollectionChanged;
        }

        private void DataCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Only the first new item is read, because AddHandler adds a single handler per
                // event.
                var hanlder = (IRowCollectionHanlder)e.NewItems[0];
                Subscribe(hanlder.Collection);
            }
        }

        protected void AddHandler(IRowCollectionHanlder hanlder)
        {
            _hanlders.Add(hanlder);
        }

        private void Subscribe(IRowCollection rowCollection)
        {
            // Handlers on the same collection share one subscription, so without this check each
            // row event would run every matching handler twice.
            if (_watchList.Contains(rowCollection)) return;
            rowCollection.CollectionChanged += MasterCollectionChanged;
            _watchList.Add(rowCollection);
        }

        void MasterCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        var handlers = _hanlders
                            .Where(x => ReferenceEquals(x.Collection, sender) && x.Action == e.Action);
                        foreach (var handler in handlers)
                        {
                            foreach (IRow row in e.NewItems)
                            {
                                handler.ActionDelegate(row);
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        var handlers = _hanlders
                     .Where(x => ReferenceEquals(x.Collection, sender) && x.Action == e.Action);
                        foreach (var handler in handlers)
                        {
                            foreach (IRow row in e.OldItems)
                            {
                                handler.ActionDelegate(row);
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    // A move changes no membership, so no handler runs.
                    break;
                default:
                    // Replace and Reset land here and throw.
                    throw new System.ArgumentOutOfRangeException();
            }
        }

    }
}
