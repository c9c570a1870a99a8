#!/usr/bin/env bash
# PostgreSQL stand-in for the product's SQL Server database: a cluster of Debian's PostgreSQL (15) run
# as the postgres OS user, listening on 127.0.0.1 only, at the port and with the password of user
# postgres that 002_Cyvato/appsettings.Development.json (DevelopmentConnection) names. The program
# makes its databases and schema itself. Idempotent: a server that already answers is left running.
set -euo pipefail
ROOT="$(cd "$(dirname "$0")/../.." && pwd)"
BIN="${PG_BIN:-$(ls -d /usr/lib/postgresql/*/bin 2>/dev/null | sort -V | tail -n 1)}"
DATA="${PG_DATA:-/tmp/cyvato-postgres}"
read -r PORT PASSWORD < <(python3 - "$ROOT/002_Cyvato/appsettings.Development.json" <<'PY'
import json, sys
conn = json.load(open(sys.argv[1]))["ConnectionStrings"]["DevelopmentConnection"]
parts = dict(p.split("=", 1) for p in conn.split(";") if p)
print(parts.get("Port", "5432"), parts["Password"])
PY
)

as_postgres() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }

if ! "$BIN/pg_isready" -q -h 127.0.0.1 -p "$PORT"; then
    if [ ! -s "$DATA/PG_VERSION" ]; then
        mkdir -p "$DATA"
        [ "$(id -u)" = 0 ] && chown postgres:postgres "$DATA"
        chmod 700 "$DATA"
        pwfile="$(mktemp)"
        printf '%s\n' "$PASSWORD" > "$pwfile"
        [ "$(id -u)" = 0 ] && chown postgres "$pwfile"
        as_postgres "$BIN/initdb" -D "$DATA" -U postgres -A scram-sha-256 --pwfile="$pwfile" -E UTF8 --locale=C.UTF-8 >/dev/null
        rm -f "$pwfile"
    fi
    as_postgres "$BIN/pg_ctl" -D "$DATA" -l "$DATA/server.log" -w -t 60 \
        -o "-c listen_addresses=127.0.0.1 -p $PORT -k $DATA" start >/dev/null
fi
echo "postgres: 127.0.0.1:$PORT"
