/*
 * Holds a security level and a set of item ids; two settings are equal when the levels match and
 * both sets hold the same ids.
 */
using System.Collections.Generic;

namespace Garvanex.Data.CyberSecurity
{
    public class CyberSecuritySettings
    {
       public CyberSecurityLevel Level { get; set; }
       public HashSet<CyberSecurityId> Items { get; set; }= new HashSet<CyberSecurityId>();

        public bool Equals(CyberSecuritySettings other)
        {
            if (other is null)
                return false;

            // SetEquals ignores order and duplicates.
            return this.Level == other.Level && this.Items.SetEquals(other.Items);

        }
    }
}
