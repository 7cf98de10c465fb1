/*
 * Produces the next candidate name for a duplicate resource from a base name and an index. It uses
 * a format that includes ServerName when one is set, and a shorter one otherwise.
 */
using Garvanex.Infrastructure.Utililities.CollectionHelpers;
using Garvanex.Migration.Properties;
using System;

namespace Garvanex.Migration
{
    public class ResourceNamingStrategy : IUniquenessStrategy<String>
    {
        public String ServerName { get; set; }

        public String GetNextItem(String name, Int32 index)
        {
            // A whitespace-only server name counts as unset.
            if (!String.IsNullOrWhiteSpace(ServerName))
            {
                return String.Format(Properties.Resources.ResourceNamingStrategy_GetNextItem, name, index, ServerName);
            }
            return String.Format(Properties.Resources.ResourceNamingStrategy_GetNextItemName_NoServer, name, index);
        }
    }
}
