/*
 * Holds the error text a failed license API call returns.
 */
namespace DalleTra
{
    public class ErrorResponse
    {
        public string error;
    }
}
