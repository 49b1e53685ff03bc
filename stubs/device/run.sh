#!/bin/bash
# Stand-in launcher (test environment only): runs the program against simulated units instead of
# the real USB oscilloscope. It builds the modem-control shim and the user32.dll stand-in into
# stubs/build/ when missing, starts stubs/device/msounit.py (one pseudo-terminal per unit), writes
# the Windows registry entries the program searches (Mono file registry in a temporary
# MONO_REGISTRY_PATH), runs the program with Mono (under xvfb-run when DISPLAY is unset) and stops
# the units when it exits.
#
#   stubs/device/run.sh [--units N] [program args...]
#
# Environment: MSOUNIT_STATE   unit state folder (EEPROM files, ports, msounit.log);
#                              default ~/.local/share/msounit
#              MSO_EXE         program to run; default bin/Debug/net48/MSO1800.exe
#              MSOUNIT_ARGS    extra msounit.py options, e.g. "--serial 1234 --dc1 300"
set -e
HERE=$(cd "$(dirname "$0")" && pwd)
ROOT=$(cd "$HERE/../.." && pwd)
BUILD="$ROOT/stubs/build"
UNITS=1
if [ "$1" = "--units" ]; then UNITS=$2; shift 2; fi
STATE=${MSOUNIT_STATE:-$HOME/.local/share/msounit}
EXE=${MSO_EXE:-bin/Debug/net48/MSO1800.exe}

mkdir -p "$STATE"
bash "$ROOT/stubs/build.sh"

REG=$(mktemp -d "${TMPDIR:-/tmp}/msoreg.XXXXXX")
rm -f "$STATE/ports"
# shellcheck disable=SC2086
python3 "$HERE/msounit.py" --state "$STATE" --units "$UNITS" --registry "$REG" $MSOUNIT_ARGS >>"$STATE/msounit.log" 2>&1 &
UNIT_PID=$!
trap 'kill "$UNIT_PID" 2>/dev/null; wait "$UNIT_PID" 2>/dev/null; rm -rf "$REG"' EXIT
trap 'exit 130' INT
trap 'exit 143' TERM
for _ in $(seq 100); do
    [ -s "$STATE/ports" ] && break
    kill -0 "$UNIT_PID" 2>/dev/null || { echo "msounit.py failed, see $STATE/msounit.log" >&2; exit 1; }
    sleep 0.1
done
[ -s "$STATE/ports" ] || { echo "msounit.py gave no ports" >&2; exit 1; }
echo "units on: $(tr '\n' ' ' <"$STATE/ports")(log: $STATE/msounit.log)" >&2

cd "$ROOT"
RUN=(env MONO_REGISTRY_PATH="$REG" MONO_IOMAP=all LD_PRELOAD="$BUILD/libmodemshim.so"
     LD_LIBRARY_PATH="$BUILD${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}" mono "$EXE" "$@")
[ -n "$DISPLAY" ] || RUN=(xvfb-run -a -s "-screen 0 1400x900x24" "${RUN[@]}")
rc=0
"${RUN[@]}" || rc=$?
exit $rc
