/*
 * Wraps a device model as a read-only cache object of type DeviceModel, copying the model's fields
 * into properties that only the constructors set. It answers feature questions from the copied
 * data dictionary and driver string. Its serialization, data access and parent lookup members
 * throw.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using CentralServer;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Data;

public class DeviceModelWrapper : ICSObject, ICloneable {
  /// <summary>
  /// Leaves DataDictionary, DeviceModel and the licence fields unset, so GetDefaultPort returns 80
  /// and GetNoLoginName false for such an instance.
  /// </summary>
  public DeviceModelWrapper(int id, string title, string driverData, string vendor, int channelCount, DeviceModelCapabilities capabilities) {
    Id           = id;
    Title        = title;
    DriverData   = driverData;
    Vendor       = vendor;
    ChannelCount = channelCount;
    Capabilities = capabilities;
    DatabaseType = default(DatabaseType);
  }

  /// <summary>
  /// Sets only Id; every other property keeps its default, including a null DriverData.
  /// </summary>
  public DeviceModelWrapper(int id) {
    Id = id;
  }

  public DeviceModelWrapper(DeviceModel model) {
    DeviceModel          = model;
    Id           = model.Id;
    Title        = model.Title;
    DriverData   = model.DriverData;
    Vendor       = model.Vendor;
    ChannelCount = model.ChannelCount;
    LicenseChannelCount = model.LicenseChannelCount;
    Capabilities = model.Capabilities;
    DataDictionary = model.DataDict;
    ModelName = model.ModelName;
    Priority  = model.Priority;
    LicenseId = model.LicenseId;
    DatabaseType = default(DatabaseType);
  }

  public DeviceModelCapabilities Capabilities { get; private set; }
  public int ChannelCount { get; private set; }
  public int LicenseChannelCount { get; private set; }

  public IReadOnlyDictionary<string, string> DataDictionary { get; private set; }
  public DeviceModel DeviceModel { get; private set; }
  public string DriverData { get; private set; }

  public string ModelName { get; private set; }
  public int Priority { get; private set; }
  public string Title { get; private set; }
  public string Vendor { get; private set; }
  public int LicenseId { get; private set; }

  /// <summary>
  /// Shallow copy: the clone shares the same DeviceModel and DataDictionary references.
  /// </summary>
  public object Clone() {
    return MemberwiseClone();
  }

  public void AccessToData(IObjectDataAccessor DataAccessor) {
    throw new InvalidOperationException();
  }

  public byte[] SerializeToByteArray() {
    throw new NotSupportedException();
  }

  public int GetParentResourceId() {
    throw new NotSupportedException();
  }

  public bool IsSystemObject => false;

  public DatabaseType DatabaseType { get; set; }

  public ObjectId ObjectId => new ObjectId(ObjectType, Id);

  public int Id { get; set; }

  public CSObjectTypes ObjectType => CSObjectTypes.DeviceModel;

  public int GetDefaultPort() {
    var value = DataDictionary?.GetValueOrDefault(DeviceModelFeature.DevicePort);
    // Examples: "554" gives 554, while a missing key, an empty string or "abc" gives 80.
    return !string.IsNullOrEmpty(value) && int.TryParse(value, out var result) ? result : 80;
  }

  public bool GetNoLoginName() {
    // True whenever the key exists, whatever its value; a null dictionary gives false.
    return DataDictionary?.ContainsKey(DeviceModelFeature.DeviceNoLoginName) == true;
  }

  public bool IsManagedDevice() {
    // Culture-sensitive prefix match on the driver string; IsNewOnvif is one exact value inside
    // this prefix.
    return DriverData.StartsWith(@"ManagedDevices\");
  }

  public bool IsNewOnvif() {
    return DriverData == @"ManagedDevices\Onvif";
  }

  public ModelLicenses GetModelLicenses() {
    // Casts the stored integer straight to the enum, with no check that it names a defined member.
    return (ModelLicenses)LicenseId;
  }
}
