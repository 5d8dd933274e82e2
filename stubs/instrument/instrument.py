#!/usr/bin/env python3
"""instrument.py: stand-in for a SCPI oscilloscope on a serial link (python3, standard library only).

What it replaces: a bench instrument that a concrete BriraVo.Equipment.ScpiDevice (006) talks to
through the serial driver Uart (005). stubs/instrument/start.sh makes a socat pseudo-terminal
pair; the C# side opens one end, this process holds the other (--pty).

Framing as ScpiParser (006) makes and reads it: a message is text ended by CR, LF or NUL (empty
ones are skipped); a message may hold several commands separated by ';'. Every reply is one
line ended by CR LF. Headers are matched without regard to case, in their short or long form
(CHAN or CHANNEL); a leading ':' is optional.
  *IDN?                       VENDOR,MODEL,SERIAL,FIRMWARE as given on the command line (sent
                              as they are, so a field holding a comma gives more than four)
  *RST                        probes back to 1, waveform source back to channel 1; counted
  *CLS                        clears the event status register and the error queue
  *WAI                        nothing to wait for (commands run in order)
  *ESR?  *STB?  *OPC?         event status (read clears it), status byte (4 error queued,
                              32 event status set), 1
  :SYSTem:ERRor?              oldest queued error, or 0,"No error"
  :CHANnel<n>:PROBe <x>       probe attenuation of channel n (1..--channels), x a number > 0
  :CHANnel<n>:PROBe?          that attenuation, e.g. 10
  :WAVeform:SOURce CHANnel<n> channel whose data the data query returns
  :WAVeform:SOURce?           e.g. CHAN1
  :WAVeform:DATA?             the --data samples (volts at the probe tip) times the source
                              channel's probe attenuation, as a comma-separated list
Errors go to the error queue and the event status register: unknown header -113 (ESR 32),
bad or missing value -224 (ESR 16), a query that is not one -113. Nothing else is answered.

Options: VENDOR MODEL SERIAL FIRMWARE --pty PATH [--channels N] [--data LIST] [--state DIR]
State file in --state DIR (rewritten after every command; made fresh at start):
  instrument.txt  "resets N", "clears N", "esr N", "errors N", "source N", "probe<n> X" lines.
  instrument.log  one line per message received and reply sent.
  ready           written once the pty is open.
"""
import argparse
import os
import re
import select
import termios
import time
import tty

HEADER = re.compile(r"^:?([A-Za-z*]+?)(\d*)((?::[A-Za-z]+)*)(\?)?$")


def mnemonic(word, long_form):
    """True when word is long_form's short form (its capitals) or its long form."""
    short = "".join(c for c in long_form if c.isupper() or c == "*")
    return word.upper() in (short, long_form.upper())


def fmt(x):
    return "%g" % x


