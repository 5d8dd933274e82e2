#!/bin/sh
# stubs/instrument/stop.sh: stops the SCPI instrument stand-in that stubs/instrument/start.sh
# started.
#
# Usage: stubs/instrument/stop.sh DIR
# Sends TERM to the pids listed in DIR/instrument.pids (only those still running socat or
# instrument.py), waits up to 3 s, then KILL; removes DIR/instrument.pids, DIR/ready and the
# links INSTR, .instrument. The state files stay.
set -u
if [ $# -ne 1 ]; then
    echo "usage: $0 DIR" >&2
    exit 2
fi
dir=$1
pids=""
if [ -f "$dir/instrument.pids" ]; then
    for pid in $(cat "$dir/instrument.pids"); do
        if tr '\0' ' ' <"/proc/$pid/cmdline" 2>/dev/null | grep -Eq 'socat|instrument\.py'; then
            kill "$pid" 2>/dev/null && pids="$pids $pid"
        fi
    done
fi
n=0
for pid in $pids; do
    while kill -0 "$pid" 2>/dev/null; do
        n=$((n + 1))
        if [ $n -gt 60 ]; then
            kill -9 "$pid" 2>/dev/null
            break
        fi
        sleep 0.05
    done
done
rm -f "$dir/instrument.pids" "$dir/ready" "$dir/INSTR" "$dir/.instrument"
exit 0
