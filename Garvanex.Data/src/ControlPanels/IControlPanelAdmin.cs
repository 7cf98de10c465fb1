namespace ControlPanels
{
    /// <summary>
    /// The control panel administration service of the server, reached over RPC.
    /// </summary>
    public interface IControlPanelAdmin
    {
    }
}
