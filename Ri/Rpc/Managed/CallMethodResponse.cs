namespace Ri.Rpc.Managed;

/// <summary>
/// The header in front of the results of every call.
/// </summary>
public class CallMethodResponse
{
    public RpcErrorCode ErrorCode { get; set; }

    public string? ErrorText { get; set; }
}
