namespace CentralServer
{
	/// <summary>
	/// The type of a resource; a value equals the value of the object's <see cref="CSObjectTypes"/>.
	/// </summary>
	public enum ResourceType
	{
		/// <summary>
		/// Each cast ties a member to its CSObjectTypes value, so a resource type and an object
		/// type convert into each other with a plain cast.
		/// </summary>
		РМК = (int)CSObjectTypes.Server,
		КаналУстройства = (int)CSObjectTypes.DeviceChannel,
		УсловиеСобытия = (int)CSObjectTypes.EventCondition,
		ПрограммныйСчетчик = (int)CSObjectTypes.Counter,
		СчетчикВИ = (int)CSObjectTypes.VcaCounter,
		Индикатор = (int)CSObjectTypes.Indicator,
		Источник = (int)CSObjectTypes.DataSource,
		КонфигурацияOPCКлиентаDA = (int)CSObjectTypes.OpcClientConfig,
		Переменная = (int)CSObjectTypes.Variable,
		КонфигурацияСКУД = (int)CSObjectTypes.AccessControlConfig,
		НастройкаДвери = (int)CSObjectTypes.DoorConfig,
		GSMМодем = (int)CSObjectTypes.GsmModem,
		MQTTКлиент = (int)CSObjectTypes.MqttClient,
		ПредопределенныйКЭММодем = (int)CSObjectTypes.ModbusClient,

		// inputs and outputs of a device, they are no configuration object of their own
		ControlInput = 1001,
		/// <summary>
		/// Device inputs and outputs are numbered from 1001, apart from the CSObjectTypes values
		/// above.
		/// </summary>
		ControlOutput = 1002,
		SystemInput = 1003,
		SystemOutput = 1004,
	}
}
