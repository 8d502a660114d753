#!/usr/bin/env python3
"""Stand-in for two remote systems that can't be had here, on one port:
- the API gateway with the Yida form platform behind it (POST yida_vpc/form/*.json): checks the
  apiKey header and the X-Hmac-Auth-Signature the way BucBase signs, keeps form instances in memory;
- the ICS points shop (any GET): answers the gift catalogue from a JSON file, read on each request.
Usage: python3 stubs/server.py [port]   (default 8090)
Env: STUB_API_KEY, STUB_API_SECRET (default AllCore's placeholders); ICS_DATA_FILE (default
stubs/ics_products.json)."""
import base64
import hashlib
import hmac
import json
import os
import sys
import uuid
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qsl

HERE = os.path.dirname(os.path.abspath(__file__))
API_KEY = os.environ.get("STUB_API_KEY", "YOUR_API_KEY")
API_SECRET = os.environ.get("STUB_API_SECRET", "YOUR_API_SECRET")
FORMS = {}  # formUuid -> [{"formInstId": ..., "formData": {...}}]


def search(p):
    rows, page, size = FORMS.get(p["formUuid"], []), int(p["currentPage"]), int(p["pageSize"])
    return {"data": rows[(page - 1) * size:page * size], "totalCount": len(rows), "currentPage": page}


def save(p):
    row = {"formInstId": "FINST-" + uuid.uuid4().hex.upper(), "formData": json.loads(p["formDataJson"])}
    FORMS.setdefault(p["formUuid"], []).append(row)
    return row["formInstId"]


def update(p):
    for row in (r for rows in FORMS.values() for r in rows):
        if row["formInstId"] == p["formInstId"]:
            row["formData"].update(json.loads(p["updateFormDataJson"]))
            return None
    raise KeyError("no form instance " + p["formInstId"])


APIS = {"yida_vpc/form/searchFormDatas.json": search,
        "yida_vpc/form/saveFormData.json": save,
        "yida_vpc/form/updateFormData.json": update}


class Handler(BaseHTTPRequestHandler):
    def answer(self, status, body):
        data = json.dumps(body, ensure_ascii=False).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        with open(os.environ.get("ICS_DATA_FILE", os.path.join(HERE, "ics_products.json")), encoding="utf-8") as f:
            self.answer(200, json.load(f))

    def do_POST(self):
        api = self.path.lstrip("/")
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8")
        p = dict(parse_qsl(body, keep_blank_values=True))
        h = self.headers
        signed = "\n".join(["POST", h.get("X-Hmac-Auth-Timestamp", ""), h.get("X-Hmac-Auth-Nonce", ""), api,
                            "&".join(k + "=" + v for k, v in sorted(p.items()))])
        expected = base64.b64encode(hmac.new(API_SECRET.encode(), signed.encode(), hashlib.sha256).digest()).decode()
        if h.get("apiKey") != API_KEY or not hmac.compare_digest(expected, h.get("X-Hmac-Auth-Signature", "")):
            return self.answer(401, {"success": False, "result": None, "errorMsg": "wrong apiKey or signature"})
        if api not in APIS:
            return self.answer(404, {"success": False, "result": None, "errorMsg": "no api " + api})
        try:
            self.answer(200, {"success": True, "result": APIS[api](p), "errorMsg": None})
        except (KeyError, ValueError) as e:
            self.answer(200, {"success": False, "result": None, "errorMsg": str(e)})


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8090
    print("stand-in gateway and ICS shop on http://127.0.0.1:%d/" % port, flush=True)
    HTTPServer(("127.0.0.1", port), Handler).serve_forever()
