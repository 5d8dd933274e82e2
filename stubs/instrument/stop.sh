#!/bin/sh
# stubs/instrument/stop.sh: stops the SCPI instrument stand-in that stubs/instrument/start.sh
# started.
#
# Usage: stubs/instrument/stop.sh DIR
# Stops the socat and instrument.py pids listed in DIR/instrument.pids (stubs/stop-pids.sh);
# removes DIR/instrument.pids, DIR/ready and the links INSTR, .instrument. The state files stay.
set -u
if [ $# -ne 1 ]; then
    echo "usage: $0 DIR" >&2
    exit 2
fi
dir=$1
exec "$(dirname "$0")/../stop-pids.sh" "$dir/instrument.pids" 'socat|instrument\.py' \
    "$dir/ready" "$dir/INSTR" "$dir/.instrument"
