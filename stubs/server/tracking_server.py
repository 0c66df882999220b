#!/usr/bin/env python3
"""Stand-in for the tracking server, which is not reachable here.

Serves the two requests the client makes, from a data file read again at each request:
  /xml3.xml?id=&user=&pass=&from=[&type=]  the boat's log (FormMain2, FormMain, FormRawLogDownload)
  /raw.txt?id=&user=&pass=&from=&type=&source=  another boat's positions (OtherBoatDownloader)
The client keeps its URLs; it reaches this server through http_proxy=http://127.0.0.1:PORT.
A user or password other than the account it was started with gets HTTP 403.

Data file: one position per line, ';'-separated: boat id; boat name; source id (1 DNID, 2 SBD,
3 Yellow Brick, 4 Marine Traffic (AIS)); time; then Name=value pairs ('.' decimals).
The time is POSIX seconds, or a negative number of seconds before the server started.
Lines starting with '#' are comments.

Usage: tracking_server.py [--port 8765] [--user demo] [--pass demo] DATAFILE
"""
import argparse
import datetime
import http.server
import time
import urllib.parse
from xml.sax.saxutils import quoteattr

STARTED = int(time.time())


def read_rows(path):
    rows = []
    with open(path, encoding='utf-8') as data:
        for line in data:
            fields = [f.strip() for f in line.strip().split(';')]
            if len(fields) < 4 or fields[0].startswith('#'):
                continue
            stamp = int(fields[3])
            values = dict(pair.split('=', 1) for pair in fields[4:] if '=' in pair)
            rows.append({'id': fields[0], 'name': fields[1], 'source': fields[2],
                         'time': stamp if stamp >= 0 else STARTED + stamp, 'values': values})
    return sorted(rows, key=lambda row: row['time'])


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        query = {k: v[0] for k, v in urllib.parse.parse_qs(url.query, keep_blank_values=True).items()}
        if query.get('user') != self.server.user or query.get('pass') != self.server.password:
            return self.send_error(403, 'Utilisateur ou mot de passe incorrect')
        try:
            since = int(query.get('from', '0'))
        except ValueError:
            return self.send_error(400, 'from')
        rows = [row for row in read_rows(self.server.data) if row['id'] == query.get('id')]
        if url.path.endswith('/xml3.xml'):
            body = self.xml3(rows, since, query.get('type'))
        elif url.path.endswith('/raw.txt'):
            body = self.raw(rows, since, query.get('source', '0'))
        else:
            return self.send_error(404)
        data = body.encode('utf-8')
        self.send_response(200)
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    @staticmethod
    def xml3(rows, since, sources):
        lines = ['<?xml version="1.0" encoding="utf-8"?>', '<tracks>']
        if rows:
            keep = sources.split(',') if sources else None
            lines.append('<track boatname=%s>' % quoteattr(rows[-1]['name']))
            for row in rows:
                if row['time'] >= since and (keep is None or row['source'] in keep):
                    attrs = ''.join(' %s=%s' % (k, quoteattr(v)) for k, v in row['values'].items())
                    lines.append('<pos time="%d"%s/>' % (row['time'], attrs))
            lines.append('</track>')
        lines.append('</tracks>')
        return '\n'.join(lines) + '\n'

    @staticmethod
    def raw(rows, since, source):
        lines = ['PosDTime,Lat,Lon,Sog,Cog']
        for row in rows:
            if row['time'] >= since and source in ('0', row['source']):
                stamp = datetime.datetime.fromtimestamp(row['time'], datetime.timezone.utc)
                lines.append(','.join([stamp.strftime('%H:%M:%S %d/%m/%Y')] +
                                      [row['values'].get(k, '') for k in ('Lat', 'Lon', 'Sog', 'Cog')]))
        return '\r\n'.join(lines) + '\r\n'


def main():
    parser = argparse.ArgumentParser(description='Stand-in tracking server')
    parser.add_argument('--port', type=int, default=8765)
    parser.add_argument('--user', default='demo')
    parser.add_argument('--pass', dest='password', default='demo')
    parser.add_argument('data')
    args = parser.parse_args()
    server = http.server.ThreadingHTTPServer(('127.0.0.1', args.port), Handler)
    server.user, server.password, server.data = args.user, args.password, args.data
    server.serve_forever()


if __name__ == '__main__':
    main()
