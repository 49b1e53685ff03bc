#!/usr/bin/env python3
"""Stand-in (test environment only) for the two-channel mixed-signal oscilloscope unit on its USB
serial port (Silabs VCP, USB Vid_3195&Pid_f280), plus its Windows registry entries. Each unit is
a pseudo-terminal; the program opens the slave path as its serial port.

Frames from the program: "@LDS~", then byte pairs (upper, lower), then "~". A pair writes one
register: addr = upper & 0x0F, value = ((upper >> 4) & 3) << 6 | (lower & 0x3F) (bit 0x40 of
both bytes is filler; inverse of BufTransUpper/BufTransLower).

Register map (writes):
  1   read capture: the unit sends the block (its first 4095 bytes, see below; 1024 groups of
      4 bytes, group 0 dummy, sample k in group k+1: b0 = ch0 bits 0-7, b1 = ch0 bits 8-9 |
      ch1 bits 0-5 << 2, b2 = ch1 bits 6-9 | logic bits 0-3 << 4, b3 = logic bits 4-7), then
      goes idle
  2   status request: the unit answers one byte 0x20 | state | 0x40 if MISO (EEPROM data out)
      is high; state 1 idle, 4 armed and not triggered, 6 capture ready
  3   trigger control: bits 0-2 channel (0 A1, 1 A2, 2 logic pattern; others never trigger),
      bit 3 slope (0 rising voltage = falling count / pattern becomes true, 1 the mirror),
      bit 5 SlowMode (0x20, intervals >= 100000 ns), bits 6-7 mode (0 edge, 1 pulse wider
      than width, 2 pulse narrower than width; this stand-in treats both pulse modes as the
      edge trigger)
  4,5 trigger level raw count bits 0-7, bits 8-9
  6   bit-banged SPI: 0x01 clock, 0x02 MOSI, 0x20 select EEPROM (25xx, 128 bytes: 6 WREN,
      2 WRITE addr data.., 3 READ addr -> data; data bits are taken on rising clock edges; in
      a read's data phase each rising edge puts the next bit, MSB first, on MISO = status bit
      0x40), 0x10 select DAC 2 (offsets: 16-bit word MSB first, high byte 0x80 = channel 0,
      0x40 = channel 1, low 12 bits code), 0x08 select DAC 1 (logic threshold). A select bit
      going low ends its transfer.
  7,8 trigger position LSB, MSB: 15-bit magnitude, bit 15 sign, plus 11 (5 ns), 9 (10, 20 ns)
      or 3 (other intervals)
  9,10 clock divider MSB, LSB (CalcRateMSBLSB; SlowMode in reg 3 tells the repeated pairs apart)
  11  logic pattern '1' bits; 12 logic pattern don't-care ('X') bits
  13,15 pulse width in samples bits 0-7, bits 8-15 (kept, not used)
  14  control: 0x01 reset state machine, 0x02 arm, 0x08 force capture (when armed), 0x10 LED/ADC
      on, 0x40 ADC reset pulse, 0x80 channel 1 (A1) AC coupling

Analog model: A1 = 1 kHz sine of 1000 mV peak (+ --dc1 mV, removed when AC coupled), A2 = 500 Hz
sine of 500 mV peak (--ground: both amplitudes 0, the inputs grounded as for the offset
calibration; no analog edge then fires), logic = 8-bit counter +1 per us. Sample k is taken at
t0 + k * interval.
count = 512 - V/G - (Cdev - DAC) * R + noise(-1..1), clamped to 0..1023, G = 4.83 mV/count,
R = 1.45/4.83 counts per DAC code, Cdev = the unit's true zero code (2000/2010 + 7 * index).
On arm the first trigger event after now is found; t0 puts its first sample at TrigPosition + 3
(3 samples of latency, which FineTuneTriggerPosition removes by its search, or by its fixed shift
in auto mode; noise is kept from making a crossing in the few samples just before it); no event
(level out of range) leaves the unit armed (state 4).
Logic trigger: slope 0 fires when the counter starts to match the pattern, slope 1 when it stops
matching; an all-don't-care pattern matches at once. A forced capture is free-running.
The EEPROM lives in STATE/unit<i>.eeprom (delete it for a fresh one); a missing one is created as
a calibrated unit: format 2, model 7, serial (LE), then both pages 0 and 1 hold words x 10000
vbit = 4.83, OffsetVBit = 1.45 and the raw centers Cdev, as ReadEpromPage reads them.
A pseudo-terminal hands the reader at most 4095 bytes at a time, so the unit sends the block's
first 4095 bytes (ReadSerial needs more than 4094) and no byte is left pending.

Usage: msounit.py --state DIR [--units N] [--serial S ...] [--registry REGDIR]
Writes DIR/ports (one slave path per line) when ready; logs to stderr; SIGTERM/SIGINT end it.
Registry: Mono reads HKEY_LOCAL_MACHINE from $MONO_REGISTRY_PATH/LocalMachine/<key path in
lower case>/values.xml; run the program with MONO_REGISTRY_PATH=REGDIR.
"""
import argparse, math, os, pty, random, select, signal, struct, sys, time, tty, fcntl

