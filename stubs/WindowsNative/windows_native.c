/* Stand-in for the Windows API entry points (user32.dll, kernel32.dll) that the plug-in's
 * screens call and that Mono on Linux does not have. Windows is not here: these keep the
 * screens running, nothing more. BCF_Manager.dll.config maps the entry points here. */
#include <stdint.h>

/* The default screen DPI: the screens scale by GetDpiForWindow / 96. */
uint32_t GetDpiForWindow(void *hwnd) { (void)hwnd; return 96; }

/* There is no other top-level window to bring forward. */
int32_t SetForegroundWindow(void *hwnd) { (void)hwnd; return 1; }

/* Window messages (redraw on/off, cue banners, list item states) have no native window to go to. */
intptr_t SendMessage(void *hwnd, int32_t msg, intptr_t wparam, intptr_t lparam)
{
    (void)hwnd; (void)msg; (void)wparam; (void)lparam;
    return 0;
}

int32_t SetWindowLong(void *hwnd, int32_t index, int32_t value) { (void)hwnd; (void)index; (void)value; return 0; }

/* The process error mode: kept, and handed back as the previous one. */
static uint32_t error_mode;
uint32_t GetErrorMode(void) { return error_mode; }
uint32_t SetErrorMode(uint32_t mode) { uint32_t old = error_mode; error_mode = mode; return old; }
