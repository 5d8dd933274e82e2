#!/usr/bin/env python3
"""board.py: stand-in for the ZigBee evaluation board (python3, standard library only).

What it replaces: the board on the program's two USB serial links. stubs/board/start.sh makes
two socat pseudo-terminal pairs; the program opens COM7 (MAC link) and COM8 (PHY link), this
process holds the other ends (--mac, --phy).

MAC link: HDLC frames as BriraVo.Communication.Parse.HDLC.HdlcParser makes and checks them
  (BriraVo.Communication.Parse.HDLC/src/HdlcParser.cs, ParseToSend / ParseReceived):
  0x7E, payload and CRC escaped (0x7E and 0x7D become 0x7D, byte ^ 0x20), 0x7E. The CRC is
  HdlcParser.HdlcCrc over the unescaped payload from 0xFFFF, sent low byte first. The payload
  is address, control (0), opcode, data: the marshalled message classes of BriraVo.ZIGBEE
  (sequential, Pack = 1, little-endian; an empty nested CData class marshals as one 0x00 byte).
  Replies are laid out so that ProtocolHdlc.AllocateAndMapToDataSet maps them to the confirm
  class the program waits for, and are built from the state below, never canned:
  MIB  (0x01) get 00 / set 01 + id(2): reply with the same opcode and id + the stored value
       (MibMessages picks the class by id). 0x3000 current channel (1 byte), 0x30FF MAC long
       address (8 bytes) and any --mib id; a set of a value of the stored length stores it
       (0x3000: 0 to 26). Unknown id: MibErrorMessage
       (opcode FF, error at byte 3) with 0xF4 MAC_UNSUPPORTED_ATTRIBUTE; a bad value 0xE8
       MAC_INVALID_PARAMETER. With --bootloader the board stays silent to MIB requests.
  SYS  (0x04) 01 status -> SysStatusConfirm (status byte = --status); 00 reset (code byte):
       counted in sys.txt; it ends both test modes and an open flash write; no reply (the
       decoder has no class for a reset reply).
  FLASH(0x10) 01 header set (address_base u32, image_len u32) -> FlashHeaderSetConfirm;
       03 write (packet_len u8, packet bytes) stored at address_base + bytes so far ->
       FlashWriteConfirm (packet_len, total u32), and the packet that completes image_len is
       answered FlashWriteConfirm and then FlashWriteConfirmSuccess (04, same layout);
       11 FIB write (base, checksum, crc, revision, size: u32 each) -> FlashFibWriteConfirm;
       12 set user trim (type, length, value) -> setUserTrimConfirm status 01 success / 00
       failure; 13 get user trim (type, 00) -> getUserTrimConfirm (type, status, value);
       14 reset user trims (all emptied) -> resetUserTrimConfirm.
       Trims: 0 MAC address (exactly 8 bytes), 1 32 kHz crystal, 2 32 MHz crystal, 3 RSSI
       offset, 4 TX tune (1 to 4 bytes each), kept as the bytes of the frame. Unknown type,
       empty trim or bad length: status 00. Flash faults: FlashErrorMessage (FF) with error
       01 malformed, 02 unsupported, 03 write without header, 04 length byte differs from the
       bytes sent, 05 more bytes than announced, 06 outside the flash.
  TEST (0x05) 13/14 enable/disable 32 MHz, 15/16 enable/disable 32 kHz test mode -> their
       confirms (same opcode); enabling starts from the oscillator's user trim (2 or 1) if
       set. 17/18 set 32 MHz/32 kHz trim (4 bytes) -> confirm status 00 success, 01 when that
       oscillator is not in test mode.
  Anything else is logged; addresses UI 00, PHY 02, MAC 03 and the ones above answer with
  their error message (header, opcode FF, error 02 unsupported); other addresses get none.
PHY link: each received line (\\n, \\r dropped) is logged and answered "ERROR: ...\\n".

Options: --mac PATH --phy PATH --state DIR --mac-address U64 --channel N (both required)
  [--mib ID=HEX]... [--trim TYPE=HEX]... [--trims-file FILE] [--status BYTE]
  [--flash-base ADDR] [--flash-size BYTES] [--bootloader]
  Numbers take 0x for hex; HEX is bytes in frame order, e.g. 0x30FF value bytes EFCDAB8967452301.
  --trim TYPE=HEX is applied after --trims-file; a later --trim of a type replaces an earlier.
State files in --state DIR (rewritten after every change; made fresh at start):
  board.log  one line per event: time, link, direction, bytes, meaning.
  mib.txt    "0x3000 0x0B" lines: id, value read little-endian as one hex number.
  sys.txt    "status 0x00", "resets N", "last_reset_code 0x01".
  flash.bin  flash memory image: byte i is flash address flash_base + i; bytes never written
             read 0xFF; the file ends at the highest byte written.
  flash.txt  "base 0x..", "fill 0xFF", "size N" (flash_size), "header_base 0x..",
             "header_len N", "collected N" (the current or last write session).
  fib.txt    "address_base 0x%08X", "size", "crc", "revision", "checksum" (one per line),
             or "none" before any FIB write.
  trims.txt  "<type> <HEX or -> # <name>" per trim; --trims-file reads the same form.
  testmode.txt  "32kHz enabled 0|1 trim HEX|-" and the same for 32MHz.
  ready      written once both links are open.
"""
import argparse
import os
import select
import sys
import termios
import time
import tty

