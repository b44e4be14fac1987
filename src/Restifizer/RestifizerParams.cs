/*
 * Declares an interface supplying client id, client secret, access token and request key strings.
 */
using HTTP;

namespace Restifizer
{
    public interface RestifizerParams
    {
        string GetClientId();
        string GetClientSecret();
        string GetAccessToken();
        string GetRequestKey();
    }
}
