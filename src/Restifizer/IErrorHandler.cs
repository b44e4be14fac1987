/*
 * Declares a handler contract that takes a RestifizerError and returns a bool.
 */
namespace Restifizer
{
    public interface IErrorHandler
    {
        bool onRestifizerError(RestifizerError restifizerError);
    }
}
