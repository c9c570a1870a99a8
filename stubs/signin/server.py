#!/usr/bin/env python3
"""Sign-in stand-in for the company's sign-in service, which makes the users and issues the tokens.

An HTTP server on 127.0.0.1 (port 5100, or the first argument), Python standard library only.
POST /token with a JSON body (or GET /token?userName=...&permissions=a,b) answers {"token": ...}:
an HS256 JWT signed with AppSettings:Token of 002_Cyvato/appsettings.json, carrying the claims
CurrentUser reads. Where they are missing, it first makes in the program's database (through
psql, on the DevelopmentConnection of appsettings.Development.json) the user, its roles and the
"Permission" claims of those roles. Body fields, all optional:
  userName (default "admin"), name, email, type (a UserType name or number, default "Admin"),
  employeeId, teamCode, accountId, positionId, storeId, jobId,
  roles (list, default ["<userName>-role"]), permissions (list, or "*" for every ClaimsApp name),
  database (another database of the same server, e.g. a test run's), hours (lifetime, default 12).
GET /health answers "ok".
"""
import base64, hashlib, hmac, json, os, subprocess, sys, time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

ROOT = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "..", "002_Cyvato")
KEY = json.load(open(os.path.join(ROOT, "appsettings.json")))["AppSettings"]["Token"].encode()
CONN = dict(p.split("=", 1) for p in json.load(open(os.path.join(ROOT, "appsettings.Development.json")))
            ["ConnectionStrings"]["DevelopmentConnection"].split(";") if p)
USER_TYPES = {"Admin": 1, "OperationSupervisor": 2, "TeamLeader": 3, "SalesMarketingSupervisor": 4,
              "HRManager": 5, "Accountant": 6, "SalesMarketingSpecialist": 7, "Marketing": 8,
              "SalesPerson": 9, "Driver": 10, "StoreKepper": 11, "SalseManager": 12, "Other": 100}
_required = {}


def psql(database, sql, **params):
    """Runs sql with psql; the values go in as psql variables, quoted by psql (:'name')."""
    args = ["psql", "-h", CONN.get("Host", "127.0.0.1"), "-p", CONN.get("Port", "5432"),
            "-U", CONN.get("Username", "postgres"), "-d", database, "-X", "-q", "-A", "-t", "-v", "ON_ERROR_STOP=1"]
    for name, value in params.items():
        args += ["-v", f"{name}={value}"]
    env = dict(os.environ, PGPASSWORD=CONN.get("Password", ""))
    done = subprocess.run(args, input=sql, capture_output=True, text=True, env=env)
    if done.returncode:
        raise RuntimeError(done.stderr.strip())
    return done.stdout.strip()


def fillers(database, table, schema, given):
    """Columns other parts may add to a table that must be filled: NOT NULL, no default, not given."""
    if (database, table) not in _required:
        rows = psql(database, """SELECT column_name || '|' || data_type FROM information_schema.columns
            WHERE table_schema = :'s' AND table_name = :'t' AND is_nullable = 'NO'
            AND column_default IS NULL AND is_identity = 'NO';""", s=schema, t=table)
        _required[(database, table)] = [r.split("|", 1) for r in rows.splitlines() if r]
    zero = {"boolean": "false", "text": "''", "character varying": "''", "uuid": "gen_random_uuid()",
            "timestamp without time zone": "now()", "timestamp with time zone": "now()",
            "date": "current_date", "interval": "'0'", "bytea": "''"}
    cols = [(c, zero.get(t, "0")) for c, t in _required[(database, table)] if c not in given]
    return "".join(', "' + c.replace('"', '""') + '"' for c, _ in cols), "".join(", " + v for _, v in cols)


