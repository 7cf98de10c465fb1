/*
 * Response-header outcome; any value but OK, which is 0, makes RequestSerializer throw.
 */
namespace Ri.Rpc.Managed;

public enum RpcErrorCode
{
    OK = 0,
    BadInterface,
    BadInterfaceMethod,
    MethodSignatureMismatch,
    CallFailure,
}
