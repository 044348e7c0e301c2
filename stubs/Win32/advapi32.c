/* Stand-in for the service manager calls of advapi32.dll (the service's -i and -u flags, CBServiceBase), which Mono
 * does not have. Built as libadvapi32.so beside the programs, where Mono looks for "advapi32.dll" (see README,
 * "Stand-ins"). There is no Windows service manager here: it cannot be opened, as OpenSCManager answers when it
 * cannot be reached, so the code reports "Unable to open Windows Service Control Manager." and installs nothing.
 * mono-service runs the service instead (README, "Start the service and the client"). */

int OpenSCManager(const char *lpMachineName, const char *lpSCDB, int scParameter)
{
    (void)lpMachineName; (void)lpSCDB; (void)scParameter;
    return 0;
}

/* No handle is ever given out, so there is nothing to close. */
void CloseServiceHandle(int hSCObject)
{
    (void)hSCObject;
}
