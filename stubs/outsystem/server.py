#!/usr/bin/env python3
"""Stand-in for the OutSystem shop API (an Odoo JSON-RPC front) that OutSystemManager calls.

Usage: server.py [port=5103]; the api_key it accepts comes from OUTSYSTEM_API_KEY (default
"dev-outsystem-key"). Listens on 127.0.0.1. The paths are Domain + AuthUrl/ProductUrl/InvoiceUrl
of the OutSystem row: any POST path ending in /auth, /product(s) or /invoice(s) is served.
- auth: body {"api_key": "<key>"}; answers {"jsonrpc":"2.0","id":null,"result":{"success":true,
  "status":200,"result":"<token>"}} (OdooApiResponseAuth), 401 on a wrong key.
- product / invoice: require "Authorization: Bearer <token>" from auth (401 otherwise) and answer
  {"jsonrpc":"2.0","id":null,"result":{"success":true,"status":201,"result":{"product_id":N}}}
  (invoice_id for invoices); a product whose default_code or api_id, or an invoice whose api_id,
  was sent before gets status 409 with the id it already has. A product without name or
  default_code, or an invoice without api_id or lines, gets status 400.
Every request is appended as one JSON line to data/received.jsonl; GET /_received returns them.
"""
import json, os, secrets, sys, time
from http.server import ThreadingHTTPServer
sys.path.insert(0, os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "outside"))
from jsonhttp import JsonHandler, lock, rpc

PORT = int(sys.argv[1]) if len(sys.argv) > 1 else 5103
API_KEY = os.environ.get("OUTSYSTEM_API_KEY", "dev-outsystem-key")
DATA = os.path.join(os.path.dirname(os.path.abspath(__file__)), "data")
LOG = os.path.join(DATA, "received.jsonl")
KINDS = {"auth": "auth", "product": "product", "products": "product",
         "invoice": "invoice", "invoices": "invoice"}
KEYS = {"product": ("default_code", "api_id"), "invoice": ("api_id",)}
REQUIRED = {"product": ("name", "default_code"), "invoice": ("api_id", "lines")}
tokens = set()
last_id = {}
known = {}  # (kind, field, value) -> id


def remember(kind, body, new_id):
    last_id[kind] = max(last_id.get(kind, 0), new_id)
    for field in KEYS[kind]:
        if body.get(field) not in (None, ""):
            known[(kind, field, str(body[field]))] = new_id


def load():
    """Carry what the shop already holds (kept in the log) over a restart."""
    if os.path.exists(LOG):
        with open(LOG, encoding="utf-8") as f:
            for line in f:
                rec = json.loads(line)
                if rec.get("created"):
                    remember(rec["kind"], rec["body"], rec["id"])


class Handler(JsonHandler):
    log = LOG

    def do_POST(self):
        kind = KINDS.get(self.path.split("?")[0].rstrip("/").rsplit("/", 1)[-1].lower())
        body = self.read_json()
        if kind is None:
            return self.send_json(404, rpc({"success": False, "status": 404, "message": "unknown path"}))
        auth = self.headers.get("Authorization", "")
        rec = {"time": time.strftime("%Y-%m-%dT%H:%M:%S"), "path": self.path, "kind": kind, "body": body}
        with lock:
            if kind == "auth":
                if not isinstance(body, dict) or body.get("api_key") != API_KEY:
                    status, reply = 401, rpc({"success": False, "status": 401, "error": "unauthorized",
                                              "message": "invalid api_key"})
                else:
                    token = secrets.token_hex(16)
                    tokens.add(token)
                    status, reply = 200, rpc({"success": True, "status": 200, "result": token})
            elif not (auth.startswith("Bearer ") and auth[7:] in tokens):
                status, reply = 401, rpc({"success": False, "status": 401, "error": "unauthorized",
                                          "message": "invalid or missing token"})
            elif not isinstance(body, dict) or any(body.get(f) in (None, "", []) for f in REQUIRED[kind]):
                status, reply = 200, rpc({"success": False, "status": 400, "error": "bad request",
                                          "message": "required: " + ", ".join(REQUIRED[kind])})
            else:
                status = 200
                old = next((known[(kind, f, str(body[f]))] for f in KEYS[kind]
                            if (kind, f, str(body.get(f))) in known), None)
                if old is not None:
                    rec["id"] = old
                    reply = rpc({"success": False, "status": 409, "error": "duplicate",
                                 "message": f"{kind} already exists with id {old}",
                                 "result": {kind + "_id": old}})
                else:
                    rec["id"] = last_id.get(kind, 0) + 1
                    rec["created"] = True
                    remember(kind, body, rec["id"])
                    reply = rpc({"success": True, "status": 201, "message": kind + " created",
                                 "result": {kind + "_id": rec["id"]}})
            rec["status"] = reply["result"].get("status", status)
            with open(LOG, "a", encoding="utf-8") as f:
                f.write(json.dumps(rec) + "\n")
        self.send_json(status, reply)


if __name__ == "__main__":
    os.makedirs(DATA, exist_ok=True)
    load()
    print(f"outsystem stand-in on 127.0.0.1:{PORT}", flush=True)
    ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
