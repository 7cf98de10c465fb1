/*
 * Keeps an EntityMap filled with one object per item of a UiBindingList, converting each item
 * through the supplied function and keying the result by its Id. Construction calls Start, which
 * subscribes to the list's InternalListChanged event and rebuilds the map with Reset. After that,
 * Respond applies add, delete and change notifications one item at a time. Two private lists hold
 * the source items and the objects made from them, index for index, so a deleted or replaced entry
 * can still be found after the binding list no longer holds it. Stop unsubscribes, and after
 * Dispose the public Start, Stop and Reset throw.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Data.Local
{
	/// <summary>
	/// BindingListToMapSynchronoizationManager
	/// </summary>
	/// <typeparam name="T1">T1</typeparam>
	/// <typeparam name="T2">T2</typeparam>
	public class BindingListToMapSynchronoizationManager<T1, T2> : IDisposable where T2 : CentralServer.ICSObject
    {
        private readonly UiBindingList<T1> _source;
        private readonly EntityMap<T2> _target;
        private readonly Func<T1, T2> _get;

        /// <summary>
        /// Shadow copies kept in the binding list's order; each Respond case inserts, removes or
        /// replaces the entry at the same index in both lists, so position i of one matches
        /// position i of the other.
        /// </summary>
        private IList<T1> _sourceList;
        private IList<T2> _targetList;

		/// <summary>
		/// BindingListToMapSynchronoizationManager
		/// </summary>
		/// <param name="source">source</param>
		/// <param name="target">target</param>
		/// <param name="getObject">getObject</param>
		public BindingListToMapSynchronoizationManager(UiBindingList<T1> source, EntityMap<T2> target, Func<T1, T2> getObject)
        {
            this._source = source;
            this._target = target;
            this._get = getObject;

            this._sourceList = new List<T1>(this._source.Count);
            this._targetList = new List<T2>(this._source.Count);

            // Starting here fills the map as soon as the object exists; with an empty source the
            // map is only cleared and indexed.
            this.Start();
        }

		/// <summary>
		/// IsRunning
		/// </summary>
		public bool IsRunning { private set; get; }

		/// <summary>
		/// IsDisposed
		/// </summary>
		public bool IsDisposed { private set; get; }

		/// <summary>
		/// Dispose
		/// </summary>
		public void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            // Stop runs before the flag is set because it calls CheckDisposed and would throw
            // afterwards; a second Dispose returns early.
            this.Stop();
            this.IsDisposed = true;
        }

        private void CheckDisposed()
        {
            if (this.IsDisposed)
            {
                throw new InvalidOperationException("Object is disposed");
            }
        }

		/// <summary>
		/// Start
		/// </summary>
		public void Start()
        {
            this.CheckDisposed();

            if (this.IsRunning)
            {
                return;
            }
            this.IsRunning = true;
            this._source.InternalListChanged += this.SourceListChanged;
            this.Reset();
        }

		/// <summary>
		/// Stop
		/// </summary>
		public void Stop()
        {
            this.CheckDisposed();

            if (!this.IsRunning)
            {
                return;
            }
            this.IsRunning = false;
            this._source.InternalListChanged -= this.SourceListChanged;
        }

        private void SourceListChanged(object sender, ListChangedEventArgs e)
        {
            this.Respond(e);
        }

		/// <summary>
		/// Respond
		/// </summary>
		/// <param name="e">e</param>
		protected virtual void Respond(ListChangedEventArgs e)
        {
            // Notification types not handled here, such as ItemMoved or property descriptor
            // changes, leave the map and shadow lists untouched.
            switch (e.ListChangedType)
            {
                case ListChangedType.Reset:
                    this.Reset();
                    break;

                case ListChangedType.ItemAdded:
                    var sourceItem = this._source[e.NewIndex];
                    this._sourceList.Insert(e.NewIndex, sourceItem);

                    var targetItem = this._get(sourceItem);
                    this._targetList.Insert(e.NewIndex, targetItem);

                    this._target.AddObject(targetItem.Id, targetItem);
                    break;

                case ListChangedType.ItemDeleted:
                    // The item is already gone from the binding list, so the object to remove is
                    // read from the shadow list at the same index before both shadow entries are
                    // dropped.
                    var oldTargetItem = this._targetList[e.NewIndex];
                    this._sourceList.RemoveAt(e.NewIndex);
                    this._targetList.RemoveAt(e.NewIndex);
                    _target.RemoveObject(oldTargetItem.Id);
                    break;

                case ListChangedType.ItemChanged:
                    // The old object's Id is removed before the new object is added, so a
                    // replacement that keeps the same Id finds its key free in the map.
                    var replacedTargetItem = this._targetList[e.NewIndex];
                    this._target.RemoveObject(replacedTargetItem.Id);

                    var newSourceItem = this._source[e.NewIndex];
                    this._sourceList[e.NewIndex] = newSourceItem;

                    var newTargetItem = this._get(newSourceItem);
                    this._target.AddObject(newTargetItem.Id, newTargetItem);
                    this._targetList[e.NewIndex] = newTargetItem;
                    break;
            }
        }

		/// <summary>
		/// Reset
		/// </summary>
		public void Reset()
        {
            this.CheckDisposed();

            // Rebuilds from scratch: the map and shadow lists are emptied and refilled in index
            // order, and indices are created once, after all objects are added.
            this._target.Clear();
            this._sourceList.Clear();
            this._targetList.Clear();

            for (int i = 0; i < this._source.Count; i++)
            {
                var itemSource = this._source[i];
                this._sourceList.Insert(i, itemSource);

                var itemTarget = this._get(itemSource);
                this._targetList.Insert(i, itemTarget);

                this._target.AddObject(itemTarget.Id, itemTarget);
            }
            this._target.CreateIndices();
        }
    }
}
