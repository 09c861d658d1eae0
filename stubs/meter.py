#!/usr/bin/env python3
"""Stand-in for the water-quality meter, which is a device and is not rebuilt here.

It opens a pseudo-terminal pair, prints the path of its serial side (for example /dev/pts/3)
as the first line of its output, and serves until it is killed. Every command is the text that
the program sends up to "\\r"; the answer is the reply lines that the reply file holds for that
exact command text, each followed by "\\r" and written on its own with a short pause, as a serial
line delivers them, then the prompt ">". A command that the file does not name gets the prompt
alone. Nothing is built in: every answer comes from the file.

Reply file: a line "> COMMAND" starts the replies to COMMAND; the non-empty lines after it, up to
the next "> " line, are its reply lines; lines before the first "> " line are a comment.

Usage: python3 stubs/meter.py REPLY_FILE
"""
import os
import sys
import time
import tty

PAUSE = 0.2


def load_replies(path):
    replies = {}
    lines = None
    with open(path, encoding="utf-8") as reply_file:
        for line in reply_file:
            line = line.rstrip("\r\n")
            if line.startswith("> "):
                lines = replies.setdefault(line[2:], [])
            elif line.strip() and lines is not None:
                lines.append(line)
    return replies


def main():
    replies = load_replies(sys.argv[1])
    master, slave = os.openpty()
    tty.setraw(slave)
    print(os.ttyname(slave), flush=True)
    received = b""
    while True:
        received += os.read(master, 1024)
        while b"\r" in received:
            command, received = received.split(b"\r", 1)
            for line in replies.get(command.decode("ascii", "replace"), []):
                os.write(master, (line + "\r").encode("ascii", "replace"))
                time.sleep(PAUSE)
            os.write(master, b">")


if __name__ == "__main__":
    main()
