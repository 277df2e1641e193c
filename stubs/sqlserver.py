#!/usr/bin/env python3
"""Stand-in for the customers' SQL Server, which can't be had here.

A small TDS listener on 127.0.0.1 (port from TDS_PORT, default 14330) that takes the login and the
statements that Mono's SqlClient sends and runs each one, with its parameters, on an in-memory SQLite
database seeded from sqlserver-seed.sql beside this file. It rewrites only what SQLite can't read:
T-SQL string concatenation with + and SELECT TOP n. Answers are rows, or an error.
"""
import os
import re
import socketserver
import sqlite3
import struct
import threading

PORT = int(os.environ.get("TDS_PORT", "14330"))
SEED = os.path.join(os.path.dirname(os.path.abspath(__file__)), "sqlserver-seed.sql")
COLLATION = b"\x09\x04\xd0\x00\x34"

database = sqlite3.connect(":memory:", check_same_thread=False)
database.executescript(open(SEED, encoding="utf-8").read())
lock = threading.Lock()


def to_sqlite(sql):
    """T-SQL '+' beside a string literal becomes '||'; SELECT TOP n becomes LIMIT n at the end of that SELECT."""
    parts = re.split(r"('(?:[^']|'')*')", sql)
    for i in range(0, len(parts), 2):
        if i > 0:
            parts[i] = re.sub(r"^\s*\+", " ||", parts[i])
        if i < len(parts) - 1:
            parts[i] = re.sub(r"\+\s*$", "|| ", parts[i])
    sql = "".join(parts)
    while True:
        top = list(re.finditer(r"SELECT\s+TOP\s+(\d+)\s", sql, re.IGNORECASE))
        if not top:
            return sql
        match, depth, end = top[-1], 0, len(sql)
        for i in range(match.end(), len(sql)):
            depth += {"(": 1, ")": -1}.get(sql[i], 0)
            if depth < 0:
                end = i
                break
        sql = sql[:match.start()] + "SELECT " + sql[match.end():end] + " LIMIT " + match.group(1) + sql[end:]


def b_varchar(text):
    return bytes([len(text)]) + text.encode("utf-16-le")


def done(token, status, count=0):
    return struct.pack("<BHHQ", token, status, 0xC1, count)


def error(message):
    body = struct.pack("<iBB", 50000, 1, 16) + struct.pack("<H", len(message)) + message.encode("utf-16-le")
    body += b_varchar("sqlserver-stand-in") + b_varchar("") + struct.pack("<i", 1)
    return b"\xaa" + struct.pack("<H", len(body)) + body


def result(cursor, rows, final):
    """COLMETADATA, ROW tokens and the final DONE: integers as INTN(8), reals as FLTN(8), the rest as NVARCHAR."""
    names = [d[0] for d in cursor.description]
    kinds = []
    for i in range(len(names)):
        values = [row[i] for row in rows if row[i] is not None]
        kinds.append("int" if values and all(isinstance(v, int) for v in values)
                     else "float" if values and all(isinstance(v, (int, float)) for v in values) else "text")
    out = b"\x81" + struct.pack("<H", len(names))
    for name, kind in zip(names, kinds):
        info = {"int": b"\x26\x08", "float": b"\x6d\x08"}.get(kind, b"\xe7" + struct.pack("<H", 8000) + COLLATION)
        out += struct.pack("<IH", 0, 1) + info + b_varchar(name)
    for row in rows:
        out += b"\xd1"
        for value, kind in zip(row, kinds):
            if value is None:
                out += b"\xff\xff" if kind == "text" else b"\x00"
            elif kind == "int":
                out += b"\x08" + struct.pack("<q", value)
            elif kind == "float":
                out += b"\x08" + struct.pack("<d", value)
            else:
                text = str(value).encode("utf-16-le")
                out += struct.pack("<H", len(text)) + text
    return out + done(final, 0x10, len(rows))


