#!/usr/bin/env python3
# Stand-in for the ERP's SQL Server, used to run the program and its tests on machines that have no
# SQL Server. It is NOT part of the program: the program talks to it through System.Data.SqlClient
# exactly as it talks to the store's real ERP database.
#
#   python3 stubs/sqlserver/sqlserver.py --port 14330 --db path.sqlite
#   connection string: Data Source=127.0.0.1,14330;Initial Catalog=erp;User ID=sa;Password=any
#
# It speaks the part of TDS 7.4 that Mono's SqlClient uses (no encryption, any SQL login accepted)
# and keeps its data in the SQLite file given by --db:
# - Text commands run on SQLite after the few T-SQL rewrites the program's own SQL needs:
#   [names] -> "names", N'..' -> '..', ISNULL( -> ifnull(, TOP n -> LIMIT n, @@TRANCOUNT/@@VERSION,
#   (SELECT ..) UNION (SELECT ..) -> SELECT * FROM (SELECT ..) UNION .., @params matched case-insensitively; GETDATE(), LEN(), DATEDIFF(part, a, b) and
#   CONVERT(varchar(n), x[, 120|108]) are SQLite functions defined here. SET <option> ON|OFF is
#   ignored, except SET FMTONLY (used by SqlBulkCopy). IF [NOT] EXISTS (select ..) runs the statement
#   or BEGIN .. END block that follows when the condition holds; the view sysobjects(name, id, xtype)
#   lists the file's tables and views ('U') and stored procedures ('P'), and object_id(name) gives
#   their id, so that a syscolumns(id, name) table a try creates can answer for a procedure. Other
#   T-SQL (variables, ELSE, EXEC in a batch, statements not parted by ';') is not translated and
#   fails as a SQL error; '+' joins strings where one operand is a string literal or a CAST/CONVERT to
#   a character type, and adds otherwise, as SQLite does.
# - It holds none of the ERP's stored procedures. A call of procedure NAME runs the SQLite query stored
#   in stub_procedures(name, query) (SQLite as it is, statements parted by ';', each giving a result
#   set or a row count), with the call's parameters bound by name (@name or :name); the procedure's
#   output parameters take the values of the same-named columns of the last row of the last result
#   set. A call of a procedure with no stored query (or of SQL text sent as a procedure) is refused
#   as SQL Server refuses it: error 2812, "Could not find stored procedure 'NAME'.". Every call run is
#   recorded in stub_calls(id, name, params, called_at), params being a JSON object of the call's
#   parameters (names without '@'; outputs as sent, usually null); a call inside a transaction that
#   is rolled back is rolled back with it.
# - Transactions of SqlTransaction are SQLite transactions, begun deferred: like SQL Server's, a transaction
#   locks only once it writes; SqlBulkCopy inserts into the named table.
# - Result columns get their SQL Server type from the values (integer, float, text, blob) and from the
#   declared type of the table column: DATETIME/DATE, DECIMAL/NUMERIC/MONEY, BIT and BIGINT columns
#   come back as datetime, decimal, bit and bigint.
# A test or a try creates its own tables, rows and stub_procedures rows in the SQLite file.
# The server prints "listening on PORT" when ready and exits on SIGTERM.

import argparse
import collections
import datetime
import itertools
import json
import re
import signal
import socketserver
import sqlite3
import struct
import sys
import zlib
from decimal import Decimal, ROUND_HALF_UP

# TDS message types
BATCH, RPC, REPLY, ATTENTION, BULK, TRANSACTION, LOGIN, PRELOGIN = 1, 3, 4, 6, 7, 14, 16, 18
# TDS data types: the nullable forms SqlClient sends and reads
INTN, BITN, FLTN, DECIMALN, NUMERICN, DATETIMN = 0x26, 0x68, 0x6D, 0x6A, 0x6C, 0x6F
BIGVARCHAR, BIGCHAR, NVARCHAR, NCHAR, TEXT, NTEXT = 0xA7, 0xAF, 0xE7, 0xEF, 0x23, 0x63
BIGVARBINARY, BIGBINARY = 0xA5, 0xAD
KIND = {INTN: 'int', BITN: 'bit', FLTN: 'float', DECIMALN: 'decimal', NUMERICN: 'decimal',
        DATETIMN: 'datetime', BIGVARCHAR: 'str', BIGCHAR: 'str', NVARCHAR: 'str', NCHAR: 'str',
        TEXT: 'str', NTEXT: 'str', BIGVARBINARY: 'bytes', BIGBINARY: 'bytes'}
