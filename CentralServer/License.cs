using System;

namespace CentralServer
{
	public class License
	{
		public LicenseTypes Type { get; set; }
		public DateTime? ExpirationDate { get; set; }
		public bool IsSubscriptionEnabled { get; set; }
	}

	/// <summary>
	/// An error the central server answered.
	/// </summary>
	public class CSException : Exception
	{
		public CSException(int errorCode) : base(GetErrorMessage(errorCode))
		{
			ErrorCode = errorCode;
		}

		public int ErrorCode { get; }

		public static string GetErrorMessage(int code) => GetErrorMessage(code, false);

		public static string GetErrorMessage(int code, bool hex)
		{
			return hex ? $"Server error 0x{code:X8}" : $"Server error {code}";
		}
	}

	/// <summary>
	/// Ids of the objects every central server has.
	/// </summary>
	public static class BuiltInResources
	{
		public const int CenralServerId = 1;
		public const int AdminUserId = 2;
		public const int AdminstratorsGroupId = 3;
		public const int AnonymousUserId = 4;
		public const int DefaultStorageId = 5;
		public const int DisabledStorageId = 6;
		public const int FallbackStorageId = 7;
		public const int ReadOnlyStorageId = 8;
		public const int GlobalEventId = 42;
		public const int UserButtonEventId = 51;
	}

	public static class Specification
	{
		/// <summary>
		/// Ids up to this one belong to objects of the system.
		/// </summary>
		public const int LastSystemObjectId = 1000;
	}
}
