namespace System.Diagnostics.CodeAnalysis
{
    // net48 has no public AllowNullAttribute (netcoreapp3.0+); the compiler only needs the name.
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property)]
    internal sealed class AllowNullAttribute : Attribute
    {
    }
}
