/* Stand-in for the service manager calls of advapi32.dll (the service's -i and -u flags, CBServiceBase), which Mono
 * does not have. Built as libadvapi32.so beside the programs, where Mono looks for "advapi32.dll" (see README,
 * "Stand-ins"). The service manager's store is the one Windows keeps, in Mono's registry: a service is the key
 * HKLM\SYSTEM\CurrentControlSet\Services\<name>, a folder of Mono's machine registry (MONO_REGISTRY_PATH, else
 * /etc/mono/registry; key names lower-cased, as Mono keeps them) holding values.xml. CreateService writes that key,
 * DeleteService removes it; starting, stopping and querying go through the ServiceController and WMI stand-ins
 * (stubs/ServiceController), which read the same key. Opening the manager needs write access to that registry, as it
 * needs an administrator on Windows. */
#define _XOPEN_SOURCE 700
#include <ctype.h>
#include <ftw.h>
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define MAX_HANDLES 64

/* The error of the last call that failed on this thread, for kernel32's GetLastError (the service's config maps it
 * here, ServerManagerService.exe.config): access denied, the service exists, the service does not exist. */
static __thread int last_error;

static int fail(int error)
{
    last_error = error;
    return 0;
}

int GetLastError(void)
{
    return last_error;
}

/* A handle is an index into this table plus one: the manager (empty name) or a service key's folder. */
static char *handles[MAX_HANDLES];

static int new_handle(const char *dir)
{
    for (int i = 0; i < MAX_HANDLES; i++)
        if (!handles[i]) {
            handles[i] = strdup(dir);
            return i + 1;
        }
    return 0;
}

static const char *handle_dir(int h)
{
    return h > 0 && h <= MAX_HANDLES ? handles[h - 1] : NULL;
}

/* The folder of HKLM\SYSTEM\CurrentControlSet\Services, or of one service's key under it. */
static void services_dir(char *out, size_t size, const char *name)
{
    const char *root = getenv("MONO_REGISTRY_PATH");
    int n = snprintf(out, size, "%s/LocalMachine/system/currentcontrolset/services", root ? root : "/etc/mono/registry");
    if (name && n > 0 && (size_t)n < size) {
        char *p = out + n;
        snprintf(p, size - n, "/%s", name);
        for (p++; *p; p++)
            *p = (char)tolower((unsigned char)*p);
    }
}

static int mkdirs(const char *dir)
{
    char path[4096];
    snprintf(path, sizeof path, "%s", dir);
    for (char *p = path + 1; *p; p++)
        if (*p == '/') {
            *p = 0;
            if (mkdir(path, 0755) && errno != EEXIST)
                return -1;
            *p = '/';
        }
    return mkdir(path, 0755) && errno != EEXIST ? -1 : 0;
}

static void write_string(FILE *f, const char *name, const char *value)
{
    fprintf(f, "<value name=\"%s\"\ntype=\"string\">", name);
    for (; *value; value++)
        switch (*value) {
        case '<': fputs("&lt;", f); break;
        case '>': fputs("&gt;", f); break;
        case '&': fputs("&amp;", f); break;
        default: fputc(*value, f);
        }
    fputs("</value>\n", f);
}

int OpenSCManager(const char *lpMachineName, const char *lpSCDB, int scParameter)
{
    char dir[4096];
    (void)lpSCDB; (void)scParameter;
    if (lpMachineName && *lpMachineName)
        return fail(1722); /* RPC_S_SERVER_UNAVAILABLE: no other machine's manager can be reached */
    services_dir(dir, sizeof dir, NULL);
    if (mkdirs(dir) || access(dir, W_OK))
        return fail(5);
    return new_handle("");
}

int CreateService(int hSCManager, const char *lpServiceName, const char *lpDisplayName, int dwDesiredAccess,
                  int dwServiceType, int dwStartType, int dwErrorControl, const char *lpBinaryPathName,
                  const char *lpLoadOrderGroup, int lpdwTagId, const char *lpDependencies,
                  const char *lpServiceStartName, const char *lpPassword)
{
    char dir[4096], file[4200];
    struct stat st;
    FILE *f;
    (void)dwDesiredAccess; (void)lpLoadOrderGroup; (void)lpdwTagId; (void)lpDependencies; (void)lpPassword;
    if (!handle_dir(hSCManager) || !lpServiceName || !*lpServiceName || strchr(lpServiceName, '/') || !lpBinaryPathName)
        return fail(123); /* ERROR_INVALID_NAME */
    services_dir(dir, sizeof dir, lpServiceName);
    if (stat(dir, &st) == 0)
        return fail(1073); /* ERROR_SERVICE_EXISTS */
    snprintf(file, sizeof file, "%s/values.xml", dir);
    if (mkdirs(dir) || !(f = fopen(file, "w")))
        return fail(5);
    fputs("<values>\n", f);
    fprintf(f, "<value name=\"Type\"\ntype=\"int\">%d</value>\n", dwServiceType);
    fprintf(f, "<value name=\"Start\"\ntype=\"int\">%d</value>\n", dwStartType);
    fprintf(f, "<value name=\"ErrorControl\"\ntype=\"int\">%d</value>\n", dwErrorControl);
    write_string(f, "ImagePath", lpBinaryPathName);
    write_string(f, "DisplayName", lpDisplayName ? lpDisplayName : lpServiceName);
    write_string(f, "ObjectName", lpServiceStartName ? lpServiceStartName : "LocalSystem");
    fputs("</values>\n", f);
    fclose(f);
    return new_handle(dir);
}

int OpenService(int hSCManager, const char *lpServiceName, int dwDesiredAccess)
{
    char dir[4096];
    struct stat st;
    (void)dwDesiredAccess;
    if (!handle_dir(hSCManager) || !lpServiceName || !*lpServiceName || strchr(lpServiceName, '/'))
        return fail(123);
    services_dir(dir, sizeof dir, lpServiceName);
    return stat(dir, &st) == 0 && S_ISDIR(st.st_mode) ? new_handle(dir) : fail(1060); /* ERROR_SERVICE_DOES_NOT_EXIST */
}

static int remove_entry(const char *path, const struct stat *st, int flag, struct FTW *ftw)
{
    (void)st; (void)flag; (void)ftw;
    return remove(path);
}

/* Removes the key's folder with its values, subkeys and lock file. */
int DeleteService(int hService)
{
    const char *dir = handle_dir(hService);
    if (!dir || !*dir)
        return fail(6); /* ERROR_INVALID_HANDLE */
    return nftw(dir, remove_entry, 16, FTW_DEPTH | FTW_PHYS) == 0;
}

void CloseServiceHandle(int hSCObject)
{
    if (handle_dir(hSCObject)) {
        free(handles[hSCObject - 1]);
        handles[hSCObject - 1] = NULL;
    }
}
