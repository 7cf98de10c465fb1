/*
 * Names the keys that mark device model features; DeviceModelWrapper reads DevicePort as a port
 * number and treats the mere presence of DeviceNoLoginName as true.
 */
namespace Garvanex.Data; 

public static class DeviceModelFeature {
  public static readonly string ChannelEdge            = "Channel_Edge";
  public static readonly string ChannelOnvif           = "Channel_Onvif";
  public static readonly string ChannelRtsp            = "Channel_Rtsp";
  public static readonly string ChannelVideoFile       = "Channel_VideoFile";
  public static readonly string ChannelWebPage         = "Channel_WebPage";
  public static readonly string ChannelCrossLink       = "Channel_CrossLink";
  public static readonly string ChannelVnc             = "Channel_Vnc";
  public static readonly string ChannelEvents          = "Channel_Events";
  /// <summary>
  /// Its value in a model's data dictionary is parsed as an integer; GetDefaultPort falls back to
  /// 80 when it is absent or not a number.
  /// </summary>
  public static readonly string DevicePort             = "Device_Port";
  public static readonly string DeviceOnvif            = "Device_Onvif";
  /// <summary>
  /// Only its presence as a key matters; the value is never read.
  /// </summary>
  public static readonly string DeviceNoLoginName      = "Device_NoLoginName";
  public static readonly string ChannelReplication     = "Channel_Replication";
  public static readonly string ChannelFileBasedReplication     = "Channel_FileBasedReplication";
  public static readonly string DevicePlugins          = "Device_Plugins";
  public static readonly string DeviceMobotixVaxAlprOnvifPlugin = "Device_MobotixVaxAlprOnvifPlugin";
  public static readonly string DevicePanasonicAiRelayMapping = "Device_PanasonicAiRelayMapping";
}
