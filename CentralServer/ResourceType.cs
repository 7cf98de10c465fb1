namespace CentralServer
{
	/// <summary>
	/// The type of a resource; a value equals the value of the object's <see cref="CSObjectTypes"/>.
	/// </summary>
	public enum ResourceType
	{
		РМК = CSObjectTypes.Server,
		КаналУстройства = CSObjectTypes.DeviceChannel,
		УсловиеСобытия = CSObjectTypes.EventCondition,
		ПрограммныйСчетчик = CSObjectTypes.Counter,
		СчетчикВИ = CSObjectTypes.VcaCounter,
		Индикатор = CSObjectTypes.Indicator,
		Источник = CSObjectTypes.DataSource,
		КонфигурацияOPCКлиентаDA = CSObjectTypes.OpcClientConfig,
		Переменная = CSObjectTypes.Variable,
		КонфигурацияСКУД = CSObjectTypes.AccessControlConfig,
		НастройкаДвери = CSObjectTypes.DoorConfig,
		GSMМодем = CSObjectTypes.GsmModem,
		MQTTКлиент = CSObjectTypes.MqttClient,
		ПредопределенныйКЭММодем = CSObjectTypes.ModbusClient,

		// inputs and outputs of a device, they are no configuration object of their own
		ControlInput = 1001,
		ControlOutput = 1002,
		SystemInput = 1003,
		SystemOutput = 1004,
	}
}
