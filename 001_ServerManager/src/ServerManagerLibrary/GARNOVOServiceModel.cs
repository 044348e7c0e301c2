/*
 * Holds the service name and service key strings as static read-only values.
 */
namespace ServerManagerLibrary
{
    public static class GARNOVOServiceModel
    {
        public static readonly string SERVICE_NAME = "EvriVio Server Manager 2022";
        public static readonly string SERVICE_KEY = "cbsmsrv2022";
    }
}
