#!/bin/sh
# stubs/stop-pids.sh: stops what a stand-in's start.sh started (used by stubs/board/stop.sh and
# stubs/instrument/stop.sh).
#
# Usage: stubs/stop-pids.sh PIDFILE PATTERN [FILE...]
# Sends TERM to the pids listed in PIDFILE (only those whose command line matches the extended
# regular expression PATTERN), waits up to 3 s, then KILL; removes PIDFILE and the FILEs.
set -u
pidfile=$1
pattern=$2
shift 2
pids=""
if [ -f "$pidfile" ]; then
    for pid in $(cat "$pidfile"); do
        if tr '\0' ' ' <"/proc/$pid/cmdline" 2>/dev/null | grep -Eq "$pattern"; then
            kill "$pid" 2>/dev/null && pids="$pids $pid"
        fi
    done
fi
# running: the process exists and is not a zombie (an exited child nobody has reaped yet)
running() {
    state=$(sed -n 's/^[0-9]* (.*) \(.\) .*/\1/p' "/proc/$1/stat" 2>/dev/null)
    [ -n "$state" ] && [ "$state" != Z ]
}
n=0
for pid in $pids; do
    while running "$pid"; do
        n=$((n + 1))
        if [ $n -gt 60 ]; then
            kill -9 "$pid" 2>/dev/null
            break
        fi
        sleep 0.05
    done
done
rm -f "$pidfile" "$@"
exit 0
