/*
 * Row contracts that expose an ICSObject, and a handler contract that pairs a collection-change
 * action with a row collection and a delegate run per row.
 */
using System;
using System.Collections.Specialized;

namespace Garvanex.Data.Local
{
	public interface ICsObjectRow : IRow
	{
		CentralServer.ICSObject CsObject { get; }
	}

	/// <summary>
	/// new hides the untyped CsObject, and out T lets an ICsObjectRow&lt;Derived&gt; be used as an
	/// ICsObjectRow&lt;Base&gt;.
	/// </summary>
	public interface ICsObjectRow<out T> : ICsObjectRow, IRow where T : CentralServer.ICSObject
	{
		new T CsObject { get; }
	}

	public interface IRowCollectionHanlder
	{
		NotifyCollectionChangedAction Action { get; }
		IRowCollection Collection { get; }
		Action<IRow> ActionDelegate { get; }
	}
}
