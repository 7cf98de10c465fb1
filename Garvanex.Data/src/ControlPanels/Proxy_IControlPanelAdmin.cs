using System;
using Ri.Rpc.Managed;

namespace ControlPanels;

/// <summary>
/// A client proxy for IControlPanelAdmin. It wraps the RPC interface proxy it is given.
/// </summary>
public class Proxy_IControlPanelAdmin : IControlPanelAdmin
{
    /// <summary>
    /// CreateProxy asks the core for the remote proxy under this id within the given group, so this
    /// value is what identifies the interface remotely.
    /// </summary>
    public static readonly Guid InterfaceId = new Guid("3f0c6e2a-9d41-4b7e-a6c5-52d8e1b07f93");
    public static IControlPanelAdmin CreateProxy(Guid groupGuid, IRpcRemoteCore core) => new Proxy_IControlPanelAdmin(core.GetRemoteProxy(groupGuid, InterfaceId));

    private IInterfaceProxy _proxy;

    public Proxy_IControlPanelAdmin(IInterfaceProxy proxy)
    {
        _proxy = proxy;
    }
}
