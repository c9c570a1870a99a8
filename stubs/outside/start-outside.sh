#!/usr/bin/env bash
# Starts the stand-ins for the outside servers in the background, each on 127.0.0.1:
# Odoo (stubs/odoo), mail SMTP (stubs/mail), OutSystem shop (stubs/outsystem), WhatsApp gateway
# (stubs/whatsapp). A port that already answers is left alone. Waits until every port answers.
# Ports: ODOO_PORT (5101), MAIL_PORT (5102), OUTSYSTEM_PORT (5103), WHATSAPP_PORT (5104).
# Each server logs to its folder's data/server.log and keeps what it received in data/received.jsonl.
set -u
stubs="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"

answers() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }

status=0
for entry in "odoo ${ODOO_PORT:-5101}" "mail ${MAIL_PORT:-5102}" \
             "outsystem ${OUTSYSTEM_PORT:-5103}" "whatsapp ${WHATSAPP_PORT:-5104}"; do
    set -- $entry
    if answers "$2"; then
        echo "$1 stand-in: port $2 already answers"
        continue
    fi
    mkdir -p "$stubs/$1/data"
    nohup python3 "$stubs/$1/server.py" "$2" >>"$stubs/$1/data/server.log" 2>&1 </dev/null &
    for _ in $(seq 1 100); do
        answers "$2" && break
        sleep 0.1
    done
    if answers "$2"; then
        echo "$1 stand-in: started on 127.0.0.1:$2"
    else
        echo "$1 stand-in: did not answer on 127.0.0.1:$2 (see $stubs/$1/data/server.log)" >&2
        status=1
    fi
done
exit $status
