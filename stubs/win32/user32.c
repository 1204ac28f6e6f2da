/*
 * Stand-in for the Windows user32.dll window functions the programs reach on Linux. Windows Forms
 * on Mono draws its own X11 windows, which no Win32 window handle names, so these answer as the
 * Windows functions do when they find no window: FindWindow returns NULL, the functions taking a
 * window handle return FALSE with ERROR_INVALID_WINDOW_HANDLE (read through errno by Mono's
 * SetLastError).
 */
#include <errno.h>
#include <stddef.h>
#include <stdint.h>

#define ERROR_INVALID_WINDOW_HANDLE 1400

typedef int BOOL;
typedef void *HWND;

HWND FindWindow(const char *className, const char *windowName)
{
    (void)className;
    (void)windowName;
    errno = 0;
    return NULL;
}

HWND FindWindowA(const char *className, const char *windowName)
{
    return FindWindow(className, windowName);
}

BOOL IsIconic(HWND window)
{
    (void)window;
    errno = ERROR_INVALID_WINDOW_HANDLE;
    return 0;
}

BOOL ShowWindow(HWND window, int command)
{
    (void)window;
    (void)command;
    errno = ERROR_INVALID_WINDOW_HANDLE;
    return 0;
}

BOOL SetForegroundWindow(HWND window)
{
    (void)window;
    errno = ERROR_INVALID_WINDOW_HANDLE;
    return 0;
}

/* Messages to a window: no Win32 window exists, so nothing receives them. */
long SendMessage(HWND window, unsigned message, intptr_t wParam, intptr_t lParam)
{
    (void)window;
    (void)message;
    (void)wParam;
    (void)lParam;
    errno = ERROR_INVALID_WINDOW_HANDLE;
    return 0;
}

long SendMessageTimeout(HWND window, unsigned message, intptr_t wParam, intptr_t lParam,
                        unsigned flags, unsigned timeout, intptr_t *result)
{
    (void)message;
    (void)wParam;
    (void)lParam;
    (void)flags;
    (void)timeout;
    if (result != NULL)
        *result = 0;
    errno = ERROR_INVALID_WINDOW_HANDLE;
    (void)window;
    return 0;
}

/*
 * Synthesized mouse input goes into the Win32 input queue; Windows Forms on Mono reads X11 events,
 * so there is no queue here that a synthesized button event could reach.
 */
void mouse_event(unsigned flags, unsigned dx, unsigned dy, unsigned data, uintptr_t extraInfo)
{
    (void)flags;
    (void)dx;
    (void)dy;
    (void)data;
    (void)extraInfo;
}
