"""What the HTTP stand-ins of the outside servers (stubs/odoo, stubs/outsystem, stubs/whatsapp)
share: a JSON answer, the request body (sized or chunked, read as JSON), the JSON-RPC envelope, and
GET /_received, which lists the stand-in's data/received.jsonl (the file named by `log`)."""
import json, os, threading
from http.server import BaseHTTPRequestHandler

lock = threading.Lock()


def rpc(result):
    return {"jsonrpc": "2.0", "id": None, "result": result}


class JsonHandler(BaseHTTPRequestHandler):
    log = None

    def send_json(self, status, obj):
        body = json.dumps(obj).encode()
        self.send_response(status)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def read_body(self):
        # HttpClient's PostAsJsonAsync sends JsonContent chunked.
        if "chunked" in self.headers.get("Transfer-Encoding", "").lower():
            data = b""
            while True:
                size = int(self.rfile.readline().split(b";")[0], 16)
                if size == 0:
                    while self.rfile.readline() not in (b"\r\n", b"\n", b""):
                        pass
                    return data
                data += self.rfile.read(size)
                self.rfile.readline()
        return self.rfile.read(int(self.headers.get("Content-Length") or 0))

    def read_json(self):
        """The body as JSON, or as text where it is not JSON."""
        raw = self.read_body()
        try:
            return json.loads(raw or b"{}")
        except ValueError:
            return raw.decode("utf-8", "replace")

    def send_received(self):
        with lock:
            lines = open(self.log, encoding="utf-8").readlines() if os.path.exists(self.log) else []
        self.send_json(200, [json.loads(l) for l in lines])

    def do_GET(self):
        if self.path.split("?")[0] != "/_received":
            return self.send_json(404, {"error": "not found"})
        self.send_received()
