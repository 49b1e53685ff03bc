#!/usr/bin/env bash
# Installs what the build and the tests need (Debian packages), builds, and runs the tests
# under Xvfb with Mono.
set -euo pipefail
cd "$(dirname "$0")"
SUDO=""
[ "$(id -u)" = 0 ] || SUDO=sudo
$SUDO apt-get update -qq
$SUDO env DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete xvfb xauth xdotool gcc python3 >/dev/null
bash stubs/build.sh
export MONO_IOMAP=all LD_LIBRARY_PATH=$PWD/stubs/build LD_PRELOAD=$PWD/stubs/build/libmodemshim.so
# The unit tests make the registry entries of a stand-in unit: a private registry keeps them
# from other processes.
export MONO_REGISTRY_PATH=$(mktemp -d)
xvfb-run -a -s "-screen 0 1400x900x24" dotnet test tests/MSO1800.Tests.csproj
