#!/usr/bin/env python3
# Stand-in for the app's asset-bundle server (https://bundles.example/<bundle>): builds the five
# male bundles (beards, hairstyles, outfits, sweaters, glasses) in the stand-in format, a zip of
# blank placeholder PNGs named `<asset>.png` after the names in <bundle>.txt beside this file, and
# serves them over plain http on 127.0.0.1 only.
# Usage: serve.py PORT (0 = any free port). Prints "listening on PORT", then serves until its
# standard input closes, so it never outlives the program that started it.
import functools
import http.server
import os
import struct
import sys
import tempfile
import threading
import zipfile
import zlib

BUNDLES = ["beards", "hairstyles", "outfits", "sweaters", "glasses"]
HERE = os.path.dirname(os.path.abspath(__file__))


def blank_png(size=8):
    """An 8x8 fully transparent RGBA PNG."""
    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data) & 0xFFFFFFFF)
    rows = b"".join(b"\x00" + b"\x00\x00\x00\x00" * size for _ in range(size))
    header = struct.pack(">IIBBBBB", size, size, 8, 6, 0, 0, 0)
    return b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", header) + chunk(b"IDAT", zlib.compress(rows)) + chunk(b"IEND", b"")


def build(folder):
    png = blank_png()
    for bundle in BUNDLES:
        with open(os.path.join(HERE, bundle + ".txt"), encoding="utf-8") as f:
            names = [line.strip() for line in f if line.strip()]
        with zipfile.ZipFile(os.path.join(folder, bundle), "w", zipfile.ZIP_DEFLATED) as z:
            for name in names:
                z.writestr(name + ".png", png)


class Handler(http.server.SimpleHTTPRequestHandler):
    def log_message(self, format, *args):
        pass


def main():
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 0
    with tempfile.TemporaryDirectory(prefix="bundles") as folder:
        build(folder)
        server = http.server.ThreadingHTTPServer(("127.0.0.1", port), functools.partial(Handler, directory=folder))
        thread = threading.Thread(target=server.serve_forever, daemon=True)
        thread.start()
        print("listening on %d" % server.server_address[1], flush=True)
        # Ends at end of input: the parent closed its side or is gone.
        for _ in sys.stdin:
            pass
        server.shutdown()
        server.server_close()


if __name__ == "__main__":
    main()
