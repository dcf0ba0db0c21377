#!/usr/bin/env python3
"""Stand-in for the exchange's login, a sign-in service that can't be had here.

POST /inspectionapi/login takes a gzip JSON body; with memberCode, loginId and password present
and non-empty it answers gzip {"token": <fresh random hex>}, else gzip {"token": "", "errorCode": ...}.
Listens on 127.0.0.1:8081."""
import gzip
import json
import secrets
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer


class LoginHandler(BaseHTTPRequestHandler):
    def do_POST(self):
        if self.path != "/inspectionapi/login":
            self.send_error(404)
            return
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        try:
            login = json.loads(gzip.decompress(body))
        except (OSError, ValueError):
            login = {}
        missing = [k for k in ("memberCode", "loginId", "password") if not login.get(k)]
        answer = {"token": "", "errorCode": "missing " + ", ".join(missing)} if missing else {"token": secrets.token_hex(16)}
        data = gzip.compress(json.dumps(answer).encode())
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Encoding", "gzip")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", 8081), LoginHandler).serve_forever()
