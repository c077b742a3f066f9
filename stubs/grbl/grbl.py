#!/usr/bin/env python3
"""GRBL stand-in: a stand-in for a GRBL 1.1 controller on a serial port, for trying and testing
the program without a machine. It opens a pseudo-terminal in raw mode, links a path to it
(default /dev/ttyUSB0, so that Mono's port list shows it) and answers what it is sent as GRBL
does: $I, $$, $n=value, G-code lines, and the real-time bytes ~ ! ? and Ctrl-X. Every line it
gets is appended to the log file.

    python3 stubs/grbl/grbl.py [--link /dev/ttyUSB0] [--log grbl.log]

As a device's port does, each opening of the port starts with no input left from before: while
the port is closed, what the program left unread is dropped.

Mono needs stubs/grbl/modemlines.so preloaded to open a pseudo-terminal (see the README).
"""
import argparse
import os
import re
import signal
import sys
import termios
import time
import tty

BANNER = b"\r\nGrbl 1.1h ['$' for help]\r\n"
# $n -> value, as a controller with default settings reports them.
SETTINGS = {
    0: "10", 1: "25", 2: "0", 3: "0", 4: "0", 5: "0", 6: "0", 10: "1", 11: "0.010", 12: "0.002",
    13: "0", 20: "0", 21: "0", 22: "0", 23: "0", 24: "25.000", 25: "500.000", 26: "250",
    27: "1.000", 30: "1000", 31: "0", 32: "0", 100: "250.000", 101: "250.000", 102: "250.000",
    110: "500.000", 111: "500.000", 112: "500.000", 120: "10.000", 121: "10.000", 122: "10.000",
    130: "200.000", 131: "200.000", 132: "200.000",
}
WORD = re.compile(r"[A-Z]([-+]?(\d+\.?\d*|\.\d+))?")
NUMBER = re.compile(r"[-+]?(\d+\.?\d*|\.\d+)$")


def answer(line, settings):
    """The reply to one line, without its line ends."""
    if line == "":
        return ["ok"]
    if line == "$I":
        return ["[VER:1.1h.20190825:]", "[OPT:V,15,128]", "ok"]
    if line == "$$":
        return ["$%d=%s" % (n, settings[n]) for n in sorted(settings)] + ["ok"]
    if line.startswith("$"):
        m = re.match(r"\$(\d+)=(.*)$", line)
        if not m:
            return ["error:3"]
        n = int(m.group(1))
        if n not in settings:
            return ["error:3"]
        if not NUMBER.match(m.group(2)):
            return ["error:2"]
        value = float(m.group(2))
        settings[n] = "%.3f" % value if "." in settings[n] else "%d" % value
        return ["ok"]
    text = re.sub(r"\(.*?\)|;.*$", "", line).replace(" ", "").upper()
    i = 0
    while i < len(text):
        if not text[i].isalpha():
            return ["error:1"]
        m = WORD.match(text, i)
        if m.group(1) is None:
            return ["error:2"]
        i = m.end()
    return ["ok"]


def main():
    parser = argparse.ArgumentParser(description="GRBL 1.1 stand-in on a pseudo-terminal")
    parser.add_argument("--link", default="/dev/ttyUSB0", help="path linked to the pseudo-terminal")
    parser.add_argument("--log", default="grbl.log", help="file that every received line is appended to")
    args = parser.parse_args()

    master, slave = os.openpty()
    tty.setraw(slave)
    name = os.ttyname(slave)
    # Only the program holds the port open, so that reading fails while it is closed.
    os.close(slave)
    if os.path.islink(args.link):
        os.unlink(args.link)
    os.symlink(name, args.link)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    settings = dict(SETTINGS)
    line = b""
    try:
        with open(args.log, "a") as log:
            print("GRBL stand-in on %s (%s)" % (args.link, name), flush=True)
            while True:
                try:
                    data = os.read(master, 1024)
                except OSError:
                    # The port is closed: drop the answers that the program left unread.
                    port = os.open(name, os.O_RDWR | os.O_NOCTTY)
                    termios.tcflush(port, termios.TCIFLUSH)
                    os.close(port)
                    line = b""
                    time.sleep(0.05)
                    continue
                out = b""
                for byte in data:
                    c = bytes([byte])
                    if c in b"~!":
                        continue
                    if c == b"?":
                        out += b"<Idle|MPos:0.000,0.000,0.000|FS:0,0>\r\n"
                    elif c == b"\x18":
                        line = b""
                        out += BANNER
                    elif c == b"\n":
                        text = line.decode("ascii", "replace").strip()
                        log.write(text + "\n")
                        log.flush()
                        out += "".join(r + "\r\n" for r in answer(text, settings)).encode()
                        line = b""
                    elif c != b"\r":
                        line += c
                if out:
                    os.write(master, out)
    finally:
        if os.path.islink(args.link):
            os.unlink(args.link)


if __name__ == "__main__":
    main()
