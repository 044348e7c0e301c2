/*
 * Syslog facilities stored in a byte; the implicit values 0 to 23 follow the syslog facility
 * codes, so Local0 is 16 and Local7 is 23.
 */
namespace ServerManager.Lib.Logging
{
    public enum Facility : byte
    {
        Kern,

        User,

        Mail,

        Daemon,

        Auth,

        Syslog,

        Lpr,

        News,

        Uucp,

        Clock,

        Auth10,

        Ftp,

        Ntp,

        Auth13,

        Auth14,

        Clock15,

        Local0,

        Local1,

        Local2,

        Local3,

        Local4,

        Local5,

        Local6,

        Local7
    }
}
