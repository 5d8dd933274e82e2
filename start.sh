#!/bin/sh
# ./start.sh: builds the program (NCS36510) and runs it under Mono against the board stand-in.
#
# Usage: ./start.sh [board options...]
#   Board options go to stubs/board/board.py after these defaults (a later option wins, a later
#   --trim of the same type replaces the default):
#     --mac-address 0x0123456789ABCDEF --channel 11
#     --trim 0=0123456789ABCDEF --trim 1=00000004 --trim 2=00000006 --trim 3=00000000 --trim 4=00000002
#   Environment: RUN_DIR (default ./run: the program's working directory, the links COM7/COM8 and
#   the board's state files), SKIP_BUILD=1 (use the shim and exe already built).
# Steps: gcc stubs/ptyshim -> stubs/ptyshim/bin/libptyshim.so; dotnet build of
# NCS36510/NCS36510.csproj; stubs/board/start.sh RUN_DIR; Xvfb :99 when DISPLAY is unset
# (an Xvfb already serving :99 is used as it is); then, in RUN_DIR,
#   LD_PRELOAD=stubs/ptyshim/bin/libptyshim.so MONO_IOMAP=all mono NCS36510/bin/Debug/net48/NCS36510.exe
# When the program ends (or on INT/TERM, which also end it) the board, and an Xvfb started
# here, are stopped.
# Exit status: the program's.
set -eu
root=$(cd "$(dirname "$0")" && pwd)
run=${RUN_DIR:-$root/run}
shim_dir=$root/stubs/ptyshim/bin
shim=$shim_dir/libptyshim.so
exe=$root/NCS36510/bin/Debug/net48/NCS36510.exe

if [ "${SKIP_BUILD:-0}" != 1 ]; then
    mkdir -p "$shim_dir"
    gcc -shared -fPIC -o "$shim" "$root/stubs/ptyshim/ptyshim.c" -ldl
    dotnet build "$root/NCS36510/NCS36510.csproj"
fi
for f in "$shim" "$exe"; do
    [ -f "$f" ] || { echo "start.sh: missing $f (build it, or run without SKIP_BUILD=1)" >&2; exit 1; }
done

mkdir -p "$run"
run=$(cd "$run" && pwd)
xvfb_pid=
prog=
cleanup() {
    if [ -n "$prog" ]; then kill "$prog" 2>/dev/null || true; fi
    "$root/stubs/board/stop.sh" "$run"
    if [ -n "$xvfb_pid" ]; then kill "$xvfb_pid" 2>/dev/null || true; fi
}
trap cleanup EXIT
trap 'exit 130' INT
trap 'exit 143' TERM

"$root/stubs/board/start.sh" "$run" --mac-address 0x0123456789ABCDEF --channel 11 \
    --trim 0=0123456789ABCDEF --trim 1=00000004 --trim 2=00000006 --trim 3=00000000 --trim 4=00000002 \
    "$@"

if [ -z "${DISPLAY:-}" ]; then
    lock_pid=$(cat /tmp/.X99-lock 2>/dev/null | tr -d ' ' || true)
    if [ -z "$lock_pid" ] || ! kill -0 "$lock_pid" 2>/dev/null; then
        Xvfb :99 -nolisten tcp -screen 0 1280x1024x24 </dev/null >"$run/xvfb.log" 2>&1 &
        xvfb_pid=$!
        n=0
        while [ ! -e /tmp/.X11-unix/X99 ]; do
            n=$((n + 1))
            if [ $n -gt 100 ] || ! kill -0 "$xvfb_pid" 2>/dev/null; then
                echo "start.sh: Xvfb :99 did not start (see $run/xvfb.log)" >&2
                exit 1
            fi
            sleep 0.1
        done
    fi
    export DISPLAY=:99
fi

cd "$run"
# In the background so that a signal to this script is handled at once (cleanup ends it).
LD_PRELOAD="$shim" MONO_IOMAP=all mono "$exe" &
prog=$!
rc=0
wait "$prog" || rc=$?
prog=
exit $rc
