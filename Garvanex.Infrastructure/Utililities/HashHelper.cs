namespace Garvanex.Infrastructure.Utililities
{
	/// <summary>
	/// Combines hash codes.
	/// </summary>
	public static class HashHelper
	{
		public static int GetHashCode<T1, T2>(T1 value1, T2 value2)
		{
			unchecked
			{
				return ((value1?.GetHashCode() ?? 0) * 397) ^ (value2?.GetHashCode() ?? 0);
			}
		}

		public static int GetByteArrayHashCode(byte[] bytes)
		{
			unchecked
			{
				var hash = 17;
				foreach (var b in bytes)
					hash = hash * 31 + b;
				return hash;
			}
		}
	}
}
