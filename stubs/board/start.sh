#!/bin/sh
# stubs/board/start.sh: starts the evaluation-board stand-in (board.py) on two socat
# pseudo-terminal pairs, replacing the real board's two USB serial ports.
#
# Usage: stubs/board/start.sh DIR [board.py options...]
#   e.g. stubs/board/start.sh run --mac-address 0x0123456789ABCDEF --channel 11
# Makes DIR; DIR/COM7 is the program's end of the MAC (HDLC) link and DIR/COM8 the program's
# end of the PHY (text) link (symlinks to /dev/pts/N); the board holds DIR/.board-mac and
# DIR/.board-phy. Runs board.py with --state DIR and the options given (board.py's top lists
# them and the state files). Records the pids (socat MAC, socat PHY, board) one per line in
# DIR/board.pids, and returns 0 once the board wrote DIR/ready; 1 on failure, after
# stopping what it started (logs: DIR/socat-mac.log, DIR/socat-phy.log, DIR/board.err).
# A board already recorded in DIR is stopped first. Stop with stubs/board/stop.sh DIR.
set -eu
here=$(cd "$(dirname "$0")" && pwd)
if [ $# -lt 1 ]; then
    echo "usage: $0 DIR [board options...]" >&2
    exit 2
fi
mkdir -p "$1"
dir=$(cd "$1" && pwd)
shift
[ -f "$dir/board.pids" ] && "$here/stop.sh" "$dir"
rm -f "$dir/ready" "$dir/COM7" "$dir/COM8" "$dir/.board-mac" "$dir/.board-phy"

fail() {
    echo "board start failed: $1" >&2
    for f in socat-mac.log socat-phy.log board.err; do
        [ -s "$dir/$f" ] && { echo "--- $f" >&2; tail -n 20 "$dir/$f" >&2; }
    done
    "$here/stop.sh" "$dir"
    exit 1
}

socat -d -d "pty,raw,echo=0,link=$dir/COM7" "pty,raw,echo=0,link=$dir/.board-mac" \
    </dev/null >/dev/null 2>"$dir/socat-mac.log" &
echo $! >"$dir/board.pids"
socat -d -d "pty,raw,echo=0,link=$dir/COM8" "pty,raw,echo=0,link=$dir/.board-phy" \
    </dev/null >/dev/null 2>"$dir/socat-phy.log" &
echo $! >>"$dir/board.pids"

n=0
while [ ! -e "$dir/COM7" ] || [ ! -e "$dir/.board-mac" ] || [ ! -e "$dir/COM8" ] || [ ! -e "$dir/.board-phy" ]; do
    n=$((n + 1))
    [ $n -gt 100 ] && fail "socat links did not appear in $dir"
    sleep 0.05
done

python3 "$here/board.py" --mac "$dir/.board-mac" --phy "$dir/.board-phy" --state "$dir" "$@" \
    </dev/null >/dev/null 2>"$dir/board.err" &
board=$!
echo $board >>"$dir/board.pids"

n=0
while [ ! -e "$dir/ready" ]; do
    kill -0 $board 2>/dev/null || fail "board.py exited"
    n=$((n + 1))
    [ $n -gt 200 ] && fail "board.py not ready after 10 s"
    sleep 0.05
done
exit 0
