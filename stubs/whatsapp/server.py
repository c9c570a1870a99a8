#!/usr/bin/env python3
"""Stand-in for the WhatsApp gateway that WhatsAppService calls (text and file messages).

Usage: server.py [port=5104]; the account it accepts comes from WHATSAPP_MOBILE (default
"966500000000"), WHATSAPP_PASSWORD ("dev-whatsapp-pass") and WHATSAPP_INSTANCE ("dev-instance").
Listens on 127.0.0.1. Any GET path other than /_received is the stored Link; the query carries
mobile, password, instanceid, message, numbers, json, type (1 text, 2 file) and fileurl, from the
first "?" on; a link that already holds a query string is fine for both calls.
Answers {"success":true,"status":200,"message":"sent","id":N,"numbers":[...]}; 401 on a wrong
account, 400 without numbers or message (or fileurl for type 2).
Every call is appended as one JSON line to data/received.jsonl; GET /_received returns them.
"""
import json, os, re, sys, time
from http.server import ThreadingHTTPServer
from urllib.parse import parse_qsl
sys.path.insert(0, os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "outside"))
from jsonhttp import JsonHandler, lock, rpc

PORT = int(sys.argv[1]) if len(sys.argv) > 1 else 5104
ACCOUNT = {"mobile": os.environ.get("WHATSAPP_MOBILE", "966500000000"),
           "password": os.environ.get("WHATSAPP_PASSWORD", "dev-whatsapp-pass"),
           "instanceid": os.environ.get("WHATSAPP_INSTANCE", "dev-instance")}
DATA = os.path.join(os.path.dirname(os.path.abspath(__file__)), "data")
LOG = os.path.join(DATA, "received.jsonl")
last_id = 0


def load():
    global last_id
    if os.path.exists(LOG):
        with open(LOG, encoding="utf-8") as f:
            for line in f:
                last_id = max(last_id, json.loads(line).get("id") or 0)


class Handler(JsonHandler):
    log = LOG

    def do_GET(self):
        global last_id
        path, query = re.match(r"([^?]*)\??(.*)", self.path, re.S).groups()
        if path == "/_received":
            return self.send_received()
        q = dict(parse_qsl(query.replace("?", "&"), keep_blank_values=True))
        numbers = [n.strip() for n in q.get("numbers", "").split(",") if n.strip()]
        kind = "file" if q.get("type") == "2" else "text"
        rec = {"time": time.strftime("%Y-%m-%dT%H:%M:%S"), "path": path, "kind": kind,
               "mobile": q.get("mobile"), "instanceid": q.get("instanceid"), "numbers": numbers,
               "message": q.get("message"), "fileurl": q.get("fileurl"), "type": q.get("type")}
        with lock:
            if any(q.get(k, "").strip() != v for k, v in ACCOUNT.items()):
                status, reply = 401, {"success": False, "status": 401,
                                      "message": "invalid mobile, password or instanceid"}
            elif not numbers or not q.get("message") or (kind == "file" and not q.get("fileurl")):
                status, reply = 400, {"success": False, "status": 400,
                                      "message": "numbers and message (and fileurl for type 2) are required"}
            else:
                last_id += 1
                rec["id"] = last_id
                status, reply = 200, {"success": True, "status": 200, "message": "sent",
                                      "id": last_id, "numbers": numbers}
            rec["status"] = status
            with open(LOG, "a", encoding="utf-8") as f:
                f.write(json.dumps(rec, ensure_ascii=False) + "\n")
        self.send_json(status, reply)


if __name__ == "__main__":
    os.makedirs(DATA, exist_ok=True)
    load()
    print(f"whatsapp stand-in on 127.0.0.1:{PORT}", flush=True)
    ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
