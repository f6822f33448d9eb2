/* Stand-in for the Windows user32 library (libuser32.so for Mono): the calls the node's runner makes.
   There is no input device and there are no windows here. */
#include <stdint.h>

typedef struct { uint32_t cbSize; uint32_t dwTime; } LASTINPUTINFO;

/* No input device: the last input happened at tick 0. */
int GetLastInputInfo(LASTINPUTINFO *plii)
{
    if (plii == 0 || plii->cbSize != sizeof(LASTINPUTINFO))
        return 0;
    plii->dwTime = 0;
    return 1;
}

/* No windows: there is no top window. */
void *GetTopWindow(void *hWnd)
{
    (void)hWnd;
    return 0;
}
