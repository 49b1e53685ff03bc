#!/usr/bin/env bash
# Builds the native stand-ins into stubs/build/: libuser32.so (GetKeyState from the X key map)
# and libmodemshim.so (lets Mono's SerialPort open a pseudo-terminal).
set -e
HERE=$(cd "$(dirname "$0")" && pwd)
mkdir -p "$HERE/build"
[ -f "$HERE/build/libuser32.so" ] || gcc -shared -fPIC -O2 -o "$HERE/build/libuser32.so" "$HERE/user32/user32.c" -ldl
[ -f "$HERE/build/libmodemshim.so" ] || gcc -shared -fPIC -O2 -o "$HERE/build/libmodemshim.so" "$HERE/device/modemshim.c" -ldl