def rpc_parameters(data):
    """sp_executesql's parameters: the statement, the declarations, then each named value."""
    pos = struct.unpack_from("<I", data)[0] + 6  # past ALL_HEADERS, 0xFFFF, the proc id and the option flags
    params = []
    while pos < len(data):
        length = data[pos]
        name = data[pos + 1:pos + 1 + 2 * length].decode("utf-16-le")
        pos += 1 + 2 * length + 1
        kind = data[pos]
        pos += 1
        if kind == 0xE7:
            maxlen = struct.unpack_from("<H", data, pos)[0]
            pos += 2 + 5
            if maxlen == 0xFFFF:
                total = struct.unpack_from("<Q", data, pos)[0]
                pos += 8
                value = None if total == 0xFFFFFFFFFFFFFFFF else b""
                while value is not None:
                    chunk = struct.unpack_from("<I", data, pos)[0]
                    pos += 4
                    if chunk == 0:
                        break
                    value += data[pos:pos + chunk]
                    pos += chunk
            else:
                size = struct.unpack_from("<H", data, pos)[0]
                pos += 2
                value = None if size == 0xFFFF else data[pos:pos + size]
                pos += 0 if value is None else size
            value = None if value is None else value.decode("utf-16-le")
        elif kind == 0x63:
            pos += 4 + 5
            size = struct.unpack_from("<i", data, pos)[0]
            pos += 4
            value = None if size < 0 else data[pos:pos + size].decode("utf-16-le")
            pos += max(size, 0)
        elif kind == 0x26:
            size = data[pos + 1]
            pos += 2
            value = int.from_bytes(data[pos:pos + size], "little", signed=True) if size else None
            pos += size
        else:
            raise ValueError("parameter type 0x%02x is not supported" % kind)
        params.append((name, value))
    return params


class Session(socketserver.BaseRequestHandler):
    def receive(self):
        data, status = b"", 0
        while not status & 0x01:
            header = self.read(8)
            if len(header) < 8:
                return None, None
            kind, status, length = struct.unpack(">BBH", header[:4])
            data += self.read(length - 8)
        return kind, data

    def read(self, size):
        data = b""
        while len(data) < size:
            chunk = self.request.recv(size - len(data))
            if not chunk:
                break
            data += chunk
        return data

    def send(self, payload):
        for packet, start in enumerate(range(0, max(len(payload), 1), 4088)):
            chunk = payload[start:start + 4088]
            last = start + 4088 >= len(payload)
            self.request.sendall(struct.pack(">BBHHBB", 0x04, 1 if last else 0, len(chunk) + 8, 0, (packet + 1) % 256, 0) + chunk)

    def handle(self):
        while True:
            kind, data = self.receive()
            if kind is None:
                return
            if kind == 0x12:
                self.send(struct.pack(">BHHBHHB", 0, 11, 6, 1, 17, 1, 0xFF) + b"\x0f\x00\x07\xd0\x00\x00" + b"\x02")
            elif kind == 0x10:
                ack = b"\x01\x74\x00\x00\x04" + b_varchar("sqlserver-stand-in") + b"\x0f\x00\x07\xd0"
                env = b"\x07" + bytes([5]) + COLLATION + b"\x00"
                self.send(b"\xad" + struct.pack("<H", len(ack)) + ack + b"\xe3" + struct.pack("<H", len(env)) + env + done(0xFD, 0))
            elif kind in (0x01, 0x03):
                final = 0xFD if kind == 0x01 else 0xFE
                try:
                    if kind == 0x01:
                        sql, values = data[struct.unpack_from("<I", data)[0]:].decode("utf-16-le"), {}
                    else:
                        params = rpc_parameters(data)
                        sql, values = params[0][1], {name.lstrip("@"): value for name, value in params[2:]}
                    with lock:
                        cursor = database.execute(to_sqlite(sql), values)
                        rows = cursor.fetchall()
                    self.send(result(cursor, rows, final) if cursor.description else done(final, 0x10, cursor.rowcount))
                except Exception as ex:
                    self.send(error(str(ex)) + done(final, 0x02))


if __name__ == "__main__":
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    socketserver.ThreadingTCPServer.daemon_threads = True
    with socketserver.ThreadingTCPServer(("127.0.0.1", PORT), Session) as server:
        server.serve_forever()