class Instrument:
    def __init__(self, a):
        self.idn = ",".join([a.vendor, a.model, a.serial, a.firmware])
        self.channels = a.channels
        self.samples = [float(s) for s in a.data.split(",")]
        self.state = a.state
        self.resets = self.clears = 0
        self.esr = 0
        self.errors = []
        self.reset()
        self.resets = 0
        if self.state:
            os.makedirs(self.state, exist_ok=True)
            open(os.path.join(self.state, "instrument.log"), "w").close()
            self.save()

    def reset(self):
        self.probe = {n: 1.0 for n in range(1, self.channels + 1)}
        self.source = 1
        self.resets += 1

    def error(self, code, text, bit):
        self.errors.append('%d,"%s"' % (code, text))
        self.esr |= bit

    def log(self, text):
        if self.state:
            with open(os.path.join(self.state, "instrument.log"), "a") as f:
                f.write("%.3f %s\n" % (time.time(), text))

    def save(self):
        if not self.state:
            return
        lines = ["resets %d" % self.resets, "clears %d" % self.clears, "esr %d" % self.esr,
                 "errors %d" % len(self.errors), "source %d" % self.source]
        lines += ["probe%d %s" % (n, fmt(x)) for n, x in sorted(self.probe.items())]
        path = os.path.join(self.state, "instrument.txt")
        with open(path + ".tmp", "w") as f:
            f.write("\n".join(lines) + "\n")
        os.replace(path + ".tmp", path)

    def channel(self, text):
        """Channel number of 'CHANnel<n>' or '<n>', else None."""
        m = re.match(r"^(?:([A-Za-z]+))?(\d+)$", text.strip())
        if m and (m.group(1) is None or mnemonic(m.group(1), "CHANnel")):
            n = int(m.group(2))
            if 1 <= n <= self.channels:
                return n
        return None

    def command(self, text):
        """Runs one command; returns its reply line or None."""
        head, _, arg = text.strip().partition(" ")
        arg = arg.strip()
        m = HEADER.match(head)
        if not m:
            self.error(-113, "Undefined header", 32)
            return None
        root, suffix, rest, query = m.group(1), m.group(2), m.group(3), bool(m.group(4))
        words = [root] + [w for w in rest.split(":") if w]
        if len(words) == 1 and root.startswith("*") and not suffix:
            common = root.upper()
            if common == "*IDN" and query:
                return self.idn
            if common == "*RST" and not query:
                self.reset()
                return None
            if common == "*CLS" and not query:
                self.esr, self.errors = 0, []
                self.clears += 1
                return None
            if common == "*WAI" and not query:
                return None
            if common == "*ESR" and query:
                esr, self.esr = self.esr, 0
                return str(esr)
            if common == "*STB" and query:
                return str((4 if self.errors else 0) | (32 if self.esr else 0))
            if common == "*OPC" and query:
                return "1"
        elif len(words) == 2 and mnemonic(words[0], "SYSTem") and mnemonic(words[1], "ERRor") and query and not suffix:
            return self.errors.pop(0) if self.errors else '0,"No error"'
        elif len(words) == 2 and mnemonic(words[0], "CHANnel") and mnemonic(words[1], "PROBe"):
            n = self.channel(suffix or "1")
            if n is None:
                self.error(-114, "Header suffix out of range", 32)
                return None
            if query:
                return fmt(self.probe[n])
            try:
                x = float(arg)
            except ValueError:
                x = 0.0
            if x > 0:
                self.probe[n] = x
            else:
                self.error(-224, "Illegal parameter value", 16)
            return None
        elif len(words) == 2 and mnemonic(words[0], "WAVeform") and not suffix:
            if mnemonic(words[1], "SOURce"):
                if query:
                    return "CHAN%d" % self.source
                n = self.channel(arg)
                if n is None:
                    self.error(-224, "Illegal parameter value", 16)
                else:
                    self.source = n
                return None
            if mnemonic(words[1], "DATA") and query:
                k = self.probe[self.source]
                return ",".join(fmt(s * k) for s in self.samples)
        self.error(-113, "Undefined header", 32)
        return None

    def message(self, text):
        """Runs the ';'-separated commands of one message; returns the reply lines."""
        replies = [r for r in (self.command(c) for c in text.split(";") if c.strip()) if r is not None]
        self.log("rx %r tx %r" % (text, replies))
        self.save()
        return replies


def open_raw(path):
    fd = os.open(path, os.O_RDWR | os.O_NOCTTY | os.O_NONBLOCK)
    tty.setraw(fd, termios.TCSANOW)
    attrs = termios.tcgetattr(fd)
    attrs[3] &= ~termios.ECHO
    termios.tcsetattr(fd, termios.TCSANOW, attrs)
    return fd


def write_all(fd, data):
    while data:
        try:
            data = data[os.write(fd, data):]
        except BlockingIOError:
            select.select([], [fd], [], 1.0)


def main():
    ap = argparse.ArgumentParser(description="SCPI instrument stand-in (see the file's top).")
    for name in ("vendor", "model", "serial", "firmware"):
        ap.add_argument(name, help="*IDN? field")
    ap.add_argument("--pty", required=True, help="instrument end of the serial link")
    ap.add_argument("--channels", type=int, default=4, help="number of channels")
    ap.add_argument("--data", default="0,0.25,0.5,0.25,0,-0.25,-0.5,-0.25",
                    help="samples at the probe tip for :WAVeform:DATA?")
    ap.add_argument("--state", help="state directory")
    a = ap.parse_args()

    inst = Instrument(a)
    fd = open_raw(a.pty)
    termios.tcflush(fd, termios.TCIOFLUSH)
    if a.state:
        with open(os.path.join(a.state, "ready"), "w") as f:
            f.write("%d\n" % os.getpid())
    buf = b""
    while True:
        select.select([fd], [], [])
        try:
            data = os.read(fd, 4096)
        except (BlockingIOError, InterruptedError):
            continue
        except OSError:  # EIO: the far end is closed for now; wait and retry
            data = b""
        if not data:
            time.sleep(0.05)
            continue
        buf += data
        parts = re.split(rb"[\r\n\0]", buf)
        buf = parts.pop()
        for part in parts:
            if part.strip():
                for reply in inst.message(part.decode("latin-1")):
                    write_all(fd, (reply + "\r\n").encode("latin-1"))


if __name__ == "__main__":
    main()
