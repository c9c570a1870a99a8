#!/usr/bin/env bash
# Starts every stand-in of stubs/ in the background and waits until each answers. Idempotent: a
# stand-in that already answers on its port is left running. Logs go to $STUBS_LOG (/tmp/cyvato-stubs).
set -euo pipefail
cd "$(dirname "$0")"
LOG="${STUBS_LOG:-/tmp/cyvato-stubs}"
mkdir -p "$LOG"

answers() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }

# start NAME PORT COMMAND...: runs COMMAND detached unless PORT answers, then waits up to 30 s for it.
start() {
    local name=$1 port=$2
    shift 2
    if ! answers "$port"; then
        setsid nohup "$@" >"$LOG/$name.log" 2>&1 < /dev/null &
        for _ in $(seq 150); do answers "$port" && break; sleep 0.2; done
    fi
    answers "$port" || { echo "stand-in $name did not answer on port $port (see $LOG/$name.log)" >&2; exit 1; }
    echo "$name: 127.0.0.1:$port"
}

bash postgres/start.sh
start signin 5100 python3 signin/server.py 5100
bash outside/start-outside.sh
