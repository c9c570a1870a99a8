#!/usr/bin/env python3
"""Stand-in for the SMTP mail server that SendMailService (MailKit, MailSettings) sends through.

Usage: server.py [port=5102]; the account it accepts comes from MAIL_USER (default
"noreply@cyvato.local") and MAIL_PASSWORD ("dev-mail-pass"). Listens on 127.0.0.1, plain SMTP
without TLS (MailKit's SecureSocketOptions.Auto then stays plain). Speaks EHLO/HELO, AUTH PLAIN,
AUTH LOGIN, MAIL FROM, RCPT TO, DATA, RSET, NOOP and QUIT; MAIL FROM needs a successful AUTH.
Each message is parsed and appended as one JSON line to data/received.jsonl:
{"time","from","to":[...],"header_from","subject","body","attachments":[...],"user"}, where
from/to are the envelope sender and recipients and body is the text (or HTML) part.
"""
import base64, email, email.policy, json, os, socketserver, sys, threading, time

PORT = int(sys.argv[1]) if len(sys.argv) > 1 else 5102
USER = os.environ.get("MAIL_USER", "noreply@cyvato.local")
PASSWORD = os.environ.get("MAIL_PASSWORD", "dev-mail-pass")
DATA = os.path.join(os.path.dirname(os.path.abspath(__file__)), "data")
LOG = os.path.join(DATA, "received.jsonl")
lock = threading.Lock()


def address(arg):
    """'FROM:<a@b> BODY=8BITMIME' -> 'a@b'."""
    arg = arg.split(":", 1)[1].strip()
    return arg[1:arg.index(">")] if arg.startswith("<") else arg.split()[0]


def b64(text):
    try:
        return base64.b64decode(text).decode("utf-8")
    except ValueError:
        return None


class Handler(socketserver.StreamRequestHandler):
    timeout = 300

    def reply(self, line):
        self.wfile.write((line + "\r\n").encode())

    def ask(self, prompt):
        self.reply("334 " + prompt)
        line = self.rfile.readline().decode("utf-8", "replace").strip()
        return None if line == "*" else b64(line)

    def auth(self, arg):
        mech, _, initial = arg.partition(" ")
        mech = mech.upper()
        if mech == "PLAIN":
            parts = (b64(initial) if initial else self.ask("")) or ""
            parts = parts.split("\0")
            user, password = (parts[1], parts[2]) if len(parts) == 3 else (None, None)
        elif mech == "LOGIN":
            user = b64(initial) if initial else self.ask("VXNlcm5hbWU6")
            password = self.ask("UGFzc3dvcmQ6") if user is not None else None
        else:
            return self.reply("504 5.5.4 Unrecognized authentication type")
        if user == USER and password == PASSWORD:
            self.user = user
            return self.reply("235 2.7.0 Authentication successful")
        self.reply("535 5.7.8 Authentication credentials invalid")

    def keep(self, data):
        msg = email.message_from_bytes(data, policy=email.policy.default)
        part = msg.get_body(preferencelist=("plain", "html"))
        rec = {"time": time.strftime("%Y-%m-%dT%H:%M:%S"), "from": self.sender, "to": self.rcpts,
               "header_from": str(msg["From"] or ""), "subject": str(msg["Subject"] or ""),
               "body": part.get_content().replace("\r\n", "\n") if part else "",
               "attachments": [a.get_filename() for a in msg.iter_attachments()], "user": self.user}
        with lock:
            with open(LOG, "a", encoding="utf-8") as f:
                f.write(json.dumps(rec, ensure_ascii=False) + "\n")

    def handle(self):
        try:
            self.session()
        except (ConnectionError, TimeoutError):
            pass  # the client went away

    def session(self):
        self.user, self.sender, self.rcpts = None, None, []
        self.reply("220 127.0.0.1 ESMTP mail stand-in")
        while True:
            line = self.rfile.readline()
            if not line:
                return
            verb, _, arg = line.decode("utf-8", "replace").strip().partition(" ")
            verb = verb.upper()
            if verb == "EHLO":
                self.reply("250-127.0.0.1\r\n250-AUTH PLAIN LOGIN\r\n250 8BITMIME")
            elif verb == "HELO":
                self.reply("250 127.0.0.1")
            elif verb == "AUTH":
                self.auth(arg.strip())
            elif verb == "MAIL" and arg.upper().startswith("FROM:"):
                if not self.user:
                    self.reply("530 5.7.0 Authentication required")
                else:
                    self.sender, self.rcpts = address(arg), []
                    self.reply("250 2.1.0 Ok")
            elif verb == "RCPT" and arg.upper().startswith("TO:"):
                if self.sender is None:
                    self.reply("503 5.5.1 MAIL first")
                else:
                    self.rcpts.append(address(arg))
                    self.reply("250 2.1.5 Ok")
            elif verb == "DATA":
                if not self.rcpts:
                    self.reply("503 5.5.1 RCPT first")
                    continue
                self.reply("354 End data with <CR><LF>.<CR><LF>")
                data = b""
                while True:
                    line = self.rfile.readline()
                    if not line:
                        return
                    if line.rstrip(b"\r\n") == b".":
                        break
                    data += line[1:] if line.startswith(b"..") else line
                try:
                    self.keep(data)
                    self.reply("250 2.0.0 Ok: queued")
                except Exception as ex:
                    self.reply(f"451 4.3.0 Message not kept: {ex}")
                self.sender, self.rcpts = None, []
            elif verb == "RSET":
                self.sender, self.rcpts = None, []
                self.reply("250 2.0.0 Ok")
            elif verb == "NOOP":
                self.reply("250 2.0.0 Ok")
            elif verb == "QUIT":
                return self.reply("221 2.0.0 Bye")
            else:
                self.reply("502 5.5.2 Command not recognized")


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    os.makedirs(DATA, exist_ok=True)
    print(f"mail stand-in on 127.0.0.1:{PORT}", flush=True)
    Server(("127.0.0.1", PORT), Handler).serve_forever()
