# A stand-in for SQL Server, not SQL Server: a TDS listener on 127.0.0.1 that answers only what this
# library sends (PRELOGIN, LOGIN7, "Select [key], [NAME] from Messages") from a tab-separated table.
# Usage: python3 stubs/sqlserver.py TABLE.tsv PORT   (first line column names, NULL for a NULL cell)
import re, socket, struct, sys, threading

with open(sys.argv[1], encoding='utf-8') as File:
    Lines = [Line.rstrip('\r\n').split('\t') for Line in File if Line.strip()]
Columns, Rows = Lines[0], Lines[1:]

def bvarchar(Text):
    return bytes([len(Text)]) + Text.encode('utf-16-le')

def done(Status, Count=0):
    return struct.pack('<BHHQ', 0xFD, Status, 0xC1, Count)

def prelogin():
    return bytes([0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 2])  # VERSION, ENCRYPTION = 2

def login():
    Ack = bytes([1, 0x74, 0, 0, 4]) + bvarchar('stand-in') + bytes([16, 0, 0, 0])
    return struct.pack('<BH', 0xAD, len(Ack)) + Ack + done(0)

def batch(Payload):
    Sql = Payload[struct.unpack('<I', Payload[:4])[0]:].decode('utf-16-le')
    Match = re.fullmatch(r'Select \[key\], \[(.*)\] from Messages', Sql)
    Name = Match.group(1).replace(']]', ']') if Match else ''
    if Name not in Columns:
        Text = "Invalid column name '%s'." % Name
        Error = struct.pack('<IBBH', 207, 1, 16, len(Text)) + Text.encode('utf-16-le')
        Error += bvarchar('stand-in') + bvarchar('') + struct.pack('<I', 1)
        return struct.pack('<BH', 0xAA, len(Error)) + Error + done(2)
    Reply = struct.pack('<BH', 0x81, 2)
    for Column in ('key', Name):
        Reply += struct.pack('<IHBH', 0, 1, 0xE7, 8000) + bytes([9, 4, 208, 0, 52]) + bvarchar(Column)
    for Row in Rows:
        Reply += bytes([0xD1])
        for Cell in (Row[0], Row[Columns.index(Name)]):
            Data = Cell.encode('utf-16-le')
            Reply += b'\xff\xff' if Cell == 'NULL' else struct.pack('<H', len(Data)) + Data
    return Reply + done(0x10, len(Rows))

def serve(Connection):
    with Connection, Connection.makefile('rb') as Stream:
        while True:
            Header = Stream.read(8)
            if len(Header) < 8:
                return
            Type, Length = Header[0], struct.unpack('>H', Header[2:4])[0]
            Payload = Stream.read(Length - 8)
            Reply = {0x12: prelogin, 0x10: login}[Type]() if Type != 1 else batch(Payload)
            Connection.sendall(struct.pack('>BBHHBB', 4, 1, len(Reply) + 8, 0, 1, 0) + Reply)

Listener = socket.create_server(('127.0.0.1', int(sys.argv[2])))
print(Listener.getsockname()[1], flush=True)  # the port, which the system picks when PORT is 0
while True:
    threading.Thread(target=serve, args=(Listener.accept()[0],), daemon=True).start()
