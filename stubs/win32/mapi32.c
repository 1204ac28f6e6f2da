/*
 * Stand-in for the Windows Simple MAPI library MAPI32.DLL (MAPISendMail, which 010's
 * Shared.MAPI calls to open a new message of the user's mail program with a file attached).
 * On Windows this library is a stub that hands each call on to the mail program registered as the
 * default Simple MAPI provider (HKLM\Software\Clients\Mail); where none is installed the call
 * fails and no message is opened. Linux has no Simple MAPI provider, so this answers as that
 * stub does without one: MAPI_E_NOT_SUPPORTED (26), and the caller shows its own message.
 * A missing message is MAPI_E_FAILURE (2), as for any Simple MAPI implementation.
 */
#include <stddef.h>
#include <stdint.h>

#define MAPI_E_FAILURE 2
#define MAPI_E_NOT_SUPPORTED 26

typedef unsigned int ULONG;

ULONG MAPISendMail(uintptr_t session, uintptr_t uiParam, void *message, ULONG flags, ULONG reserved)
{
    (void)session;
    (void)uiParam;
    (void)flags;
    (void)reserved;
    return message == NULL ? MAPI_E_FAILURE : MAPI_E_NOT_SUPPORTED;
}
