#!/usr/bin/env python3
"""Stand-in for the update web server (the SOAP service behind VellaNex.WebServiceUpdate.ServiceSoftwareUpdater).

Answers GetServiceParams, GetAllUpgradeCodes and FindUpdates from a catalogue file (JSON), and serves the
update files under /files/ from the folder "files" beside the catalogue.

    python3 update_server.py CATALOGUE [PORT]      (PORT 0 or none: a free port; it listens on 127.0.0.1)

Catalogue: {"connection_interval_minutes": N,
            "products": {"{UPGRADE-CODE}": [{"version", "id", "file", "paid", "buy_url", "description"}, ...]}}
FindUpdates recommends the newest update above the installed version whose id is not among the patches applied.
A buy_url or file that is not absolute is made absolute with this server's address.
"""
import json, os, sys, xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

NS = "http://tempuri.org/"
catalogue_path = sys.argv[1]
files_dir = os.path.join(os.path.dirname(os.path.abspath(catalogue_path)), "files")


def version(text):
    return tuple(int(part) for part in text.split(".") if part.isdigit())


def element(name, value):
    if isinstance(value, bool):
        value = "true" if value else "false"
    return "<%s>%s</%s>" % (name, escape(str(value)), name)


def find_updates(catalogue, base, upgrade_code, installed, patches):
    products = {code.strip("{}").upper(): updates for code, updates in catalogue["products"].items()}
    applied = {p.strip("{}").upper() for p in patches}
    candidates = [u for u in products.get(upgrade_code.strip("{}").upper(), [])
                  if version(u["version"]) > version(installed) and u["id"].strip("{}").upper() not in applied]
    if not candidates:
        return element("IsUpdateRecommended", False)
    best = max(candidates, key=lambda u: version(u["version"]))
    absolute = lambda url: url if not url or "://" in url else base + url
    return "".join([element("IsUpdateRecommended", True), element("TargetVersion", best["version"]),
                    element("UpdateID", best["id"]), element("UpdateUrl", absolute("files/" + best["file"])),
                    element("IsPaid", bool(best.get("paid"))), element("BuyUrl", absolute(best.get("buy_url", ""))),
                    element("Description", best.get("description", ""))])


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = ET.fromstring(self.rfile.read(int(self.headers["Content-Length"])))
        call = next(iter(body.find("{http://schemas.xmlsoap.org/soap/envelope/}Body")))
        name = call.tag.split("}")[-1]
        args = {child.tag.split("}")[-1]: child for child in call}
        with open(catalogue_path) as f:
            catalogue = json.load(f)
        base = "http://%s/" % self.headers["Host"]
        if name == "GetServiceParams":
            result = element("m_iConnectionIntervalInMinutes", catalogue.get("connection_interval_minutes", 1440))
        elif name == "GetAllUpgradeCodes":
            result = "".join(element("string", code) for code in catalogue["products"])
        elif name == "FindUpdates":
            patches = [p.text or "" for p in args["arrPatchCodes"]] if "arrPatchCodes" in args else []
            result = find_updates(catalogue, base, args["strUpgradeCode"].text, args["strVersion"].text, patches)
        else:
            self.send_error(400, "unknown call " + name)
            return
        reply = ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/">'
                 '<soap:Body><%sResponse xmlns="%s"><%sResult>%s</%sResult></%sResponse></soap:Body></soap:Envelope>'
                 % (name, NS, name, result, name, name)).encode()
        self.send(reply, "text/xml; charset=utf-8")

    def do_GET(self):
        path = os.path.join(files_dir, os.path.basename(self.path))
        if not self.path.startswith("/files/") or not os.path.isfile(path):
            self.send_error(404)
            return
        with open(path, "rb") as f:
            self.send(f.read(), "application/octet-stream")

    def send(self, data, content_type):
        self.send_response(200)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[2]) if len(sys.argv) > 2 else 0), Handler)
print("update server stand-in listening on http://127.0.0.1:%d/" % server.server_address[1], flush=True)
server.serve_forever()
