#!/usr/bin/env python3
"""Stand-in for the Odoo ERP API that OdooApiService calls (auth, customer, invoice, product).

Usage: server.py [port=5101]; the API key it accepts comes from ODOO_API_KEY (default
"dev-odoo-key"). Listens on 127.0.0.1. The paths are whatever GeneralSetting holds
(OdooAuthUrl, OdooCustomerUrl, OdooInvoiceUrl, OdooProductUrl, resolved against Odoo:BaseUrl):
any POST path ending in /auth, /customer(s), /invoice(s) or /product(s) is served.
- auth: body {"apiKey": "<key>"} (api_key also taken); answers
  {"jsonrpc":"2.0","id":null,"result":{"success":true,"result":"<token>"}}, 401 on a wrong key.
- customer/invoice/product: require "Authorization: Bearer <token>" from auth (401 otherwise),
  give each record a new id and answer {"jsonrpc":"2.0","id":null,"result":{"success":true,
  "status":201,"message":...,"result":{"id":N,"<kind>_id":N}}}.
Every request is appended as one JSON line to data/received.jsonl; GET /_received returns them.
"""
import json, os, secrets, sys, time
from http.server import ThreadingHTTPServer
sys.path.insert(0, os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "outside"))
from jsonhttp import JsonHandler, lock, rpc

PORT = int(sys.argv[1]) if len(sys.argv) > 1 else 5101
API_KEY = os.environ.get("ODOO_API_KEY", "dev-odoo-key")
DATA = os.path.join(os.path.dirname(os.path.abspath(__file__)), "data")
LOG = os.path.join(DATA, "received.jsonl")
KINDS = {"auth": "auth", "customer": "customer", "customers": "customer", "invoice": "invoice",
         "invoices": "invoice", "product": "product", "products": "product"}
tokens = set()
last_id = {}


def load():
    """Carry the ids already handed out (kept in the log) over a restart."""
    if os.path.exists(LOG):
        with open(LOG, encoding="utf-8") as f:
            for line in f:
                rec = json.loads(line)
                if rec.get("id"):
                    last_id[rec["kind"]] = max(last_id.get(rec["kind"], 0), rec["id"])


class Handler(JsonHandler):
    log = LOG

    def do_POST(self):
        kind = KINDS.get(self.path.split("?")[0].rstrip("/").rsplit("/", 1)[-1].lower())
        body = self.read_json()
        if kind is None:
            return self.send_json(404, rpc({"success": False, "status": 404, "message": "unknown path"}))
        params = body.get("params", body) if isinstance(body, dict) else {}
        auth = self.headers.get("Authorization", "")
        rec = {"time": time.strftime("%Y-%m-%dT%H:%M:%S"), "path": self.path, "kind": kind, "body": body}
        with lock:
            if kind == "auth":
                key = next((v for k, v in params.items() if k.lower() in ("apikey", "api_key")), None)
                if key != API_KEY:
                    status, reply = 401, rpc({"success": False, "status": 401, "message": "invalid api key"})
                else:
                    token = secrets.token_hex(16)
                    tokens.add(token)
                    status, reply = 200, rpc({"success": True, "result": token})
            elif not (auth.startswith("Bearer ") and auth[7:] in tokens):
                status, reply = 401, rpc({"success": False, "status": 401, "message": "invalid or missing token"})
            elif not isinstance(body, dict):
                status, reply = 400, rpc({"success": False, "status": 400, "message": "body is not a JSON object"})
            else:
                new_id = last_id[kind] = last_id.get(kind, 0) + 1
                rec["id"] = new_id
                status, reply = 200, rpc({"success": True, "status": 201, "message": kind + " created",
                                          "result": {"id": new_id, kind + "_id": new_id}})
            rec["status"] = status
            with open(LOG, "a", encoding="utf-8") as f:
                f.write(json.dumps(rec) + "\n")
        self.send_json(status, reply)


if __name__ == "__main__":
    os.makedirs(DATA, exist_ok=True)
    load()
    print(f"odoo stand-in on 127.0.0.1:{PORT}", flush=True)
    ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
