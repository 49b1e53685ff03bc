#!/usr/bin/env bash
# Starts the program in demo mode (no unit attached), building it first if needed.
# Arguments go to the program, e.g. ./start.sh GO
set -euo pipefail
cd "$(dirname "$0")"
[ -f bin/Debug/net48/MSO1800.exe ] || dotnet build -v q MSO1800.csproj
bash stubs/build.sh
export MONO_IOMAP=all LD_LIBRARY_PATH=$PWD/stubs/build
if [ -z "${DISPLAY:-}" ]; then
    exec xvfb-run -a -s "-screen 0 1400x900x24" mono bin/Debug/net48/MSO1800.exe "$@"
fi
exec mono bin/Debug/net48/MSO1800.exe "$@"
