using System.Collections.Generic;

namespace CentralServer
{
	/// <summary>
	/// A storage of a server that recordings go to.
	/// </summary>
	public class ServerStorage : CSObject
	{
		public ServerStorage() : base(CSObjectTypes.ServerStorage)
		{
		}

		public string Title { get; set; }

		public int ServerId { get; set; }
	}

	/// <summary>
	/// A database outside the central server.
	/// </summary>
	public class ExternalDatabase : CSObject
	{
		public ExternalDatabase() : base(CSObjectTypes.ExternalDatabase)
		{
		}

		public string Title { get; set; }

		public bool IsEnabled { get; set; }
	}

	/// <summary>
	/// The system wide policies.
	/// </summary>
	public class Policies : CSObject
	{
		public Policies() : base(CSObjectTypes.Policies)
		{
		}

		public AuthServiceConfiguration AuthServiceConfiguration { get; set; } = new AuthServiceConfiguration();

		public AuthServiceConfiguration GetAuthServiceConfiguration() => AuthServiceConfiguration;
	}

	/// <summary>
	/// The policy of the authentication service (two-factor authentication).
	/// </summary>
	public class AuthServiceConfiguration
	{
		public bool Enabled { get; set; }
	}

	/// <summary>
	/// A GSM modem that sends SMS.
	/// </summary>
	public class GsmModem : CSResource
	{
		public enum SmsModes
		{
			Pdu,
			Text
		}

		public enum SmsEncodings
		{
			Ascii,
			Ucs2
		}

		public GsmModem() : base(CSObjectTypes.GsmModem)
		{
		}

		public int ServerId { get; set; }
	}

	/// <summary>
	/// A device model the server knows, with its driver.
	/// </summary>
	public class DeviceModel : CSObject
	{
		public DeviceModel() : base(CSObjectTypes.DeviceModel)
		{
		}

		public string Title { get; set; }
		public string DriverData { get; set; }
		public string Vendor { get; set; }
		public string ModelName { get; set; }
		public int ChannelCount { get; set; }
		public int LicenseChannelCount { get; set; }
		public DeviceModelCapabilities Capabilities { get; set; }
		public Dictionary<string, string> DataDict { get; set; } = new Dictionary<string, string>();
		public int Priority { get; set; }
		public int LicenseId { get; set; }
	}

	/// <summary>
	/// A VCA counter of a channel.
	/// </summary>
	public class ChannelVcaCounter
	{
	}

	public class IdTitlePair
	{
		public int Id { get; set; }
		public string Title { get; set; }
	}

	public class TitleIdPair
	{
		public string Title { get; set; }
		public int Id { get; set; }
	}
}