UNICODE = (NVARCHAR, NCHAR, NTEXT)
MAX = 0xFFFF                                      # length of varchar(max) & co, sent in chunks (PLP)
COLLATION = bytes([0x04, 0x08, 0xD0, 0x00, 0x00])  # Chinese_PRC_CI_AS, as the ERP's databases have
CODEPAGE = 'gbk'                                   # its code page (936), used for varchar values
# tokens
COLMETADATA, ROW, DONE, DONEPROC, DONEINPROC = 0x81, 0xD1, 0xFD, 0xFE, 0xFF
MORE, ERROR, COUNT, ATTN = 0x01, 0x02, 0x10, 0x20  # DONE status bits
SELECT_CMD, OTHER_CMD = 0xC1, 0xC3                  # DONE "current command": row counts of selects are not 'affected'
EPOCH = datetime.datetime(1900, 1, 1)
VERSION = 'Microsoft SQL Server stand-in (SQLite %s)' % sqlite3.sqlite_version

Type = collections.namedtuple('Type', 'tds size prec scale')
Param = collections.namedtuple('Param', 'name type value output')

SCHEMA = """
create table if not exists stub_procedures(name text primary key collate nocase, query text not null);
create table if not exists stub_calls(id integer primary key, name text not null, params text not null,
    called_at text not null default (strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime')));
create view if not exists sysobjects as
    select name collate nocase as name, stub_id(name) as id, 'U' as xtype from sqlite_master where type in ('table', 'view')
    union all select name, stub_id(name), 'P' from stub_procedures;
"""


# ---- values between SQLite and SQL Server ------------------------------------------------------

class BigInt(int):
    """An integer read from a column declared BIGINT: sent as bigint even when small."""


def parse_datetime(text):
    return datetime.datetime.fromisoformat(text.strip()).replace(tzinfo=None)


