// Stand-in for the Restifizer REST client library: its error type.
namespace Restifizer
{
    public class RestifizerError
    {
        public int status;
        public string message;

        public RestifizerError(int status = 0, string message = null) { this.status = status; this.message = message; }
    }
}