G, R = 4.83, 1.45 / 4.83
SIG = ((1000.0, 1000.0), (500.0, 500.0))      # (Hz, mV peak) of A1, A2
FAST = {(0x02, 0x05): 5, (0x01, 0x03): 10, (0x03, 0x02): 20, (0x03, 0x08): 50, (0x03, 0x12): 100,
        (0x03, 0x26): 200, (0x03, 0x62): 500, (0x03, 0xC6): 1000, (0x07, 0x8E): 2000,
        (0x0F, 0xE6): 5000, (0x1F, 0xCE): 10000, (0x3F, 0x9E): 20000, (0x9F, 0x0E): 50000}
SLOW = {k: v * 100 for k, v in FAST.items() if v >= 1000}
SLOW[(0x9F, 0x0F)] = 10000000
PERIOD = 32000000                             # ns; common period of A1, A2 and the counter


def log(msg):
    sys.stderr.write('%.3f %s\n' % (time.time(), msg))
    sys.stderr.flush()


def byte_of(bits):
    return sum(b << (7 - i) for i, b in enumerate(bits[:8]))


class Unit:
    def __init__(self, idx, master, slave, path, state_dir, serial, dc1):
        self.idx, self.master, self.slave, self.path = idx, master, slave, path
        self.dc = (dc1, 0.0)
        self.cdev = (2000 + 7 * idx, 2010 + 7 * idx)
        # power-on registers: 1000 ns, trigger position 500, A1 rising edge at count 512
        self.reg = [0] * 16
        self.reg[9], self.reg[10], self.reg[7], self.reg[8], self.reg[5] = 0x03, 0xC6, 503 & 0xFF, 503 >> 8, 2
        self.ctl, self.state, self.capture, self.dac = 0, 1, None, [2048, 2048]
        self.r6, self.miso, self.wel, self.ee_in, self.dbits = 0, 0, False, [], {0x10: [], 0x08: []}
        self.buf, self.inframe, self.lastcfg = b'', False, None
        self.eepath = os.path.join(state_dir, 'unit%d.eeprom' % idx)
        try:
            with open(self.eepath, 'rb') as f:
                self.mem = bytearray(f.read(128).ljust(128, b'\0'))
        except FileNotFoundError:
            self.mem = bytearray(128)
            self.mem[0:4] = bytes((2, 7, serial & 0xFF, (serial >> 8) & 0xFF))
            cal = struct.pack('<6H', 48300, 48300, 14500, 14500, self.cdev[0], self.cdev[1])
            self.mem[4:16], self.mem[16:28] = cal, cal
            self.save()
        log('unit %d: %s serial %d' % (idx, path, self.mem[2] | self.mem[3] << 8))

    def save(self):
        with open(self.eepath + '.tmp', 'wb') as f:
            f.write(self.mem)
        os.replace(self.eepath + '.tmp', self.eepath)

    def send(self, data):                     # master is non-blocking; give up after ~0.2 s
        end = time.monotonic() + 0.2
        while data:
            try:
                data = data[os.write(self.master, data):]
            except BlockingIOError:
                if time.monotonic() > end:
                    log('unit %d: nobody reads, %d bytes dropped' % (self.idx, len(data)))
                    return
                select.select([], [self.master], [], 0.05)

    def feed(self, data):
        self.buf += data
        while self.buf:
            if not self.inframe:
                k = self.buf.find(b'@LDS~')
                if k < 0:
                    self.buf = self.buf[-4:]
                    return
                if k:
                    log('unit %d: %d stray bytes skipped' % (self.idx, k))
                self.buf, self.inframe = self.buf[k + 5:], True
            i = 0
            while i < len(self.buf):
                if self.buf[i] == 0x7E:
                    self.inframe = False
                    i += 1
                    break
                if i + 1 >= len(self.buf):
                    break
                up, lo = self.buf[i], self.buf[i + 1]
                i += 2
                if lo == 0x7E:
                    log('unit %d: broken pair, frame dropped' % self.idx)
                    self.inframe = False
                    break
                self.write(up & 0x0F, ((up >> 4) & 3) << 6 | (lo & 0x3F))
            self.buf = self.buf[i:]
            if self.inframe:
                return

    def write(self, a, v):
        if a == 2:
            self.send(bytes((0x20 | self.state | (0x40 if self.miso else 0),)))
        elif a == 1:
            data = self.capture or self.make(time.monotonic_ns() % PERIOD, self.interval(), None)
            self.send(data[:4095])
            log('unit %d: capture block sent (%s)' % (self.idx, 'ready' if self.capture else 'not ready, free-running'))
            self.state, self.capture = 1, None
        elif a == 14:
            self.control(v)
        elif a == 6:
            self.spi(v)
        else:
            self.reg[a] = v

    # ---- control register, arming and captures ----
    def control(self, v):
        old, self.ctl = self.ctl, v
        if (old ^ v) & 0x10:
            log('unit %d: LED %s' % (self.idx, 'on' if v & 0x10 else 'off'))
        if (old ^ v) & 0x80:
            log('unit %d: A1 %s coupled' % (self.idx, 'AC' if v & 0x80 else 'DC'))
        if v & 0x40 and not old & 0x40:
            log('unit %d: ADC reset' % self.idx)
        if v & 0x01:
            self.state, self.capture = 1, None
        elif v & 0x02 and not old & 0x02:
            self.arm()
        if v & 0x08 and not old & 0x08 and self.state == 4:
            self.capture, self.state = self.make(time.monotonic_ns() % PERIOD, self.interval(), None), 6
            log('unit %d: forced capture' % self.idx)

    def interval(self):
        key = (self.reg[9], self.reg[10])
        iv = (SLOW if self.reg[3] & 0x20 else FAST).get(key) or FAST.get(key) or SLOW.get(key)
        return iv or 1000

    def level(self):
        return self.reg[4] | (self.reg[5] & 3) << 8

    def arm(self):
        iv, trig = self.interval(), self.reg[3]
        add = 11 if iv == 5 else 9 if iv in (10, 20) else 3
        x = ((self.reg[8] << 8 | self.reg[7]) - add) & 0xFFFF
        pos = -(x & 0x7FFF) if x & 0x8000 else x
        ch, slope = trig & 7, (trig >> 3) & 1
        cfg = (iv, pos, trig, self.level(), self.reg[11], self.reg[12], self.reg[13] | self.reg[15] << 8, tuple(self.dac))
        if cfg != self.lastcfg:
            self.lastcfg = cfg
            log('unit %d: armed with interval %d ns, trigger position %d, trigger reg3=0x%02X (channel %d, slope %d, mode %d), '
                'level %d, pattern 1s=0x%02X X=0x%02X, width %d, offset DACs %d/%d'
                % ((self.idx,) + cfg[:3] + (ch, slope, trig >> 6) + cfg[3:7] + cfg[7]))
        now = time.monotonic_ns() % PERIOD
        tn = self.trigger_time(now, iv, ch, slope)
        if tn is None:
            self.state = 4
        else:
            self.capture, self.state = self.make(tn - (pos + 3) * iv, iv, (ch, slope, pos + 3)), 6

    def count(self, ch, t):                   # noiseless count of channel ch at time t (ns)
        f, a = SIG[ch]
        dc = 0.0 if ch == 0 and self.ctl & 0x80 else self.dc[ch]
        v = a * math.sin(2 * math.pi * f * 1e-9 * t) + dc
        return 512 - v / G - (self.cdev[ch] - self.dac[ch]) * R

    def trigger_time(self, now, iv, ch, slope):
        """Time of the first sample after the first trigger event after now, or None."""
        u = random.uniform(0.01, 0.99)
        if ch in (0, 1):
            lv = self.level()
            if not (1 <= lv <= 1023 if slope == 0 else 0 <= lv <= 1022):
                return None
            f, a = SIG[ch]
            w = 2 * math.pi * f * 1e-9
            k0 = self.count(ch, 0.0)         # count = k0 - (a / G) * sin(w t)
            s = (k0 - (lv - 0.5 if slope == 0 else lv + 0.5)) * G / a if a else 1
            if abs(s) >= 1:
                return None
            phi = math.asin(s) if slope == 0 else math.pi - math.asin(s)
            k = math.ceil((w * now - phi) / (2 * math.pi))
            return (phi + 2 * math.pi * k) / w + u * iv
        if ch == 2:
            ones, dont = self.reg[11], self.reg[12]
            want = lambda v: ((v & ~dont & 0xFF) == (ones & ~dont & 0xFF)) != bool(slope)
            m0 = now // 1000
            for m in range(m0 + 1, m0 + 258):
                if want(m & 0xFF) and not want((m - 1) & 0xFF):
                    return m * 1000 + u * min(iv, 1000)
            return (m0 + 1) * 1000 + u * min(iv, 1000) if want(0) else None
        return None

    def make(self, t0, iv, edge):
        rows, clean = [], []
        for k in range(1023):
            t = t0 + k * iv
            c = (self.count(0, t), self.count(1, t))
            clean.append(c)
            rows.append([min(1023, max(0, int(math.floor(x + 0.5)) + random.randint(-1, 1))) for x in c]
                        + [int(t // 1000) & 0xFF])
        if edge and edge[0] < 2 and 1 <= edge[2] <= 1022:
            # The trigger fired on the edge between samples n-1 and n, so noise made no crossing
            # in the few samples before it where the signal itself is still on the near side.
            ch, slope, n = edge
            lv = self.level()
            for j in range(max(n - 8, 0), n):
                if slope == 0 and (j == n - 1 or clean[j][ch] >= lv - 0.5):
                    rows[j][ch] = max(rows[j][ch], lv)
                elif slope == 1 and (j == n - 1 or clean[j][ch] <= lv + 0.5):
                    rows[j][ch] = min(rows[j][ch], lv)
            rows[n][ch] = min(rows[n][ch], lv - 1) if slope == 0 else max(rows[n][ch], lv + 1)
        out = bytearray(4)
        for a0, a1, lg in rows:
            out += bytes((a0 & 0xFF, a0 >> 8 | (a1 & 0x3F) << 2, a1 >> 6 | (lg & 0x0F) << 4, lg >> 4))
        return bytes(out)

    # ---- SPI on register 6 ----
    def spi(self, v):
        old, self.r6 = self.r6, v
        rise, bit = v & 1 and not old & 1, (v >> 1) & 1
        if v & 0x20:
            if not old & 0x20:
                self.ee_in, self.miso = [], 0
            if rise:
                self.ee_clock(bit)
        elif old & 0x20:
            self.ee_end()
        for sel in (0x10, 0x08):
            if v & sel:
                if not old & sel:
                    self.dbits[sel] = []
                if rise:
                    self.dbits[sel].append(bit)
            elif old & sel:
                self.dac_end(sel, self.dbits[sel])

    def ee_clock(self, bit):
        n, cmd = len(self.ee_in), byte_of(self.ee_in)
        if n >= 16 and cmd == 3:
            j = n - 16
            addr = (byte_of(self.ee_in[8:16]) + j // 8) & 0x7F
            self.miso = (self.mem[addr] >> (7 - j % 8)) & 1
        self.ee_in.append(bit)

    def ee_end(self):
        bits, self.miso = self.ee_in, 0
        cmd = byte_of(bits) if len(bits) >= 8 else None
        if cmd == 6 and len(bits) == 8:
            self.wel = True
        elif cmd == 2:
            data = [byte_of(bits[i:i + 8]) for i in range(16, len(bits) - 7, 8)]
            if not self.wel or not data:
                log('unit %d: EEPROM write ignored (%s)' % (self.idx, 'no write enable' if not self.wel else 'no data'))
            else:
                addr = byte_of(bits[8:16]) & 0x7F
                for i, d in enumerate(data):  # 16-byte pages, the address wraps inside the page
                    self.mem[(addr & 0x70) | ((addr + i) & 0x0F)] = d
                self.save()
                log('unit %d: EEPROM wrote %d bytes at %d' % (self.idx, len(data), addr))
            self.wel = False
        elif cmd == 3 and len(bits) > 16:
            log('unit %d: EEPROM read %d bytes at %d' % (self.idx, (len(bits) - 16) // 8, byte_of(bits[8:16]) & 0x7F))

    def dac_end(self, sel, bits):
        if len(bits) != 16:
            log('unit %d: DAC %d transfer of %d bits ignored' % (self.idx, 2 if sel == 0x10 else 1, len(bits)))
            return
        word = byte_of(bits) << 8 | byte_of(bits[8:])
        if sel == 0x08:
            log('unit %d: logic threshold DAC word %d' % (self.idx, word))
            return
        for ch, flag in ((0, 0x8000), (1, 0x4000)):
            if word & flag and self.dac[ch] != word & 0xFFF:
                self.dac[ch] = word & 0xFFF
                log('unit %d: offset DAC channel %d = %d' % (self.idx, ch, self.dac[ch]))


def xml(s):
    return s.replace('&', '&amp;').replace('<', '&lt;').replace('>', '&gt;').replace('"', '&quot;')


def write_values(d, values):
    os.makedirs(d, exist_ok=True)
    out = ['<values>']
    for name, val in values:
        if isinstance(val, list):
            out.append('<value name="%s" type="string-array">%s</value>'
                       % (xml(name), ''.join('<string>%s</string>' % xml(s) for s in val)))
        else:
            out.append('<value name="%s" type="string">%s</value>' % (xml(name), xml(val)))
    with open(os.path.join(d, 'values.xml'), 'w') as f:
        f.write('\n'.join(out + ['</values>', '']))


def write_registry(regdir, ports):
    """Registry entries SearchReg looks for, in Mono's file layout (key directories lower case)."""
    lm = os.path.join(regdir, 'LocalMachine')
    write_values(os.path.join(lm, 'hardware', 'devicemap', 'serialcomm'),
                 [('\\Device\\Silabser%d' % i, p) for i, p in enumerate(ports[:10])])
    usb = os.path.join(lm, 'system', 'currentcontrolset', 'enum', 'usb', 'vid_3195&pid_f280')
    for i, p in enumerate(ports[:10]):
        write_values(os.path.join(usb, 'unit%d' % i),
                     [('FriendlyName', 'USB to UART Bridge (%s)' % p),
                      ('HardwareID', ['USB\\Vid_3195&Pid_f280&Rev_0100', 'USB\\Vid_3195&Pid_f280'])])


def open_ptys(n):
    """n pseudo-terminals whose slave paths are not prefixes of one another (SearchReg matches
    ports with String.Contains, so /dev/pts/1 would also match /dev/pts/12)."""
    got, spare = [], []
    while len(got) < n:
        m, s = pty.openpty()
        p = os.ttyname(s)
        if any(p.startswith(q) or q.startswith(p) for _, _, q in got):
            spare.append((m, s))
            continue
        tty.setraw(s)
        fcntl.fcntl(m, fcntl.F_SETFL, fcntl.fcntl(m, fcntl.F_GETFL) | os.O_NONBLOCK)
        got.append((m, s, p))
    for m, s in spare:
        os.close(m)
        os.close(s)
    return got


def main():
    ap = argparse.ArgumentParser(description='Stand-in for the oscilloscope unit (see the top of this file).')
    ap.add_argument('--state', required=True, help='directory for ports, EEPROM files')
    ap.add_argument('--units', type=int, default=1)
    ap.add_argument('--serial', type=int, nargs='+', default=[], help='serial numbers of units 0, 1, ...')
    ap.add_argument('--registry', help='also write Mono registry files (MONO_REGISTRY_PATH) here')
    ap.add_argument('--dc1', type=float, default=0.0, help='DC level in mV added to A1 (default 0)')
    ap.add_argument('--ground', action='store_true', help='no sines on A1 and A2 (offset calibration)')
    args = ap.parse_args()
    global SIG
    if args.ground:
        SIG = tuple((f, 0.0) for f, a in SIG)
    os.makedirs(args.state, exist_ok=True)
    units = [Unit(i, m, s, p, args.state, args.serial[i] if i < len(args.serial) else 1001 + i, args.dc1)
             for i, (m, s, p) in enumerate(open_ptys(args.units))]
    ports = [u.path for u in units]
    if args.registry:
        write_registry(args.registry, ports)
    pf = os.path.join(args.state, 'ports')
    with open(pf + '.tmp', 'w') as f:
        f.write(''.join(p + '\n' for p in ports))
    os.replace(pf + '.tmp', pf)
    print('\n'.join(ports), flush=True)

    def stop(sig, frame):
        raise SystemExit(0)
    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)
    by_fd = {u.master: u for u in units}
    try:
        while True:
            for fd in select.select(list(by_fd), [], [], 1.0)[0]:
                try:
                    data = os.read(fd, 65536)
                except (BlockingIOError, OSError):
                    continue
                by_fd[fd].feed(data)
    finally:
        log('stopping')


if __name__ == '__main__':
    main()