def ensure(req, user_name, roles, permissions):
    """Makes the user (UserCode = Id), its roles and their permission claims where missing."""
    db = req.get("database") or CONN.get("Database", "cyvato")
    ucols, uvals = fillers(db, "TbUsers", "public", {
        "Id", "UserCode", "UserName", "NormalizedUserName", "Email", "NormalizedEmail", "Name",
        "UserType", "EmployeeCode", "IsActive", "IsDeleted", "SecurityStamp", "ConcurrencyStamp"})
    rcols, rvals = fillers(db, "Roles", "Management", {"Name", "NormalizedName", "ConcurrencyStamp", "IsDeleted"})
    sql = f"""BEGIN;
LOCK TABLE "TbUsers" IN SHARE ROW EXCLUSIVE MODE;
INSERT INTO "TbUsers" ("Id", "UserCode", "UserName", "NormalizedUserName", "Email", "NormalizedEmail", "Name",
    "UserType", "EmployeeCode", "IsActive", "IsDeleted", "SecurityStamp", "ConcurrencyStamp"{ucols})
SELECT m.id, m.id, :'user', upper(:'user'), nullif(:'email', ''), upper(nullif(:'email', '')), :'name',
    :'type'::int, (SELECT e."EmployeeCode" FROM "TbEmployees" e WHERE e."EmployeeCode"::text = :'employee'),
    true, false, upper(md5(random()::text)), gen_random_uuid()::text{uvals}
FROM (SELECT COALESCE(MAX("Id"), 0) + 1 AS id FROM "TbUsers") m
WHERE NOT EXISTS (SELECT 1 FROM "TbUsers" WHERE "NormalizedUserName" = upper(:'user'));
SELECT setval(pg_get_serial_sequence('"TbUsers"', 'Id'), (SELECT MAX("Id") FROM "TbUsers")) \\g /dev/null
INSERT INTO "Management"."Roles" ("Name", "NormalizedName", "ConcurrencyStamp", "IsDeleted"{rcols})
SELECT r, upper(r), gen_random_uuid()::text, false{rvals} FROM unnest(string_to_array(:'roles', ',')) r
WHERE NOT EXISTS (SELECT 1 FROM "Management"."Roles" x WHERE x."Name" = r);
INSERT INTO "Management"."UsersRoles" ("UserId", "RoleId")
SELECT u."UserCode", r."Id" FROM "TbUsers" u, "Management"."Roles" r
WHERE u."NormalizedUserName" = upper(:'user') AND r."Name" = ANY(string_to_array(:'roles', ','))
ON CONFLICT DO NOTHING;
INSERT INTO "Management"."RolesClaims" ("RoleId", "ClaimType", "ClaimValue")
SELECT r."Id", 'Permission', p FROM "Management"."Roles" r,
    unnest(CASE WHEN :'permissions' = '*' THEN ARRAY(SELECT "Name" FROM "Management"."ClaimsApp")
           ELSE string_to_array(:'permissions', ',') END) p
WHERE r."Name" = ANY(string_to_array(:'roles', ',')) AND NOT EXISTS (SELECT 1 FROM "Management"."RolesClaims" c
    WHERE c."RoleId" = r."Id" AND c."ClaimType" = 'Permission' AND c."ClaimValue" = p);
SELECT "Id" FROM "TbUsers" WHERE "NormalizedUserName" = upper(:'user');
COMMIT;
"""
    return int(psql(db, sql, user=user_name, email=req.get("email") or "", name=req.get("name") or user_name,
                    type=req["type"], employee=str(req.get("employeeId") or ""), roles=",".join(roles),
                    permissions=permissions))


def b64(data):
    return base64.urlsafe_b64encode(data).rstrip(b"=").decode()


def token(req):
    user_name = req.get("userName") or "admin"
    kind = str(req.get("type") or "Admin")
    req["type"] = USER_TYPES.get(kind, kind if kind.isdigit() else 0)
    roles = req.get("roles") or [f"{user_name}-role"]
    permissions = req.get("permissions") or []
    permissions = permissions if isinstance(permissions, str) else ",".join(permissions)
    user_id = ensure(req, user_name, roles, permissions)
    now = int(time.time())
    claims = {"nameid": str(user_id), "unique_name": user_name, "family_name": req.get("name") or user_name,
              "email": req.get("email") or "", "Type": str(req["type"]), "role": roles, "Role": roles,
              "nbf": now, "iat": now, "exp": now + int(float(req.get("hours") or 12) * 3600)}
    for field, claim in (("employeeId", "EmployeeId"), ("teamCode", "TeamCode"), ("accountId", "AccountId"),
                         ("positionId", "PositionId"), ("storeId", "StoreId"), ("jobId", "JobId")):
        if req.get(field) not in (None, ""):
            claims[claim] = str(req[field])
    signed = b64(json.dumps({"alg": "HS256", "typ": "JWT"}).encode()) + "." + b64(json.dumps(claims).encode())
    signature = hmac.new(KEY, signed.encode(), hashlib.sha256).digest()
    return {"token": signed + "." + b64(signature), "userId": user_id, "roles": roles}


class Handler(BaseHTTPRequestHandler):
    def answer(self, status, body):
        data = (body if isinstance(body, str) else json.dumps(body)).encode()
        self.send_response(status)
        self.send_header("Content-Type", "text/plain" if isinstance(body, str) else "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def handle_token(self, req):
        try:
            self.answer(200, token(req))
        except Exception as error:  # the database is not there yet, or refused the rows
            self.answer(500, {"error": str(error)})

    def do_GET(self):
        url = urlparse(self.path)
        if url.path == "/health":
            return self.answer(200, "ok")
        if url.path != "/token":
            return self.answer(404, __doc__)
        req = {k: v[-1] for k, v in parse_qs(url.query).items()}
        for field in ("roles", "permissions"):
            if field in req and req[field] != "*":
                req[field] = [v for v in req[field].split(",") if v]
        self.handle_token(req)

    def do_POST(self):
        if urlparse(self.path).path != "/token":
            return self.answer(404, __doc__)
        length = int(self.headers.get("Content-Length") or 0)
        self.handle_token(json.loads(self.rfile.read(length) or b"{}"))

    def log_message(self, format, *args):
        sys.stderr.write("signin: " + format % args + "\n")


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 5100), Handler).serve_forever()
