#!/bin/sh
# stubs/board/stop.sh: stops the evaluation-board stand-in that stubs/board/start.sh started.
#
# Usage: stubs/board/stop.sh DIR
# Stops the socat and board.py pids listed in DIR/board.pids (stubs/stop-pids.sh); removes
# DIR/board.pids, DIR/ready and the links COM7, COM8, .board-mac, .board-phy. The state files
# stay for comparison.
set -u
if [ $# -ne 1 ]; then
    echo "usage: $0 DIR" >&2
    exit 2
fi
dir=$1
exec "$(dirname "$0")/../stop-pids.sh" "$dir/board.pids" 'socat|board\.py' \
    "$dir/ready" "$dir/COM7" "$dir/COM8" "$dir/.board-mac" "$dir/.board-phy"