FLAG, ESC, XOR = 0x7E, 0x7D, 0x20
ADDR_UI, ADDR_MIB, ADDR_PHY, ADDR_MAC, ADDR_SYS, ADDR_TEST, ADDR_FLASH = 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x10
OP_ERROR = 0xFF
PAD = b"\x00"  # an empty CData marshals as one byte
ERR_MALFORMED, ERR_UNSUPPORTED, ERR_NO_HEADER, ERR_LENGTH, ERR_OVERFLOW, ERR_RANGE = 1, 2, 3, 4, 5, 6
MAC_UNSUPPORTED_ATTRIBUTE, MAC_INVALID_PARAMETER = 0xF4, 0xE8
MIB_CHANNEL, MIB_LONG_ADDRESS = 0x3000, 0x30FF
TRIM_NAMES = {0: "mac_address", 1: "xtal_32khz", 2: "xtal_32mhz", 3: "rssi_offset", 4: "tx_tune"}
TRIM_LENGTHS = {0: (8, 8), 1: (1, 4), 2: (1, 4), 3: (1, 4), 4: (1, 4)}
OSC = {0x13: ("32MHz", True), 0x14: ("32MHz", False), 0x15: ("32kHz", True), 0x16: ("32kHz", False)}
OSC_TRIM_OPS = {0x17: "32MHz", 0x18: "32kHz"}
OSC_USER_TRIM = {"32kHz": 1, "32MHz": 2}


def crc_update(crc, b):
    """HdlcParser.HdlcCrc, step for step."""
    crc = ((crc >> 8) | (crc << 8)) & 0xFFFF
    crc ^= b
    crc ^= (crc & 0xFF) >> 4
    crc ^= ((crc << 8) & 0xFFFF) << 4
    crc &= 0xFFFF
    crc ^= ((crc & 0xFF) << 4) << 1
    return crc & 0xFFFF


def crc16(data):
    crc = 0xFFFF
    for b in data:
        crc = crc_update(crc, b)
    return crc


def encode_frame(payload):
    crc = crc16(payload)
    out = bytearray([FLAG])
    for b in bytes(payload) + bytes([crc & 0xFF, crc >> 8]):
        out += bytes([ESC, b ^ XOR]) if b in (FLAG, ESC) else bytes([b])
    out.append(FLAG)
    return bytes(out)


