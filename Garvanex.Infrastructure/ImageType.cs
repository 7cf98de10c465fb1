namespace Garvanex
{
    /// <summary>
    /// Иконки объектов и инструментов.
    /// </summary>
    public enum ImageType
    {
        // 001_GarvanexD2D
        AccessControlMap,
        CameraRotated,
        Connection,
        ControlPanel,
        CurlDataChannel,
        DataBrowser,
        Disconnected,
        DoorClosedClosed,
        DoorClosedLocked,
        DoorClosedNotClosed,
        DoorClosedUnlocked,
        DoorOpenClockwise,
        DoorOpenCounterClockwise,
        location,
        MapButton,
        MapOverlayIndicator,
        OnOff,
        SharedLayout,
        ToolTextSmall,
    }
}
