#!/usr/bin/env python3
"""Stand-in for the program's update server. Serves a folder over HTTP on 127.0.0.1, also as the
proxy that http_proxy points Mono's WebRequest at: a request for http://any-host/updates/x is
answered from FOLDER/updates/x.

usage: server.py FOLDER PORT"""
import functools, http.server, sys, urllib.parse


class Handler(http.server.SimpleHTTPRequestHandler):
    def translate_path(self, path):
        return super().translate_path(urllib.parse.urlsplit(path).path)


if __name__ == "__main__":
    folder, port = sys.argv[1], int(sys.argv[2])
    handler = functools.partial(Handler, directory=folder)
    http.server.ThreadingHTTPServer(("127.0.0.1", port), handler).serve_forever()
