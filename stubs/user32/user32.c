/* Stand-in (test environment only) for the Windows user32.dll function
 *     short GetKeyState(int nVirtKey)
 * which the program imports with [DllImport("user32.dll")]. Built as stubs/build/libuser32.so;
 * Mono maps "user32.dll" to libuser32.so and finds it through LD_LIBRARY_PATH. The answer comes
 * from the X server's current key map: 0x8000 (as a short) while the key is down, else 0.
 * Handled virtual keys: A-Z (0x41-0x5A), 0-9 (0x30-0x39), Shift 0x10 / 0xA0 / 0xA1,
 * Control 0x11 / 0xA2 / 0xA3, Alt 0x12 / 0xA4 / 0xA5; any other key, or no X display, gives 0.
 * libX11.so.6 is loaded with dlopen, so there is no link-time dependency.
 * Build: gcc -shared -fPIC -o libuser32.so user32.c -ldl */
#include <dlfcn.h>
#include <stddef.h>

static void *dpy;
static int tried;
static int (*query_keymap)(void *, char[32]);
static unsigned char (*keysym_to_keycode)(void *, unsigned long);

static int down(const char *map, unsigned long keysym)
{
    unsigned kc = keysym ? keysym_to_keycode(dpy, keysym) : 0;
    return kc && (map[kc >> 3] >> (kc & 7)) & 1;
}

short GetKeyState(int vk)
{
    unsigned long ks[2] = {0, 0};
    char map[32];
    if (!tried) {
        void *x11 = dlopen("libX11.so.6", RTLD_NOW | RTLD_LOCAL);
        void *(*open_display)(const char *) = x11 ? (void *(*)(const char *))dlsym(x11, "XOpenDisplay") : NULL;
        query_keymap = x11 ? (int (*)(void *, char[32]))dlsym(x11, "XQueryKeymap") : NULL;
        keysym_to_keycode = x11 ? (unsigned char (*)(void *, unsigned long))dlsym(x11, "XKeysymToKeycode") : NULL;
        dpy = open_display && query_keymap && keysym_to_keycode ? open_display(NULL) : NULL;
        tried = 1;
    }
    if (!dpy)
        return 0;
    if (vk >= 0x41 && vk <= 0x5A) ks[0] = vk + 0x20;            /* XK_a..XK_z */
    else if (vk >= 0x30 && vk <= 0x39) ks[0] = vk;              /* XK_0..XK_9 */
    else if (vk == 0x10) { ks[0] = 0xFFE1; ks[1] = 0xFFE2; }    /* Shift_L, Shift_R */
    else if (vk == 0x11) { ks[0] = 0xFFE3; ks[1] = 0xFFE4; }    /* Control_L, Control_R */
    else if (vk == 0x12) { ks[0] = 0xFFE9; ks[1] = 0xFFEA; }    /* Alt_L, Alt_R */
    else if (vk >= 0xA0 && vk <= 0xA5)                          /* left/right Shift, Control, Alt */
        ks[0] = (unsigned long[]){0xFFE1, 0xFFE2, 0xFFE3, 0xFFE4, 0xFFE9, 0xFFEA}[vk - 0xA0];
    else
        return 0;
    query_keymap(dpy, map);
    return down(map, ks[0]) || down(map, ks[1]) ? (short)0x8000 : 0;
}
