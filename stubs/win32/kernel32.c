/*
 * Stand-in for the Windows kernel32.dll functions the programs reach on Linux (Mono maps
 * kernel32.dll onto itself, so a program reaches this file through a dllmap in its .exe.config,
 * or in the .dll.config of the library that declares the import).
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

/*
 * Ownership of a mutex (WaitForSingleObject, ReleaseMutex): an exclusive flock on a second file
 * beside the handle's lock file, opened per handle, so the kernel frees it when its owner ends as
 * Windows abandons a dead owner's mutex. A handle that owns the mutex may take it again; each take
 * needs its own ReleaseMutex.
 */
#define WAIT_OBJECT_0 0u
#define WAIT_TIMEOUT 258u
#define WAIT_FAILED 0xFFFFFFFFu
#define INFINITE 0xFFFFFFFFu
#define ERROR_INVALID_HANDLE 6
#define ERROR_NOT_OWNER 288
#define MAX_HANDLES 4096

static int owner_fd[MAX_HANDLES];
static unsigned owner_count[MAX_HANDLES];

static int handle_fd(HANDLE handle)
{
    intptr_t fd = (intptr_t)handle - 1;
    if (handle == NULL || fd < 0 || fd >= MAX_HANDLES) {
        errno = ERROR_INVALID_HANDLE;
        return -1;
    }
    return (int)fd;
}

/* Opens the owner file of the handle's lock file, once per handle. */
static int open_owner(int fd)
{
    char link[64], path[4096 + 8];
    ssize_t n;

    if (owner_fd[fd] > 0)
        return owner_fd[fd];
    snprintf(link, sizeof(link), "/proc/self/fd/%d", fd);
    n = readlink(link, path, 4096);
    if (n < 0)
        return -1;
    path[n] = '\0';
    strcat(path, ".owner");
    owner_fd[fd] = open(path, O_RDWR | O_CREAT | O_CLOEXEC, 0600);
    return owner_fd[fd];
}

unsigned WaitForSingleObject(HANDLE handle, unsigned milliseconds)
{
    int fd = handle_fd(handle), ofd;
    unsigned waited = 0;

    if (fd < 0)
        return WAIT_FAILED;
    if (owner_count[fd] > 0) {
        owner_count[fd]++;
        errno = ERROR_SUCCESS;
        return WAIT_OBJECT_0;
    }
    ofd = open_owner(fd);
    if (ofd < 0)
        return WAIT_FAILED;
    while (flock(ofd, LOCK_EX | LOCK_NB) != 0) {
        if (errno != EWOULDBLOCK)
            return WAIT_FAILED;
        if (milliseconds != INFINITE && waited >= milliseconds) {
            errno = ERROR_SUCCESS;
            return WAIT_TIMEOUT;
        }
        usleep(10000);
        waited += 10;
    }
    owner_count[fd] = 1;
    errno = ERROR_SUCCESS;
    return WAIT_OBJECT_0;
}

BOOL ReleaseMutex(HANDLE handle)
{
    int fd = handle_fd(handle);

    if (fd < 0)
        return 0;
    if (owner_count[fd] == 0) {
        errno = ERROR_NOT_OWNER;
        return 0;
    }
    if (--owner_count[fd] == 0)
        flock(owner_fd[fd], LOCK_UN);
    errno = ERROR_SUCCESS;
    return 1;
}

BOOL CloseHandle(HANDLE handle)
{
    int fd = handle_fd(handle);

    if (fd < 0)
        return 0;
    if (owner_fd[fd] > 0)
        close(owner_fd[fd]);
    owner_fd[fd] = 0;
    owner_count[fd] = 0;
    if (close(fd) != 0)
        return 0;
    errno = ERROR_SUCCESS;
    return 1;
}

/* Mono reads the last error from errno. */
void SetLastError(unsigned code)
{
    errno = (int)code;
}

/* A short path is the path itself here: copies it when it fits (returning its length), else
 * returns the size needed; a path that does not exist gives 0 (ERROR_FILE_NOT_FOUND). */
unsigned GetShortPathName(const char *path, char *shortPath, unsigned size)
{
    size_t n = strlen(path);

    if (access(path, F_OK) != 0) {
        errno = 2;
        return 0;
    }
    if (shortPath == NULL || n + 1 > size)
        return (unsigned)(n + 1);
    memcpy(shortPath, path, n + 1);
    return (unsigned)n;
}
