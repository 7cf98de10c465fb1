/*
 * Observable collection of object rows, usable wherever IRowCollection is expected.
 */
namespace Garvanex.Data.Local
{
    public class CsObjectRowCollection<TRow> : Garvanex.Infrastructure.Utililities.NonResetableObservableCollection<TRow>, IRowCollection
        where TRow : ICsObjectRow
    {
    }
}
