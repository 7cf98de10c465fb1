using System;

namespace Ri.Rpc.Managed;

/// <summary>
/// Thrown on the calling side when the response header reports an error.
/// </summary>
public class RpcException : Exception
{
    public RpcException(RpcErrorCode errorCode, string? errorText)
        : base(errorText ?? errorCode.ToString())
    {
        ErrorCode = errorCode;
    }

    public RpcErrorCode ErrorCode { get; }
}
