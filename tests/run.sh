#!/usr/bin/env bash
# Builds everything and runs all tests: with the pty shim preloaded (Mono's SerialPort on socat's
# ptys) and under Xvfb when there is no display (the program's windows).
set -euo pipefail
cd "$(dirname "$0")/.."
mkdir -p stubs/ptyshim/bin
gcc -shared -fPIC -o stubs/ptyshim/bin/libptyshim.so stubs/ptyshim/ptyshim.c -ldl
if [ -z "${DISPLAY:-}" ]; then
    Xvfb :97 -nolisten tcp -screen 0 1024x768x24 >/dev/null 2>&1 &
    xvfb=$!
    trap 'kill $xvfb' EXIT
    export DISPLAY=:97
fi
dotnet build NCS36510.slnx
LD_PRELOAD=$PWD/stubs/ptyshim/bin/libptyshim.so dotnet test NCS36510.slnx --no-build