def datetime_text(d):
    return d.strftime('%Y-%m-%d %H:%M:%S') + ('.%03d' % (d.microsecond // 1000) if d.microsecond else '')


def converter(convert):
    """A SQLite converter for a declared column type; a value it can't read stays text."""
    def run(raw):
        text = raw.decode()
        try:
            return convert(text)
        except (ValueError, ArithmeticError):
            return text
    return run


for _decl, _convert in [('DATETIME', parse_datetime), ('DATE', parse_datetime), ('SMALLDATETIME', parse_datetime),
                        ('DECIMAL', Decimal), ('NUMERIC', Decimal), ('MONEY', Decimal),
                        ('BIT', lambda t: int(float(t)) != 0), ('BIGINT', lambda t: BigInt(t))]:
    sqlite3.register_converter(_decl, converter(_convert))
sqlite3.register_adapter(datetime.datetime, datetime_text)
sqlite3.register_adapter(Decimal, str)


def kind_of(v):
    if isinstance(v, bool):
        return 'bit'
    return {int: 'int', BigInt: 'int', float: 'float', Decimal: 'decimal', datetime.datetime: 'datetime',
            bytes: 'bytes'}.get(type(v), 'str')


def column_type(values):
    """The SQL Server type of a result column, from its values."""
    values = [v for v in values if v is not None]
    kinds = {kind_of(v) for v in values}
    if kinds == {'bit'}:
        return Type(BITN, 1, 0, 0)
    if kinds and kinds <= {'int', 'bit'}:
        big = any(isinstance(v, BigInt) or not -2**31 <= v < 2**31 for v in values)
        return Type(INTN, 8 if big else 4, 0, 0)
    if kinds and kinds <= {'int', 'bit', 'decimal'}:
        scale = max(-v.as_tuple().exponent if isinstance(v, Decimal) else 0 for v in values)
        return Type(DECIMALN, 17, 38, min(max(scale, 0), 38))
    if kinds and kinds <= {'int', 'bit', 'decimal', 'float'}:
        return Type(FLTN, 8, 0, 0)
    if kinds == {'datetime'}:
        return Type(DATETIMN, 8, 0, 0)
    if kinds == {'bytes'}:
        return Type(BIGVARBINARY, MAX if any(len(v) > 8000 for v in values) else 8000, 0, 0)
    longest = max((len(str(v).encode('utf-16-le')) for v in values), default=0)
    return Type(NVARCHAR, MAX if longest > 8000 else 8000, 0, 0)


def declared_type(decl):
    """The SQL Server type of a table column, from its declared SQLite type (for SET FMTONLY)."""
    d = (decl or '').upper()
    m = re.search(r'\(\s*(\d+)\s*(?:,\s*(\d+)\s*)?\)', d)
    n = int(m.group(1)) if m else 0
    if 'BIGINT' in d:
        return Type(INTN, 8, 0, 0)
    if 'INT' in d:
        return Type(INTN, 4, 0, 0)
    if 'BIT' in d:
        return Type(BITN, 1, 0, 0)
    if 'CHAR' in d or 'TEXT' in d or 'CLOB' in d or not d:
        return Type(NVARCHAR, 2 * n if 0 < n <= 4000 else MAX, 0, 0)
    if 'DATE' in d or 'TIME' in d:
        return Type(DATETIMN, 8, 0, 0)
    if 'DEC' in d or 'NUM' in d or 'MONEY' in d:
        return Type(DECIMALN, 17, n or 18, int(m.group(2) or 0) if m else 0)  # SqlClient sends 17 bytes
    if 'REAL' in d or 'FLOA' in d or 'DOUB' in d:
        return Type(FLTN, 8, 0, 0)
    if 'BLOB' in d or 'BINARY' in d:
        return Type(BIGVARBINARY, n if 0 < n <= 8000 else MAX, 0, 0)
    return Type(NVARCHAR, MAX, 0, 0)


def coerce(v, t):
    """A value as the Python value of SQL Server type t (as SQL Server converts on output)."""
    kind = KIND[t.tds]
    if v is None:
        return None
    if kind == 'int':
        return int(v)
    if kind == 'bit':
        return str(v).lower() not in ('0', 'false', '')
    if kind == 'float':
        return float(v)
    if kind == 'decimal':
        return Decimal(str(v))
    if kind == 'datetime':
        return v if isinstance(v, datetime.datetime) else parse_datetime(str(v))
    if kind == 'bytes':
        return v if isinstance(v, bytes) else str(v).encode()
    s = datetime_text(v) if isinstance(v, datetime.datetime) else str(int(v)) if isinstance(v, bool) else str(v)
    if t.size != MAX and t.tds in UNICODE:
        s = s[:t.size // 2]
    while t.size != MAX and t.tds not in UNICODE and len(s.encode(CODEPAGE, 'replace')) > t.size:
        s = s[:-1]
    return s


# ---- reading TDS ------------------------------------------------------------------------------

class Reader:
    def __init__(self, data):
        self.data, self.pos = data, 0

    def take(self, n):
        if self.pos + n > len(self.data):
            raise ValueError('truncated TDS message')
        self.pos += n
        return self.data[self.pos - n:self.pos]

    def unpack(self, fmt):
        return struct.unpack('<' + fmt, self.take(struct.calcsize('<' + fmt)))[0]

    def text(self, chars):
        return self.take(2 * chars).decode('utf-16-le')

    def at_end(self):
        return self.pos >= len(self.data)

    def skip_all_headers(self):
        self.take(self.unpack('I') - 4)


def read_type(r):
    tds = r.unpack('B')
    if tds in (DECIMALN, NUMERICN):
        return Type(tds, r.unpack('B'), r.unpack('B'), r.unpack('B'))
    if tds in (INTN, BITN, FLTN, DATETIMN):
        return Type(tds, r.unpack('B'), 0, 0)
    if tds in (BIGVARCHAR, BIGCHAR, NVARCHAR, NCHAR, BIGVARBINARY, BIGBINARY):
        size = r.unpack('H')
        if KIND[tds] == 'str':
            r.take(5)  # collation
        return Type(tds, size, 0, 0)
    if tds in (TEXT, NTEXT):
        size = r.unpack('I')
        r.take(5)
        return Type(tds, size, 0, 0)
    raise ValueError('TDS type 0x%02X is not supported by the SQL Server stand-in' % tds)


def read_value(r, t):
    kind = KIND[t.tds]
    if t.tds in (TEXT, NTEXT):
        n = r.unpack('I')
        raw = None if n == 0xFFFFFFFF else r.take(n)
    elif kind in ('str', 'bytes') and t.size == MAX:
        raw = None
        if r.unpack('Q') != 0xFFFFFFFFFFFFFFFF:
            chunks = []
            while (n := r.unpack('I')):
                chunks.append(r.take(n))
            raw = b''.join(chunks)
    elif kind in ('str', 'bytes'):
        n = r.unpack('H')
        raw = None if n == 0xFFFF else r.take(n)
    else:
        n = r.unpack('B')
        raw = r.take(n) if n else None
    if raw is None or kind == 'bytes':
        return raw
    if kind == 'str':
        return raw.decode('utf-16-le' if t.tds in UNICODE else CODEPAGE)
    if kind == 'int':
        return int.from_bytes(raw, 'little', signed=True)
    if kind == 'bit':
        return raw[0] != 0
    if kind == 'float':
        return struct.unpack('<d' if n == 8 else '<f', raw)[0]
    if kind == 'decimal':
        v = Decimal(int.from_bytes(raw[1:], 'little')).scaleb(-t.scale)
        return v if raw[0] else -v
    if n == 4:  # smalldatetime
        days, minutes = struct.unpack('<HH', raw)
        return EPOCH + datetime.timedelta(days=days, minutes=minutes)
    days, ticks = struct.unpack('<iI', raw)  # datetime: days since 1900, 1/300 s since midnight
    return EPOCH + datetime.timedelta(days=days, milliseconds=round(ticks * 10 / 3))


# ---- writing TDS ------------------------------------------------------------------------------

def b_varchar(s):
    return bytes([len(s.encode('utf-16-le')) // 2]) + s.encode('utf-16-le')


def type_info(t):
    if t.tds in (DECIMALN, NUMERICN):
        return bytes([t.tds, t.size, t.prec, t.scale])
    if KIND[t.tds] in ('str', 'bytes'):
        return bytes([t.tds]) + struct.pack('<H', t.size) + (COLLATION if KIND[t.tds] == 'str' else b'')
    return bytes([t.tds, t.size])


def value_bytes(t, v):
    kind = KIND[t.tds]
    if kind in ('str', 'bytes'):
        raw = v if v is None or kind == 'bytes' else v.encode('utf-16-le' if t.tds in UNICODE else CODEPAGE, 'replace')
        if t.size == MAX:
            if raw is None:
                return b'\xff' * 8
            return struct.pack('<Q', len(raw)) + (struct.pack('<I', len(raw)) + raw if raw else b'') + b'\0\0\0\0'
        return b'\xff\xff' if raw is None else struct.pack('<H', len(raw)) + raw
    if v is None:
        return b'\0'
    if kind == 'int':
        raw = v.to_bytes(t.size, 'little', signed=True)
    elif kind == 'bit':
        raw = bytes([1 if v else 0])
    elif kind == 'float':
        raw = struct.pack('<d' if t.size == 8 else '<f', v)
    elif kind == 'decimal':
        n = int(v.scaleb(t.scale).to_integral_value(ROUND_HALF_UP))
        raw = bytes([n >= 0]) + abs(n).to_bytes(t.size - 1, 'little')
    else:
        delta = v - EPOCH
        ticks = round((delta.seconds + delta.microseconds / 1e6) * 300)
        raw = struct.pack('<iI', delta.days + ticks // 25920000, ticks % 25920000)
    return bytes([len(raw)]) + raw


def result_set(names, rows):
    types = [column_type([row[i] for row in rows]) for i in range(len(names))]
    out = [bytes([COLMETADATA]) + struct.pack('<H', len(names))]
    out += [struct.pack('<IH', 0, 1) + type_info(t) + b_varchar(name) for name, t in zip(names, types)]
    out += [bytes([ROW]) + b''.join(value_bytes(t, coerce(v, t)) for t, v in zip(types, row)) for row in rows]
    return b''.join(out)


def done(token=DONE, status=0, cmd=0, count=0):
    return struct.pack('<BHHQ', token, status, cmd, count)


def env_change(kind, new, old):
    body = bytes([kind]) + new + old
    return b'\xe3' + struct.pack('<H', len(body)) + body


class SqlError(Exception):
    """An error that SQL Server reports with a number of its own."""
    def __init__(self, message, number):
        super().__init__(message)
        self.number = number


def error(message, number=50000, severity=16):
    body = struct.pack('<iBB', number, 1, severity) + struct.pack('<H', len(message.encode('utf-16-le')) // 2)
    body += message.encode('utf-16-le') + b_varchar('sqlserver-stand-in') + b_varchar('') + struct.pack('<i', 1)
    return b'\xaa' + struct.pack('<H', len(body)) + body


def return_value(ordinal, name, t, v):
    return b'\xac' + struct.pack('<H', ordinal) + b_varchar(name) + b'\x01' + struct.pack('<IH', 0, 1) \
        + type_info(t) + value_bytes(t, v)


# ---- T-SQL -> SQLite ---------------------------------------------------------------------------

TOKEN = re.compile(r"""(?P<space>\s+|--[^\n]*|/\*.*?\*/)
    |(?P<string>[Nn]?'(?:[^']|'')*')
    |(?P<quoted>"(?:[^"]|"")*"|\[(?:[^\]]|\]\])*\])
    |(?P<var>@@?\w+)
    |(?P<word>[^\W\d]\w*)
    |(?P<other>0x[0-9a-fA-F]*|\d+\.?\d*(?:[eE][-+]?\d+)?|<>|!=|<=|>=|!<|!>|\|\||.)""", re.S | re.X)


def split_batch(sql):
    """The statements of a batch, as lists of (kind, text) tokens: split at ';' and around the
    session options (SET NOCOUNT ON, SET FMTONLY OFF ...), which T-SQL needs no ';' for."""
    toks = [(m.lastgroup, m.group()) for m in TOKEN.finditer(sql) if m.lastgroup != 'space']
    statements, current, depth, block, i = [], [], 0, 0, 0
    while i < len(toks):
        text = toks[i][1]
        j = i + 1
        while j + 1 < len(toks) and toks[j][0] == 'word' and toks[j + 1][1] == ',':
            j += 2  # SET ANSI_NULLS, ANSI_WARNINGS ON
        if (toks[i][0] == 'word' and text.upper() in ('BEGIN', 'CASE', 'END')
                and not (j < len(toks) and toks[j][1].upper() in ('TRAN', 'TRANSACTION'))):
            block += (text.upper() != 'END') - (text.upper() == 'END' and block > 0)
            if block == 0 and text.upper() == 'END' and current[:1] and current[0][1].upper() == 'IF':
                statements.append(current + [toks[i]])  # IF .. BEGIN .. END needs no ';'
                current, i = [], i + 1
                continue
        if (depth == 0 and block == 0 and text.upper() == 'SET' and j + 1 < len(toks) and toks[j][0] == 'word'
                and (toks[j + 1][0] == 'word' or toks[j + 1][1][0].isdigit())):
            statements += [current, toks[i:j + 2]]
            current, i = [], j + 2
            continue
        if depth == 0 and block == 0 and text == ';':
            statements.append(current)
            current = []
        else:
            depth += (text == '(') - (text == ')')
            current.append(toks[i])
        i += 1
    return [s for s in statements + [current] if s]


def unquote(name):
    return name[1:-1].replace(']]', ']') if name[:1] == '[' else name.strip('"')


def argument_end(toks, i):
    """The index of the ',' or ')' that ends the argument starting at i."""
    level = 0
    while i < len(toks) and (level or toks[i][1] not in (',', ')')):
        level += (toks[i][1] == '(') - (toks[i][1] == ')')
        i += 1
    return i


def closing(toks, i):
    """The index of the ')' that closes the '(' at i."""
    level = 0
    for j in range(i, len(toks)):
        level += (toks[j][1] == '(') - (toks[j][1] == ')')
        if level == 0:
            return j
    return len(toks)


def union_operand(toks, i):
    """Whether the '(' at i opens a parenthesised SELECT that is an operand of UNION/EXCEPT/INTERSECT
    (standing as a whole operand, not a subquery such as x IN (SELECT ..))."""
    if i + 1 >= len(toks) or toks[i + 1][1].upper() != 'SELECT':
        return False
    before = [text.upper() for _, text in toks[max(i - 2, 0):i]]
    end = closing(toks, i)
    return (before[-1:] in (['UNION'], ['EXCEPT'], ['INTERSECT']) or before == ['UNION', 'ALL']
            or (before[-1:] in ([], ['('], [';']) and end + 1 < len(toks)
                and toks[end + 1][1].upper() in ('UNION', 'EXCEPT', 'INTERSECT')))


def character_operand(toks, k):
    """Whether the operand at k (a string literal, CAST(.. AS char type), CONVERT(char type, ..)) is a string."""
    if k + 1 < len(toks) and toks[k][1].upper() in ('CAST', 'CONVERT') and toks[k + 1][1] == '(':
        inner = [text.upper() for _, text in toks[k + 2:closing(toks, k + 1)]]
        of = len(inner) - inner[::-1].index('AS') if toks[k][1].upper() == 'CAST' and 'AS' in inner else 0
        return re.fullmatch(r'N?(VAR)?CHAR', inner[of] if of < len(inner) else '') is not None
    return 0 <= k < len(toks) and toks[k][0] == 'string'


def opening(toks, i):
    """The index of the '(' that the ')' at i closes."""
    level = 0
    for j in range(i, -1, -1):
        level += (toks[j][1] == ')') - (toks[j][1] == '(')
        if level == 0:
            return j
    return 0


def rewrite(toks, db):
    """T-SQL -> SQLite: the few rewrites the program's own SQL needs."""
    out, limits, depth, i = [], {}, 0, 0
    while i < len(toks):
        kind, text = toks[i]
        up = text.upper()
        after = toks[i + 1][1] if i + 1 < len(toks) else ''
        if kind == 'string' and text[0] in 'Nn':
            text = text[1:]
        elif kind == 'quoted' and text[0] == '[':
            text = '"' + unquote(text).replace('"', '""') + '"'
        elif up == '@@TRANCOUNT':
            text = '1' if db.in_transaction else '0'
        elif up == '@@VERSION':
            text = "'%s'" % VERSION
        elif kind == 'var':
            text = text.lower()
        elif text == '+' and i > 0 and (character_operand(toks, i + 1) or character_operand(
                toks, opening(toks, i - 1) - 1 if toks[i - 1][1] == ')' else i - 1)):
            text = '||'  # T-SQL joins strings with +
        elif kind == 'word' and up == 'ISNULL' and after == '(':
            text = 'ifnull'
        elif kind == 'word' and up == 'TOP' and i > 0 and toks[i - 1][1].upper() in ('SELECT', 'DISTINCT', 'ALL'):
            # TOP n, TOP (expression): LIMIT at the end of this select
            end = argument_end(toks, i + 2) + 1 if after == '(' else i + 2
            limits[depth] = rewrite(toks[i + 1:end], db)
            i = end
            continue
        elif kind == 'word' and up in ('CONVERT', 'DATEDIFF') and after == '(':
            # the first argument (a type, a date part) becomes a string
            end = argument_end(toks, i + 2)
            out += [text, '(', "'%s'" % ''.join(t for _, t in toks[i + 2:end])]
            depth, i = depth + 1, end
            continue
        elif text == '(':
            if union_operand(toks, i):  # SQLite takes no parenthesised operands of UNION
                out += ['SELECT', '*', 'FROM']
            depth += 1
        elif text == ')':
            if depth in limits:
                out.append('LIMIT ' + limits.pop(depth))
            depth -= 1
        out.append(text)
        i += 1
    if 0 in limits:
        out.append('LIMIT ' + limits.pop(0))
    return ' '.join(out)


def to_datetime(v):
    return v if isinstance(v, datetime.datetime) else parse_datetime(str(v))


def datediff(part, a, b):
    if a is None or b is None:
        return None
    a, b, p = to_datetime(a), to_datetime(b), part.lower()
    if p in ('year', 'yy', 'yyyy'):
        return b.year - a.year
    if p in ('month', 'mm', 'm'):
        return (b.year - a.year) * 12 + b.month - a.month
    if p in ('day', 'dd', 'd'):
        return (b.date() - a.date()).days
    unit = {'hour': 3600, 'hh': 3600, 'minute': 60, 'mi': 60, 'n': 60, 'second': 1, 'ss': 1, 's': 1}[p]
    return int((b - EPOCH).total_seconds() // unit - (a - EPOCH).total_seconds() // unit)


def convert(type_, v, style=None):
    """CONVERT(varchar(n), value[, 120 | 108]): the forms the program uses."""
    m = re.fullmatch(r'n?(?:var)?char(?:\((\d+)\))?', type_.lower())
    if not m:
        raise ValueError('CONVERT to %s is not supported by the SQL Server stand-in' % type_)
    if v is None:
        return None
    s = to_datetime(v).strftime({120: '%Y-%m-%d %H:%M:%S', 108: '%H:%M:%S'}[style]) if style else str(v)
    return s[:int(m.group(1))] if m.group(1) else s


def stub_id(name):
    """The id of a table or procedure in sysobjects, from its name."""
    return zlib.crc32(name.lower().encode()) & 0x7FFFFFFF


def open_db(path):
    db = sqlite3.connect(path, timeout=30, isolation_level=None, detect_types=sqlite3.PARSE_DECLTYPES)
    db.create_function('getdate', 0, lambda: datetime_text(datetime.datetime.now()))
    db.create_function('len', 1, lambda s: None if s is None else len(str(s).rstrip(' ')), deterministic=True)
    db.create_function('datediff', 3, datediff, deterministic=True)
    db.create_function('convert', 2, convert, deterministic=True)
    db.create_function('convert', 3, convert, deterministic=True)
    db.create_function('stub_id', 1, stub_id, deterministic=True)

    def object_id(name):
        found = db.execute('select id from sysobjects where name = ?', (unquote(str(name).split('.')[-1]),)).fetchone()
        return found[0] if found else None
    db.create_function('object_id', 1, object_id)
    return db


# ---- the server --------------------------------------------------------------------------------

class Connection(socketserver.BaseRequestHandler):
    """One client connection, with its own SQLite connection (and so its own transaction)."""

    def handle(self):
        self.db = open_db(self.server.db_path)
        self.packet_size, self.packet_id, self.transaction_id, self.bulk_table = 4096, 0, 0, None
        handlers = {PRELOGIN: self.prelogin, LOGIN: self.login, BATCH: self.batch, RPC: self.rpc,
                    TRANSACTION: self.transaction, BULK: self.bulk_load, ATTENTION: lambda _: done(status=ATTN)}
        try:
            while True:
                kind, status, data = self.read_message()
                if kind not in handlers:
                    break
                if status & 0x08 and self.db.in_transaction:  # a pooled connection reused: reset it
                    self.db.execute('rollback')
                self.send(handlers[kind](data))
        except (EOFError, ConnectionError):
            pass
        finally:
            self.db.close()

    def receive(self, n):
        data = b''
        while len(data) < n:
            chunk = self.request.recv(n - len(data))
            if not chunk:
                raise EOFError
            data += chunk
        return data

    def read_message(self):
        data, first = b'', None
        while True:
            kind, status, length = struct.unpack('>BBH', self.receive(8)[:4])
            first = status if first is None else first
            data += self.receive(length - 8)
            if status & 0x01:
                return kind, first, data

    def send(self, payload):
        step = self.packet_size - 8
        for start in range(0, max(len(payload), 1), step):
            chunk = payload[start:start + step]
            last = start + step >= len(payload)
            self.packet_id = (self.packet_id + 1) % 256
            self.request.sendall(struct.pack('>BBHHBB', REPLY, last, len(chunk) + 8, 0, self.packet_id, 0) + chunk)

    def prelogin(self, data):
        # version 15.0.2000, encryption not supported, no instance, no thread id, no MARS
        options = [(0, bytes([15, 0, 0x07, 0xD0, 0, 0])), (1, b'\x02'), (2, b'\x00'), (3, b''), (4, b'\x00')]
        offset, head, body = 5 * len(options) + 1, b'', b''
        for token, value in options:
            head += struct.pack('>BHH', token, offset + len(body), len(value))
            body += value
        return head + b'\xff' + body

    def login(self, data):
        def field(at):
            offset, chars = struct.unpack_from('<HH', data, at)
            return data[offset:offset + 2 * chars].decode('utf-16-le')
        requested = struct.unpack_from('<I', data, 8)[0]
        self.packet_size = requested if 512 <= requested <= 32767 else 4096
        name = 'Microsoft SQL Server'.encode('utf-16-le')
        ack = b'\x01' + bytes([0x74, 0, 0, 4]) + bytes([len(name) // 2]) + name + bytes([15, 0, 0x07, 0xD0])
        return (env_change(1, b_varchar(field(68) or 'master'), b_varchar('master'))
                + env_change(7, b'\x05' + COLLATION, b'\x00')
                + b'\xad' + struct.pack('<H', len(ack)) + ack
                + env_change(4, b_varchar(str(self.packet_size)), b_varchar('4096'))
                + done())

    def batch(self, data):
        r = Reader(data)
        r.skip_all_headers()
        out = []
        try:
            self.run(data[r.pos:].decode('utf-16-le'), {}, DONE, out)
            return b''.join(out) + done()
        except Exception as e:
            return b''.join(out) + error(str(e), getattr(e, 'number', 50000)) + done(status=ERROR)

    def rpc(self, data):
        out = []
        try:
            r = Reader(data)
            r.skip_all_headers()
            n = r.unpack('H')
            name = r.text(n) if n != 0xFFFF else {10: 'sp_executesql'}.get(r.unpack('H'))
            if not name:
                raise ValueError('this system procedure is not supported by the SQL Server stand-in')
            r.unpack('H')  # option flags
            params = []
            while not r.at_end():
                pname, status, t = r.text(r.unpack('B')), r.unpack('B'), read_type(r)
                params.append(Param(pname, t, read_value(r, t), bool(status & 1)))
            if name.lower() in ('sp_executesql', 'sys.sp_executesql'):
                self.run(params[0].value, self.binds(params[2:]), DONEINPROC, out)
            else:
                self.call_procedure(name, params, out)
            return b''.join(out) + done(DONEPROC)
        except Exception as e:
            return b''.join(out) + error(str(e), getattr(e, 'number', 50000)) + done(DONEPROC, ERROR)

    @staticmethod
    def binds(params):
        binds = {p.name.lstrip('@'): p.value for p in params}
        return {**binds, **{k.lower(): v for k, v in binds.items()}}

    def call_procedure(self, name, params, out):
        def plain(v):
            return datetime_text(v) if isinstance(v, datetime.datetime) else v.hex() if isinstance(v, bytes) else str(v)
        short = unquote(name.split('.')[-1])
        stored = self.db.execute('select query from stub_procedures where name = ?', (short,)).fetchone()
        if not stored:
            raise SqlError("Could not find stored procedure '%s'." % name, 2812)
        recorded = json.dumps({p.name.lstrip('@'): p.value for p in params}, ensure_ascii=False, default=plain)
        self.db.execute('insert into stub_calls(name, params) values (?, ?)', (name, recorded))
        last = self.run(stored[0], self.binds(params), DONEINPROC, out, tsql=False)
        row = dict(zip((n.lower() for n in last[0]), last[1][-1])) if last and last[1] else {}
        out.append(b'\x79' + struct.pack('<i', 0))  # return status
        for ordinal, p in enumerate(params):
            if p.output:
                t = Type(NVARCHAR, MAX, 0, 0) if p.type.tds in (TEXT, NTEXT) else p.type
                out.append(return_value(ordinal, p.name, t, coerce(row.get(p.name.lstrip('@').lower()), t)))

    def run(self, sql, binds, done_token, out, tsql=True):
        """Runs the statements of a batch, adding their results to out; returns the last result set."""
        fmtonly, last = False, None
        for st in split_batch(sql):
            words = [text.upper() for _, text in st[:2]]
            if words[0] == 'IF':
                last = self.run_if(st, binds, done_token, out) or last
                continue
            if words[0] == 'SET':
                if words[1] == 'FMTONLY':
                    fmtonly = st[-1][1].upper() == 'ON'
                continue
            if words == ['INSERT', 'BULK']:  # SqlBulkCopy: the rows follow in a bulk load message
                name = itertools.takewhile(lambda token: token[1] != '(', st[2:])
                self.bulk_table = unquote([text for kind, text in name if kind in ('word', 'quoted')][-1])
                out.append(done(done_token, MORE))
                continue
            if words[0] in ('EXEC', 'EXECUTE') and 'sp_tablecollations' in ''.join(t for _, t in st).lower():
                table = unquote(st[-1][1].lstrip('Nn').strip("'").split('.')[-1])
                columns = self.db.execute('select cid + 1, name, null, null from pragma_table_info(?)', (table,)).fetchall()
                out.append(result_set(['colid', 'name', 'tds_collation', 'collation_name'], columns)
                           + done(done_token, MORE | COUNT, SELECT_CMD, len(columns)))
                continue
            text = rewrite(st, self.db) if tsql else ' '.join(t for _, t in st)
            if fmtonly:  # column names and declared types only, no rows
                self.db.execute('create temp view stub_fmtonly as ' + text)
                try:
                    info = self.db.execute("select name, type from pragma_table_info('stub_fmtonly', 'temp')").fetchall()
                finally:
                    self.db.execute('drop view temp.stub_fmtonly')
                out.append(bytes([COLMETADATA]) + struct.pack('<H', len(info))
                           + b''.join(struct.pack('<IH', 0, 1) + type_info(declared_type(d)) + b_varchar(n) for n, d in info)
                           + done(done_token, MORE | COUNT, SELECT_CMD, 0))
                continue
            cursor = self.db.execute(text, binds)
            if cursor.description:
                last = ([d[0] for d in cursor.description], cursor.fetchall())
                out.append(result_set(*last) + done(done_token, MORE | COUNT, SELECT_CMD, len(last[1])))
            else:
                counted = cursor.rowcount >= 0
                out.append(done(done_token, MORE | (COUNT if counted else 0), OTHER_CMD, max(cursor.rowcount, 0)))
        return last

    def run_if(self, st, binds, done_token, out):
        """IF [NOT] EXISTS (select ..) followed by a statement or a BEGIN .. END block."""
        i = 2 if st[1][1].upper() == 'NOT' else 1
        if st[i][1].upper() != 'EXISTS' or st[i + 1][1] != '(':
            raise ValueError('only IF [NOT] EXISTS (..) is supported by the SQL Server stand-in')
        end = closing(st, i + 1)
        holds = self.db.execute('select ' + rewrite(st[i:end + 1], self.db), binds).fetchone()[0]
        body = st[end + 1:]
        if body and body[0][1].upper() == 'BEGIN' and body[-1][1].upper() == 'END':
            body = body[1:-1]
        if bool(holds) != (i == 2):
            return self.run(' '.join(text for _, text in body), binds, done_token, out)

    def bulk_load(self, data):
        r, columns, rows = Reader(data), [], []
        try:
            while not r.at_end():
                token = r.unpack('B')
                if token == COLMETADATA:
                    for _ in range(r.unpack('H')):
                        r.take(6)  # user type, flags
                        t = read_type(r)
                        if t.tds in (TEXT, NTEXT):
                            for _ in range(r.unpack('B')):
                                r.text(r.unpack('H'))  # table name parts
                        columns.append((r.text(r.unpack('B')), t))
                elif token == ROW:
                    rows.append([read_value(r, t) for _, t in columns])
                else:
                    break  # DONE
            names = ', '.join('"%s"' % n.replace('"', '""') for n, _ in columns)
            sql = 'insert into "%s" (%s) values (%s)' % (self.bulk_table.replace('"', '""'), names,
                                                           ', '.join('?' * len(columns)))
            self.db.execute('savepoint bulk_copy')  # all rows or none, in a transaction or not
            try:
                self.db.executemany(sql, rows)
            except Exception:
                self.db.execute('rollback to bulk_copy')
                raise
            finally:
                self.db.execute('release bulk_copy')
            return done(status=COUNT, count=len(rows))
        except Exception as e:
            return error(str(e)) + done(status=ERROR)

    def transaction(self, data):
        r = Reader(data)
        r.skip_all_headers()
        request = r.unpack('H')
        descriptor = struct.pack('<BQ', 8, self.transaction_id)
        try:
            if request == 5:  # begin
                self.db.execute('begin')
                self.transaction_id += 1
                return env_change(8, struct.pack('<BQ', 8, self.transaction_id), b'\x00') + done()
            if request in (7, 8):  # commit, rollback
                self.db.execute('commit' if request == 7 else 'rollback')
                return env_change(9 if request == 7 else 10, b'\x00', descriptor) + done()
            raise ValueError('transaction request %d is not supported by the SQL Server stand-in' % request)
        except Exception as e:
            return error(str(e)) + done(status=ERROR)


class Server(socketserver.ThreadingTCPServer):
    daemon_threads = True
    allow_reuse_address = True


def main():
    parser = argparse.ArgumentParser(description="Stand-in for the ERP's SQL Server: TDS on 127.0.0.1, data in SQLite.")
    parser.add_argument('--port', type=int, required=True)
    parser.add_argument('--db', required=True, help='the SQLite file holding the data')
    args = parser.parse_args()
    db = sqlite3.connect(args.db)
    db.execute('pragma journal_mode=wal')
    db.executescript(SCHEMA)
    db.close()
    server = Server(('127.0.0.1', args.port), Connection)
    server.db_path = args.db
    sqlite3.enable_callback_tracebacks(True)  # why a function like DATEDIFF failed, on stderr
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    print('listening on %d' % server.server_address[1], flush=True)
    try:
        server.serve_forever()
    finally:
        server.server_close()


if __name__ == '__main__':
    main()
