/*
 * Stand-in for the Windows kernel32.dll functions the programs reach on Linux (Mono maps
 * kernel32.dll onto itself, so a program reaches this file through a dllmap in its .exe.config).
 *
 * CreateMutex: a named mutex exists while any process holds a handle to it; CreateMutex reports
 * ERROR_ALREADY_EXISTS (read by the caller through Marshal.GetLastWin32Error, which Mono takes from
 * errno) when another process holds one. Here a handle is an open lock file under the temp folder
 * with a shared flock on it; the kernel drops the lock when the process ends, as Windows closes a
 * dead process's handles. Strings arrive as UTF-8.
 */
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <unistd.h>

#define ERROR_SUCCESS 0
#define ERROR_ALREADY_EXISTS 183

typedef int BOOL;
typedef void *HANDLE;

static void lock_path(const char *name, char *path, size_t size)
{
    const char *dir = getenv("TMPDIR");
    char clean[256];
    size_t i, n = 0;
    const char *slash = strrchr(name, '\\');

    if (dir == NULL || *dir == '\0')
        dir = "/tmp";
    /* "Global\" and "Local\" name the Windows session namespace: one namespace here. */
    if (slash != NULL)
        name = slash + 1;
    for (i = 0; name[i] != '\0' && n < sizeof(clean) - 1; i++)
        clean[n++] = (name[i] == '/') ? '_' : name[i];
    clean[n] = '\0';
    snprintf(path, size, "%s/win32-mutex-%u-%s", dir, (unsigned)getuid(), clean);
}

HANDLE CreateMutex(void *attributes, BOOL initialOwner, const char *name)
{
    char path[4096];
    int fd, existed = 0;

    (void)attributes;
    (void)initialOwner;
    lock_path(name, path, sizeof(path));
    fd = open(path, O_RDWR | O_CREAT | O_CLOEXEC, 0600);
    if (fd < 0)
        return NULL; /* errno tells why */

    /* Someone else holds a handle when an exclusive lock can't be had. */
    if (flock(fd, LOCK_EX | LOCK_NB) != 0)
        existed = 1;
    /* Every handle holder keeps a shared lock (downgrading our exclusive one). */
    if (flock(fd, LOCK_SH) != 0) {
        int err = errno;
        close(fd);
        errno = err;
        return NULL;
    }
    errno = existed ? ERROR_ALREADY_EXISTS : ERROR_SUCCESS;
    return (HANDLE)(intptr_t)(fd + 1);
}

HANDLE CreateMutexA(void *attributes, BOOL initialOwner, const char *name)
{
    return CreateMutex(attributes, initialOwner, name);
}
