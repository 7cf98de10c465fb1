using System;

namespace Garvanex.Infrastructure.Annotations
{
    /// <summary>
    /// Specifies what is considered used implicitly when marked with <see cref="UsedImplicitlyAttribute"/>.
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Itself = 1,
        /// <summary>Members of the entity marked with the attribute are considered used.</summary>
        Members = 2,
        /// <summary>The entity marked with the attribute and all its members are considered used.</summary>
        WithMembers = Itself | Members
    }
}
