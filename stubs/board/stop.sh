#!/bin/sh
# stubs/board/stop.sh: stops the evaluation-board stand-in that stubs/board/start.sh started.
#
# Usage: stubs/board/stop.sh DIR
# Sends TERM to the pids listed in DIR/board.pids (only those still running socat or
# board.py), waits up to 3 s, then KILL; removes DIR/board.pids, DIR/ready and the links
# COM7, COM8, .board-mac, .board-phy. The state files stay for comparison.
set -u
if [ $# -ne 1 ]; then
    echo "usage: $0 DIR" >&2
    exit 2
fi
dir=$1
pids=""
if [ -f "$dir/board.pids" ]; then
    for pid in $(cat "$dir/board.pids"); do
        if cat "/proc/$pid/cmdline" 2>/dev/null | tr '\0' ' ' | grep -Eq 'socat|board\.py'; then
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
rm -f "$dir/board.pids" "$dir/ready" "$dir/COM7" "$dir/COM8" "$dir/.board-mac" "$dir/.board-phy"
exit 0
