/* Stand-in for Windows' user32.dll: the two calls Localizator makes, exported under the names .NET looks up.
   This machine has no desktop window: FindWindow finds none, and SetWindowText on no window fails, as on Windows. */
#include <stddef.h>
#include <stdint.h>

void *FindWindow(const uint16_t *className, const uint16_t *windowName)
{
    (void)className;
    (void)windowName;
    return NULL;
}

int SetWindowText(void *window, const uint16_t *text)
{
    (void)text;
    return window != NULL;
}
