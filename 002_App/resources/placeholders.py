#!/usr/bin/env python3
"""Writes a .resx of blank placeholders for images, icons and texts that the code asks its
resources for and the tree lacks.

    python3 placeholders.py OUT.resx NAME=bitmap:WIDTHxHEIGHT NAME=icon NAME=text:VALUE NAME=imagelist:COUNTxSIZE ...

Bitmaps are transparent PNGs, icons a transparent 16x16 icon, both read through their
System.Drawing type converters. An image list is an ImageListStreamer of COUNT blank SIZExSIZE
images, serialized as the image list control writes it: "MSFt", then run-length pairs (count,
byte) of the list header and one bitmap of the images, four to a row."""
import base64, struct, sys, zlib
from xml.sax.saxutils import escape, quoteattr

def png(w, h):
    chunk = lambda kind, data: struct.pack('>I', len(data)) + kind + data + struct.pack('>I', zlib.crc32(kind + data))
    rows = b''.join(b'\0' + b'\0' * 4 * w for _ in range(h))
    return (b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', w, h, 8, 6, 0, 0, 0))
            + chunk(b'IDAT', zlib.compress(rows, 9)) + chunk(b'IEND', b''))

def ico():
    size = 16
    pixels = b'\0' * 4 * size * size
    mask = b'\0' * 4 * size  # 1 bit a pixel, rows padded to 4 bytes
    bmp = struct.pack('<IiiHHIIiiII', 40, size, 2 * size, 1, 32, 0, len(pixels) + len(mask), 0, 0, 0, 0) + pixels + mask
    return struct.pack('<HHH', 0, 1, 1) + struct.pack('<BBBBHHII', size, size, 0, 0, 1, 32, len(bmp), 22) + bmp

def imagelist(count, size):
    columns = 4
    width, height = columns * size, -(-count // columns) * size
    pixels = b'\0' * 4 * width * height
    # The reader takes the bitmap's length as its file-size field plus its image size.
    bmp = (struct.pack('<2sIHHI', b'BM', 54, 0, 0, 54)
           + struct.pack('<IiiHHIIiiII', 40, width, height, 1, 32, 0, len(pixels), 0, 0, 0, 0) + pixels)
    head = struct.pack('<HHHHHHHIH4h', 0x4C49, 0x101, count, count, columns, size, size, 0xFFFFFFFF, 0, -1, -1, -1, -1)
    plain = head + bmp
    runs = bytearray()
    i = 0
    while i < len(plain):
        n = 1
        while i + n < len(plain) and n < 255 and plain[i + n] == plain[i]:
            n += 1
        runs += bytes((n, plain[i]))
        i += n
    data = b'MSFt' + bytes(runs)
    text = lambda v: bytes((len(v.encode()),)) + v.encode()
    # The binary form of one object of a class with one member, Data, a byte array.
    return (b'\0' + struct.pack('<iiii', 1, -1, 1, 0)
            + b'\x0c' + struct.pack('<i', 2) + text('System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089')
            + b'\x05' + struct.pack('<i', 1) + text('System.Windows.Forms.ImageListStreamer') + struct.pack('<i', 1) + text('Data')
            + b'\x07\x02' + struct.pack('<i', 2)
            + b'\x09' + struct.pack('<i', 3)
            + b'\x0f' + struct.pack('<ii', 3, len(data)) + b'\x02' + data + b'\x0b')

entries = []
for arg in sys.argv[2:]:
    name, kind = arg.split('=', 1)
    if kind.startswith('bitmap:'):
        w, h = map(int, kind[7:].split('x'))
        entries.append((name, 'System.Drawing.Bitmap, System.Drawing', png(w, h)))
    elif kind == 'icon':
        entries.append((name, 'System.Drawing.Icon, System.Drawing', ico()))
    elif kind.startswith('imagelist:'):
        count, size = map(int, kind[10:].split('x'))
        entries.append((name, 'binary', imagelist(count, size)))
    elif kind.startswith('text:'):
        entries.append((name, None, kind[5:]))
    else:
        sys.exit('unknown kind: ' + kind)

out = ['<?xml version="1.0" encoding="utf-8"?>', '<root>',
       '  <resheader name="resmimetype"><value>text/microsoft-resx</value></resheader>',
       '  <resheader name="version"><value>2.0</value></resheader>',
       '  <resheader name="reader"><value>System.Resources.ResXResourceReader, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>',
       '  <resheader name="writer"><value>System.Resources.ResXResourceWriter, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>',
       '  <assembly alias="System.Drawing" name="System.Drawing, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a" />']
for name, kind, value in entries:
    if kind == 'binary':
        out.append('  <data name=%s type="System.Windows.Forms.ImageListStreamer, System.Windows.Forms" mimetype="application/x-microsoft.net.object.binary.base64"><value>%s</value></data>'
                   % (quoteattr(name), base64.b64encode(value).decode()))
    elif kind is None:
        out.append('  <data name=%s xml:space="preserve"><value>%s</value></data>' % (quoteattr(name), escape(value)))
    else:
        out.append('  <data name=%s type="%s" mimetype="application/x-microsoft.net.object.bytearray.base64"><value>%s</value></data>'
                   % (quoteattr(name), kind, base64.b64encode(value).decode()))
out.append('</root>')
open(sys.argv[1], 'w').write('\n'.join(out) + '\n')
