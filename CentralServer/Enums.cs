namespace CentralServer
{
	/// <summary>
	/// The database an object is kept in.
	/// </summary>
	public enum DatabaseType
	{
		Config,
		Status,
		Property
	}

	public enum RequestOperationType
	{
		Create,
		Update,
		Delete,
		CREATE = Create,
		UPDATE = Update
	}

	/// <summary>
	/// Result codes of the server that are no error.
	/// </summary>
	public enum Responses
	{
		SUCCEEDED = 0,
		FINISHED = 1,
		RETRY_REQUEST = 2
	}

	public enum ActionTypes
	{
		SetStateControl,
		RegisterAlarm,
		UnregisterAlarm,
		VideoShare,
		CameraRecording
	}

	public enum LicenseTypes
	{
		Unknown,
		Free,
		Standalone,
		Global
	}

	/// <summary>
	/// The permissions of a user on a resource; a value is the number of its bit in <see cref="Flags{T}"/>.
	/// </summary>
	public enum UserPermissions
	{
	}

	[System.Flags]
	public enum DeviceModelCapabilities
	{
	}

	public enum ModelLicenses
	{
	}

	public enum SharedChannelTypes
	{
	}

	public enum EncryptionCipher
	{
		None,
		AES128,
		AES256
	}

	public enum MqttProtocolVersion
	{
		v311,
		v500
	}

	public enum MqttSslProtocolVersion
	{
		None,
		TLS1_1,
		TLS1_2,
		TLS1_3
	}

	public enum MqttClientWillQoS
	{
		AtMostOnce,
		AtLeastOnce,
		ExactlyOnce
	}

	public enum UserTypeManaged
	{
		Internal,
		Ldap,
		OpenIdConnect
	}

	public enum ModbusDataModel
	{
		Coils,
		DiscreteInput,
		InputRegister,
		HoldingRegister
	}

	public enum StorageDirectoryWritingMode
	{
		Regular,
		TxF
	}

	// the kinds of values in audit records
	public enum UserConnectionTypes
	{
	}

	public enum AdminPermissions
	{
	}

	public enum GlobalUserPermissions
	{
	}

	public enum AccessControlDoorActionCodes
	{
	}

	public enum FailoverServerStatus
	{
	}

	public enum RecordingStreamTypes
	{
	}

	public enum EventTypes
	{
	}

	public enum EraserOperationType
	{
	}

	public enum BackupFileGroup
	{
	}
}
