#!/bin/sh
# stubs/instrument/start.sh: starts the SCPI instrument stand-in (instrument.py) on a socat
# pseudo-terminal pair, replacing a real instrument's serial port.
#
# Usage: stubs/instrument/start.sh DIR VENDOR MODEL SERIAL FIRMWARE [instrument.py options...]
#   e.g. stubs/instrument/start.sh run/scope EXAMPLE SCOPE-4 0001 1.0
# Makes DIR; DIR/INSTR is the C# side's end of the link (a symlink to /dev/pts/N: give it to
# Uart as the port name), the instrument holds DIR/.instrument. Runs instrument.py with the four
# *IDN? fields, --state DIR and the options given (instrument.py's top lists them). Records the
# pids (socat, instrument) one per line in DIR/instrument.pids and returns 0 once the instrument
# wrote DIR/ready; 1 on failure, after stopping what it started (logs: DIR/socat.log,
# DIR/instrument.err). An instrument already recorded in DIR is stopped first.
# Stop with stubs/instrument/stop.sh DIR.
set -eu
here=$(cd "$(dirname "$0")" && pwd)
if [ $# -lt 5 ]; then
    echo "usage: $0 DIR VENDOR MODEL SERIAL FIRMWARE [instrument options...]" >&2
    exit 2
fi
mkdir -p "$1"
dir=$(cd "$1" && pwd)
shift
[ -f "$dir/instrument.pids" ] && "$here/stop.sh" "$dir"
rm -f "$dir/ready" "$dir/INSTR" "$dir/.instrument"

fail() {
    echo "instrument start failed: $1" >&2
    for f in socat.log instrument.err; do
        [ -s "$dir/$f" ] && { echo "--- $f" >&2; tail -n 20 "$dir/$f" >&2; }
    done
    "$here/stop.sh" "$dir"
    exit 1
}

socat -d -d "pty,raw,echo=0,link=$dir/INSTR" "pty,raw,echo=0,link=$dir/.instrument" \
    </dev/null >/dev/null 2>"$dir/socat.log" &
echo $! >"$dir/instrument.pids"

n=0
while [ ! -e "$dir/INSTR" ] || [ ! -e "$dir/.instrument" ]; do
    n=$((n + 1))
    [ $n -gt 100 ] && fail "socat links did not appear in $dir"
    sleep 0.05
done

python3 "$here/instrument.py" "$@" --pty "$dir/.instrument" --state "$dir" \
    </dev/null >/dev/null 2>"$dir/instrument.err" &
inst=$!
echo $inst >>"$dir/instrument.pids"

n=0
while [ ! -e "$dir/ready" ]; do
    kill -0 $inst 2>/dev/null || fail "instrument.py exited"
    n=$((n + 1))
    [ $n -gt 200 ] && fail "instrument.py not ready after 10 s"
    sleep 0.05
done
exit 0
