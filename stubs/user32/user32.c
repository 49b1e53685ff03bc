/* Stand-in (test environment only) for the Windows user32.dll function
 *     short GetKeyState(int nVirtKey)
 * which the program imports with [DllImport("user32.dll")] to see the A, B and T keys held while
 * clicking. Built as stubs/build/libuser32.so; Mono maps "user32.dll" to libuser32.so and finds it
 * through LD_LIBRARY_PATH. The answer comes from the X server's current key map: 0x8000 (as a
 * short) while the key is down, else 0. Handled virtual keys: the letters A-Z (0x41-0x5A); any
 * other key, or no X display, gives 0.
 * libX11.so.6 is loaded with dlopen, so there is no link-time dependency.
 * Build: gcc -shared -fPIC -o libuser32.so user32.c -ldl */
#include <dlfcn.h>
#include <stddef.h>

static void *dpy;
static int tried;
static int (*query_keymap)(void *, char[32]);
static unsigned char (*keysym_to_keycode)(void *, unsigned long);

short GetKeyState(int vk)
{
    char map[32];
    unsigned kc;
    if (!tried) {
        void *x11 = dlopen("libX11.so.6", RTLD_NOW | RTLD_LOCAL);
        void *(*open_display)(const char *) = x11 ? (void *(*)(const char *))dlsym(x11, "XOpenDisplay") : NULL;
        query_keymap = x11 ? (int (*)(void *, char[32]))dlsym(x11, "XQueryKeymap") : NULL;
        keysym_to_keycode = x11 ? (unsigned char (*)(void *, unsigned long))dlsym(x11, "XKeysymToKeycode") : NULL;
        dpy = open_display && query_keymap && keysym_to_keycode ? open_display(NULL) : NULL;
        tried = 1;
    }
    if (!dpy || vk < 0x41 || vk > 0x5A)
        return 0;
    kc = keysym_to_keycode(dpy, vk + 0x20);                     /* XK_a..XK_z */
    query_keymap(dpy, map);
    return kc && (map[kc >> 3] >> (kc & 7)) & 1 ? (short)0x8000 : 0;
}
