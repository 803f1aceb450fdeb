# Stand-in for updates.example: serves FOLDER's files as the program's http_proxy.
# Run: python3 stubs/update_server.py PORT FOLDER
import os, sys
from http.server import HTTPServer, SimpleHTTPRequestHandler
from urllib.parse import urlsplit


class Handler(SimpleHTTPRequestHandler):
    def do_GET(self):
        self.path = urlsplit(self.path).path  # proxied requests carry the whole URL
        super().do_GET()


os.chdir(sys.argv[2])
HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
