#!/usr/bin/env python3
"""Writes a .resx of blank placeholders for images, icons and texts that the code asks its
resources for and the tree lacks.

    python3 placeholders.py OUT.resx NAME=bitmap:WIDTHxHEIGHT NAME=icon NAME=text:VALUE ...

Bitmaps are transparent PNGs, icons a transparent 16x16 icon, both read through their
System.Drawing type converters."""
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

entries = []
for arg in sys.argv[2:]:
    name, kind = arg.split('=', 1)
    if kind.startswith('bitmap:'):
        w, h = map(int, kind[7:].split('x'))
        entries.append((name, 'System.Drawing.Bitmap, System.Drawing', png(w, h)))
    elif kind == 'icon':
        entries.append((name, 'System.Drawing.Icon, System.Drawing', ico()))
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
    if kind is None:
        out.append('  <data name=%s xml:space="preserve"><value>%s</value></data>' % (quoteattr(name), escape(value)))
    else:
        out.append('  <data name=%s type="%s" mimetype="application/x-microsoft.net.object.bytearray.base64"><value>%s</value></data>'
                   % (quoteattr(name), kind, base64.b64encode(value).decode()))
out.append('</root>')
open(sys.argv[1], 'w').write('\n'.join(out) + '\n')
