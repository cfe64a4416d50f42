/*
 * Outcomes of a connection test. Undefined is -1, so Ok is 0 and each failure code counts up from
 * 1.
 */
namespace ConnectionTesting
{
    internal enum ConnectionTestResult
    {
        testConnectionResultUndefined = -1,
        testConnectionResultOk,
        testConnectionResultProxyConnectFailed,
        testConnectionResultProxyAuthorizationFailed,
        testConnectionResultServerConnectFailed,
        testConnectionResultUnknownError
    }
}