class Deframer:
    """Collects unescaped bytes between flags; yields (payload or None on CRC error, raw)."""

    def __init__(self):
        self.buf, self.esc = bytearray(), False

    def feed(self, data):
        frames = []
        for b in data:
            if b == FLAG:
                if len(self.buf) >= 4:
                    body, crc = bytes(self.buf[:-2]), self.buf[-2] | (self.buf[-1] << 8)
                    frames.append((body if crc16(body) == crc else None, bytes(self.buf)))
                elif self.buf:
                    frames.append((None, bytes(self.buf)))
                self.buf, self.esc = bytearray(), False
            elif b == ESC:
                self.esc = True
            else:
                self.buf.append(b ^ XOR if self.esc else b)
                self.esc = False
        return frames


def num(text):
    return int(text, 0)


def hexbytes(data):
    return data.hex().upper() if data else "-"


def parse_hex(text):
    text = text.strip()
    return b"" if text in ("", "-") else bytes.fromhex(text[2:] if text.lower().startswith("0x") else text)


def le(data):
    return int.from_bytes(data, "little")


class Board:
    def __init__(self, a):
        self.state, self.bootloader, self.status = a.state, a.bootloader, a.status & 0xFF
        self.mib = {MIB_CHANNEL: bytes([a.channel & 0xFF]), MIB_LONG_ADDRESS: a.mac_address.to_bytes(8, "little")}
        for item in a.mib:
            key, _, value = item.partition("=")
            self.mib[num(key)] = parse_hex(value)
        self.trims = {t: b"" for t in TRIM_NAMES}
        if a.trims_file:
            with open(a.trims_file) as f:
                for line in f:
                    fields = line.split("#")[0].split()
                    if len(fields) >= 2:
                        self.trims[num(fields[0])] = parse_hex(fields[1])
        for item in a.trim:
            key, _, value = item.partition("=")
            self.trims[num(key)] = parse_hex(value)
        if set(self.trims) != set(TRIM_NAMES):
            sys.exit("board.py: trim types are %s" % sorted(TRIM_NAMES))
        self.flash_base, self.flash_size = a.flash_base, a.flash_size
        self.session = None  # [address_base, image_len, collected]
        self.fib = None
        self.resets, self.last_reset = 0, None
        self.osc = {"32kHz": [False, b""], "32MHz": [False, b""]}
        os.makedirs(self.state, exist_ok=True)
        self.logf = open(self.path("board.log"), "w", buffering=1)
        with open(self.path("flash.bin"), "wb"):
            pass
        for save in (self.save_mib, self.save_sys, self.save_flash, self.save_fib, self.save_trims, self.save_test):
            save()

    # ---- state files ----
    def path(self, name):
        return os.path.join(self.state, name)

    def write(self, name, lines):
        tmp = self.path(name + ".tmp")
        with open(tmp, "w") as f:
            f.write("".join(line + "\n" for line in lines))
        os.replace(tmp, self.path(name))

    def log(self, text):
        self.logf.write("%s %s\n" % (time.strftime("%H:%M:%S"), text))

    def save_mib(self):
        self.write("mib.txt", ["0x%04X 0x%0*X" % (k, 2 * len(v), le(v)) for k, v in sorted(self.mib.items())])

    def save_sys(self):
        last = "-" if self.last_reset is None else "0x%02X" % self.last_reset
        self.write("sys.txt", ["status 0x%02X" % self.status, "resets %d" % self.resets, "last_reset_code " + last])

    def save_flash(self):
        s = self.session or [0, 0, 0]
        self.write("flash.txt", ["base 0x%08X" % self.flash_base, "fill 0xFF", "size %d" % self.flash_size,
                                 "header_base 0x%08X" % s[0], "header_len %d" % s[1], "collected %d" % s[2]])

    def save_fib(self):
        names = ("address_base", "size", "crc", "revision", "checksum")
        self.write("fib.txt", ["none"] if self.fib is None else ["%s 0x%08X" % (n, self.fib[n]) for n in names])

    def save_trims(self):
        self.write("trims.txt", ["%d %s # %s" % (t, hexbytes(self.trims[t]), TRIM_NAMES[t]) for t in sorted(TRIM_NAMES)])

    def save_test(self):
        self.write("testmode.txt", ["%s enabled %d trim %s" % (k, int(v[0]), hexbytes(v[1])) for k, v in sorted(self.osc.items())])

    def flash_write(self, address, data):
        with open(self.path("flash.bin"), "r+b") as f:
            f.seek(0, os.SEEK_END)
            offset = address - self.flash_base
            if f.tell() < offset:
                f.write(b"\xFF" * (offset - f.tell()))
            f.seek(offset)
            f.write(data)

    # ---- MAC link ----
    def handle(self, p):
        """Returns (list of reply payloads, text for the log)."""
        if len(p) < 3:
            return [], "too short"
        addr, op, data = p[0], p[2], p[3:]
        if addr == ADDR_MIB:
            return self.on_mib(op, data)
        if addr == ADDR_SYS:
            return self.on_sys(op, data)
        if addr == ADDR_FLASH:
            return self.on_flash(op, data)
        if addr == ADDR_TEST:
            return self.on_test(op, data)
        if addr in (ADDR_UI, ADDR_PHY, ADDR_MAC):
            return [bytes([addr, 0, OP_ERROR, ERR_UNSUPPORTED])], "unsupported address 0x%02X opcode 0x%02X" % (addr, op)
        return [], "unknown address 0x%02X, no reply" % addr

    def on_mib(self, op, data):
        if self.bootloader:
            return [], "MIB request while in bootloader, no reply"
        if len(data) < 2:
            return [self.mib_error(MAC_INVALID_PARAMETER)], "MIB malformed"
        oid, value = le(data[:2]), data[2:]
        if op not in (0, 1):
            return [self.mib_error(MAC_INVALID_PARAMETER)], "MIB unknown opcode 0x%02X" % op
        if oid not in self.mib:
            return [self.mib_error(MAC_UNSUPPORTED_ATTRIBUTE)], "MIB %s 0x%04X unsupported" % ("get set".split()[op], oid)
        if op == 1:
            if len(value) != len(self.mib[oid]) or (oid == MIB_CHANNEL and value[0] > 26):
                return [self.mib_error(MAC_INVALID_PARAMETER)], "MIB set 0x%04X bad value %s" % (oid, hexbytes(value))
            self.mib[oid] = bytes(value)
            self.save_mib()
        return [bytes([ADDR_MIB, 0, op]) + data[:2] + self.mib[oid]], "MIB %s 0x%04X = %s" % (
            "get set".split()[op], oid, hexbytes(self.mib[oid]))

    @staticmethod
    def mib_error(code):
        return bytes([ADDR_MIB, 0, OP_ERROR, code, 0, 0])

    def on_sys(self, op, data):
        if op == 0x01:
            return [bytes([ADDR_SYS, 0, op, self.status])], "SYS status 0x%02X" % self.status
        if op == 0x00:
            self.resets += 1
            self.last_reset = data[0] if data else None
            self.session = None
            for v in self.osc.values():
                v[0] = False
            self.save_sys(), self.save_flash(), self.save_test()
            return [], "SYS reset #%d (no reply)" % self.resets
        return [bytes([ADDR_SYS, 0, OP_ERROR, ERR_UNSUPPORTED])], "SYS unsupported opcode 0x%02X" % op

    def flash_error(self, code, text):
        return [bytes([ADDR_FLASH, 0, OP_ERROR, code])], "FLASH error %d: %s" % (code, text)

    def on_flash(self, op, data):
        hdr = bytes([ADDR_FLASH, 0, op])
        if op == 0x01:
            if len(data) < 8:
                return self.flash_error(ERR_MALFORMED, "header set too short")
            base, length = le(data[0:4]), le(data[4:8])
            if base < self.flash_base or base + length > self.flash_base + self.flash_size:
                self.session = None
                return self.flash_error(ERR_RANGE, "header 0x%08X+%d outside flash" % (base, length))
            self.session = [base, length, 0]
            self.save_flash()
            return [hdr + PAD], "FLASH header set base 0x%08X len %d" % (base, length)
        if op == 0x03:
            if not data:
                return self.flash_error(ERR_MALFORMED, "write without length byte")
            if self.session is None or self.session[2] >= self.session[1]:
                return self.flash_error(ERR_NO_HEADER, "write packet without an open header")
            plen, packet = data[0], data[1:]
            if plen != len(packet):
                return self.flash_error(ERR_LENGTH, "packet_len %d but %d bytes" % (plen, len(packet)))
            base, length, got = self.session
            if got + plen > length:
                return self.flash_error(ERR_OVERFLOW, "%d + %d bytes exceed image_len %d" % (got, plen, length))
            self.flash_write(base + got, packet)
            self.session[2] = got = got + plen
            self.save_flash()
            body = bytes([plen]) + got.to_bytes(4, "little")
            replies = [hdr + body]
            if got == length:
                replies.append(bytes([ADDR_FLASH, 0, 0x04]) + body)
            return replies, "FLASH write %d bytes at 0x%08X (%d/%d)" % (plen, base + got - plen, got, length)
        if op == 0x11:
            if len(data) < 20:
                return self.flash_error(ERR_MALFORMED, "FIB write too short")
            v = [le(data[i:i + 4]) for i in range(0, 20, 4)]
            self.fib = dict(zip(("address_base", "checksum", "crc", "revision", "size"), v))
            self.save_fib()
            return [hdr + PAD], "FLASH FIB write %s" % " ".join("%s=0x%X" % kv for kv in sorted(self.fib.items()))
        if op == 0x12:
            ok = self.set_trim(data)
            return [hdr + bytes([1 if ok else 0])], "FLASH set user trim %s -> %s" % (hexbytes(data), "ok" if ok else "failed")
        if op == 0x13:
            ttype = data[0] if data else 0xFF
            value = self.trims.get(ttype, b"")
            status = 1 if value else 0
            return [hdr + bytes([ttype, status]) + value], "FLASH get user trim %d -> status %d value %s" % (ttype, status, hexbytes(value))
        if op == 0x14:
            self.trims = {t: b"" for t in TRIM_NAMES}
            self.save_trims()
            return [hdr + PAD], "FLASH reset user trims"
        return self.flash_error(ERR_UNSUPPORTED, "unsupported opcode 0x%02X" % op)

    def set_trim(self, data):
        if len(data) < 2 or data[0] not in TRIM_NAMES:
            return False
        ttype, length, value = data[0], data[1], bytes(data[2:])
        low, high = TRIM_LENGTHS[ttype]
        if length != len(value) or not low <= length <= high:
            return False
        self.trims[ttype] = value
        self.save_trims()
        return True

    def on_test(self, op, data):
        hdr = bytes([ADDR_TEST, 0, op])
        if op in OSC:
            name, enable = OSC[op]
            self.osc[name][0] = enable
            if enable and self.trims[OSC_USER_TRIM[name]]:
                self.osc[name][1] = self.trims[OSC_USER_TRIM[name]]
            self.save_test()
            return [hdr + PAD], "TEST %s %s test mode" % ("enable" if enable else "disable", name)
        if op in OSC_TRIM_OPS:
            name = OSC_TRIM_OPS[op]
            if len(data) != 4:
                return [bytes([ADDR_TEST, 0, OP_ERROR, ERR_MALFORMED])], "TEST %s trim malformed" % name
            if not self.osc[name][0]:
                return [hdr + b"\x01"], "TEST set %s trim %s refused: not in test mode" % (name, hexbytes(data))
            self.osc[name][1] = bytes(data)
            self.save_test()
            return [hdr + b"\x00"], "TEST set %s trim %s" % (name, hexbytes(data))
        return [bytes([ADDR_TEST, 0, OP_ERROR, ERR_UNSUPPORTED])], "TEST unsupported opcode 0x%02X" % op


