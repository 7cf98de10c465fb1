namespace Garvanex.D2D
{
    /// <summary>
    /// Номера битов состояния элемента системы контроля доступа.
    /// </summary>
    public enum AccessControlStatusBitIndexes
    {
        /// <summary>
        /// These values are bit positions, not masks. DoorUnlocked tests mask 8.
        /// </summary>
        DoorClosed = 0,
        DoorOpened = 1,
        DoorLocked = 2,
        DoorUnlocked = 3,
    }
}
