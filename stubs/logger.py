#!/usr/bin/env python3
"""Stand-in for the data logger, which this machine lacks.

Network side: answers the transfer library stand-in (stubs/DL30_LCA_xfer.c) on TCP 127.0.0.1.
Serial side (--com COM<n>): a raw pseudo-terminal linked under that name in the current folder,
speaking the framing of UsbComConnectionControl (STX, block, 255 - block, command, 2-byte length,
data, ETX or ETB, 2-byte CRC), each frame answered ACK or NAK.
Both sides check the account it was started with (network only) and write each received CERT,
KEY or CACE file into the output folder under that name.
"""
import argparse
import os
import signal
import socketserver
import sys
import threading
import tty

DEVICE_TYPE = 62
CODES = {'CERT': 29, 'KEY': 30, 'CACE': 31}
STX, ETX, EOT, ENQ, ACK, NAK, ETB = 0x02, 0x03, 0x04, 0x05, 0x06, 0x15, 0x17


def log(text):
    print(text, flush=True)


def save(out, name, data):
    with open(os.path.join(out, name), 'wb') as f:
        f.write(data)
    log('received %s (%d bytes)' % (name, len(data)))


def crc(data):
    value = 0xFFFF
    for b in data:
        value ^= b << 8
        for _ in range(8):
            value = ((value << 1) ^ 0x1021) & 0xFFFF if value & 0x8000 else (value << 1) & 0xFFFF
    return 0xFFFF - value


def frame(command, block, data, last=True):
    body = bytes([STX, block, 255 - block, ord(command), len(data) >> 8, len(data) & 0xFF]) + bytes(data)
    body += bytes([ETB if last else ETX])
    value = crc(body)
    return body + bytes([value >> 8, value & 0xFF])


class Network(socketserver.StreamRequestHandler):
    def handle(self):
        args = self.server.args
        logged_in = False
        while True:
            line = self.rfile.readline().decode('ascii', 'replace').split()
            if not line or line[0] == 'BYE':
                return
            if line[0] == 'HELLO':
                self.answer('DEV %d %d 0 0 0' % (DEVICE_TYPE, args.version))
            elif line[0] == 'LOGIN' and len(line) == 3:
                given = [bytes.fromhex(v) if v != '-' else b'' for v in line[1:]]
                logged_in = given == [args.id.encode(), args.password.encode()]
                self.answer('OK' if logged_in else 'NG')
            elif line[0] == 'PUT' and len(line) == 3:
                data = self.rfile.read(int(line[2]))
                if not logged_in:
                    self.answer('ERR 2')
                elif line[1] not in CODES:
                    self.answer('ERR 3')
                else:
                    save(args.out, line[1], data)
                    self.answer('OK')
            else:
                self.answer('ERR 1')

    def answer(self, text):
        self.wfile.write((text + '\n').encode('ascii'))


class Serial:
    def __init__(self, args):
        self.args = args
        self.master, self.slave = os.openpty()
        tty.setraw(self.slave)
        if os.path.lexists(args.com):
            os.remove(args.com)
        os.symlink(os.ttyname(self.slave), args.com)
        self.buffer = b''
        self.reply = None
        self.item = None
        self.data = b''
        self.code = 0

    def read(self, size):
        while len(self.buffer) < size:
            self.buffer += os.read(self.master, 4096)
        head, self.buffer = self.buffer[:size], self.buffer[size:]
        return head

    def write(self, data):
        os.write(self.master, bytes(data))

    def run(self):
        while True:
            b = self.read(1)[0]
            if b in (ENQ, NAK) and self.reply is not None:
                self.write(self.reply)
            elif b == EOT:
                self.reply = None
            elif b == STX:
                self.on_frame()

    def on_frame(self):
        head = self.read(5)
        data = self.read((head[3] << 8) + head[4])
        tail = self.read(3)
        body = bytes([STX]) + head + data + tail[:1]
        if (head[0] + head[1]) != 0xFF or crc(body) != (tail[1] << 8) + tail[2]:
            self.write([NAK])
            return
        command, last = chr(head[2]), tail[0] == ETB
        if command == 'p' and self.item is None:
            # Transfer already complete: the device has nothing to acknowledge.
            self.write([EOT])
            return
        self.write([ACK])
        if command == 'S':
            self.reply = frame('s', 0, [DEVICE_TYPE, self.args.version, 0, 0, 0, 0])
        elif command == 'A':
            self.reply = frame('a', 0, [self.code, 0])
        elif command == 'P':
            self.item, self.data = data.decode('ascii', 'replace'), b''
        elif command == 'p':
            self.data += data
            if last:
                save(self.args.out, self.item, self.data)
                self.code = CODES.get(self.item, 0)
                self.item = None
                self.write([EOT])


def main():
    parser = argparse.ArgumentParser(description='Data logger stand-in.')
    parser.add_argument('--id', required=True, help='account ID')
    parser.add_argument('--password', required=True, help='account password')
    parser.add_argument('--out', required=True, help='folder for the received files')
    parser.add_argument('--port', type=int, default=30341, help='TCP port on 127.0.0.1')
    parser.add_argument('--com', help='COM<n> name of the serial side, linked in the current folder')
    parser.add_argument('--version', type=int, default=2, help='protocol version reported')
    args = parser.parse_args()
    os.makedirs(args.out, exist_ok=True)
    signal.signal(signal.SIGTERM, lambda *a: sys.exit(0))
    if args.com:
        threading.Thread(target=Serial(args).run, daemon=True).start()
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    server = socketserver.ThreadingTCPServer(('127.0.0.1', args.port), Network)
    server.args = args
    log('logger ready on 127.0.0.1:%d%s' % (args.port, ', serial ' + args.com if args.com else ''))
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass
    finally:
        if args.com and os.path.islink(args.com):
            os.remove(args.com)


if __name__ == '__main__':
    sys.exit(main())