def open_raw(path):
    fd = os.open(path, os.O_RDWR | os.O_NOCTTY | os.O_NONBLOCK)
    tty.setraw(fd, termios.TCSANOW)
    attrs = termios.tcgetattr(fd)
    attrs[3] &= ~termios.ECHO
    termios.tcsetattr(fd, termios.TCSANOW, attrs)
    return fd


def write_all(fd, data, timeout=2.0):
    """Writes all of data; False if the link stayed full for timeout seconds (nobody reads)."""
    deadline = time.monotonic() + timeout
    while data:
        try:
            data = data[os.write(fd, data):]
        except BlockingIOError:
            if time.monotonic() > deadline:
                return False
            select.select([], [fd], [], 0.1)
    return True


def main():
    ap = argparse.ArgumentParser(description="Evaluation board stand-in (see the file's top).")
    ap.add_argument("--mac", required=True, help="board end of the MAC (HDLC) link")
    ap.add_argument("--phy", required=True, help="board end of the PHY (text) link")
    ap.add_argument("--state", required=True, help="state directory")
    ap.add_argument("--mac-address", type=num, required=True, help="MIB 0x30FF, 64-bit")
    ap.add_argument("--channel", type=num, required=True, help="MIB 0x3000")
    ap.add_argument("--mib", action="append", default=[], metavar="ID=HEX", help="more MIB values")
    ap.add_argument("--trim", action="append", default=[], metavar="TYPE=HEX", help="initial user trim")
    ap.add_argument("--trims-file", help="initial user trims in trims.txt form")
    ap.add_argument("--status", type=num, default=0, help="SysStatusConfirm status byte")
    ap.add_argument("--flash-base", type=num, default=0, help="lowest flash address")
    ap.add_argument("--flash-size", type=num, default=0x80000, help="flash size in bytes")
    ap.add_argument("--bootloader", action="store_true", help="stay silent to MIB requests")
    a = ap.parse_args()

    board = Board(a)
    mac, phy = open_raw(a.mac), open_raw(a.phy)
    termios.tcflush(mac, termios.TCIOFLUSH)
    termios.tcflush(phy, termios.TCIOFLUSH)
    deframer, line = Deframer(), bytearray()
    board.log("ready: mac %s phy %s" % (a.mac, a.phy))
    with open(board.path("ready"), "w") as f:
        f.write("%d\n" % os.getpid())
    while True:
        readable, _, _ = select.select([mac, phy], [], [])
        for fd in readable:
            try:
                data = os.read(fd, 4096)
            except (BlockingIOError, InterruptedError):
                continue
            except OSError:  # EIO: the far end is gone for now; wait and retry
                data = b""
            if not data:
                time.sleep(0.05)
                continue
            if fd == phy:
                line += data
                while b"\n" in line:
                    text, _, rest = bytes(line).partition(b"\n")
                    line = bytearray(rest)
                    text = text.replace(b"\r", b"").decode("latin-1")
                    reply = "ERROR: unknown command '%s'\n" % text
                    board.log("PHY rx %r tx %r" % (text, reply))
                    if not write_all(phy, reply.encode("latin-1")):
                        board.log("PHY link full, reply dropped")
                continue
            for payload, raw in deframer.feed(data):
                if payload is None:
                    board.log("MAC rx bad frame %s (CRC or length), dropped" % hexbytes(raw))
                    continue
                replies, text = board.handle(payload)
                board.log("MAC rx %s %s -> tx %s" % (hexbytes(payload), text, " ".join(hexbytes(r) for r in replies) or "-"))
                for r in replies:
                    if not write_all(mac, encode_frame(r)):
                        board.log("MAC link full, reply %s dropped" % hexbytes(r))


if __name__ == "__main__":
    main()
