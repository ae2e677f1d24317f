/*
 * Talks to a device over a serial port using a framed block protocol. Each frame holds STX, a
 * block number, its complement to 255, a command character, a two-byte big-endian length, the
 * payload, ETX or ETB, and a two-byte CRC over everything before it. An outgoing frame is resent
 * until the device answers ACK, up to three sends before a TimeoutException. A request/response
 * exchange sends a request frame and ENQ, then accepts reply frames one by one until one ends in
 * ETB, and closes with EOT. checkStatus and sendData build on these exchanges, and the single port
 * opened in the constructor is shared by all calls until Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;

namespace belnofen.security.dl30.CryptTransfer
{
    /// <summary>
    /// Holds an error category and a message, starting as IDS_USB_ERR_NONE with an empty message.
    /// </summary>
    public class UsbSendErr
    {
        public UsbErrEnum Code = UsbErrEnum.IDS_USB_ERR_NONE;
        public string Message = "";
    }
    public class UsbComConnectionControl : IDisposable
    {
        /// <summary>
        /// STX opens a frame; ETB marks the last frame and ETX a frame that is followed by more;
        /// ENQ asks for replies; ACK and NAK accept or reject a frame; EOT ends an exchange.
        /// </summary>
        const byte B_STX = 0x02;
        const byte B_ETX = 0x03;
        const byte B_EOT = 0x04;
        const byte B_ENQ = 0x05;
        const byte B_ACK = 0x06;
        const byte B_NAK = 0x15;
        const byte B_ETB = 0x17;

        private SerialPort port;
        public UsbComConnectionControl(string usbCom)
        {
            // The port opens at once, so a missing or busy port makes the constructor throw from
            // SerialPort.Open.
            port = new SerialPort(usbCom, 38400, Parity.None, 8, StopBits.One);
            port.Open();
        }
        private void send(byte[] buffer)
        {
            port.Write(buffer, 0, buffer.Length);
        }
        /// <summary>
        /// Reads exactly size bytes, using 10 ms read timeouts and at most 300 attempts, and
        /// returns null if fewer bytes arrived. When command is given, bytes are skipped until one
        /// equals it, and that byte becomes result[0]. For example, receive(1, B_STX) reading 0x06
        /// and then 0x02 returns {0x02}.
        /// </summary>
        private byte[] receive(int size, byte? command = null)
        {
            byte[] result = new byte[size];
            int arrangedSize = 0;

            // i counts every attempt, including those that skip a byte or read data, so a stream
            // of wrong bytes also uses up the 300 attempts.
            for (int i = 0; arrangedSize < result.Length; i++)
            {
                if (i >= 300)
                {
                    break;
                }
                port.ReadTimeout = 10;
                try
                {
                    if (command != null && arrangedSize == 0)
                    {
                        arrangedSize = port.Read(result, arrangedSize, 1);
                        if (arrangedSize == 0 || result[0] != command)
                        {
                            arrangedSize = 0;
                            continue;
                        }
                    }
                    arrangedSize += port.Read(result, arrangedSize, result.Length - arrangedSize);
                }
                catch (TimeoutException)
                {
                }
            }
            if (arrangedSize < result.Length)
            {
                return null;
            }
            return result;
        }
        /// <summary>
        /// Returns true for the expected byte and false for NAK. Any other byte throws IOException,
        /// which checkStatus turns into USB_ERR_GET_STATUS.
        /// </summary>
        private bool checkReceiveData(byte[] buffer, byte command)
        {
            if (buffer[0] == command)
            {
                return true;
            }
            else if (buffer[0] == B_NAK)
            {
                return false;
            }
            else
            {
                throw new System.IO.IOException(string.Empty);
            }
        }

        /// <summary>
        /// Example: command 'S' with empty data, block 0 and last set gives 02 00 FF 53 00 00 17
        /// followed by the two CRC bytes.
        /// </summary>
        private void sendCommand(char command, byte[] data, byte blockNo, bool last)
        {
            List<byte> param = new List<byte>();
            param.Add(B_STX);
            param.Add(blockNo);
            param.Add((byte)(255 - blockNo));

            param.Add((byte)command);
            // The length field has two bytes, so it can hold a payload length of at most 65535.
            param.Add((byte)((data.Length >> 8) & 0xFF));
            param.Add((byte)(data.Length & 0xFF));
            param.AddRange(data);
            param.Add(last ? B_ETB : B_ETX);
            int crc = getCrc(param);
            param.Add((byte)((crc >> 8) & 0xFF));
            param.Add((byte)(crc & 0xFF));
            // Stale bytes are dropped so that the next byte read is the device's answer to this
            // frame.
            port.DiscardInBuffer();
            port.DiscardOutBuffer();
            int count = 3;
            // count-- > 0 holds for three passes; on the fourth check throwTimeout throws. No
            // answer waits 2 s before resending, and NAK resends at once.
            while (count-- > 0 || throwTimeout())
            {
                send(param.ToArray());
                byte[] stx = receive(1);
                if (stx == null)
                {
                    Thread.Sleep(2000);
                }
                else if (checkReceiveData(stx, B_ACK))
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Sends an empty request frame as block 0 marked last, then ENQ, and collects reply frames
        /// numbered from 0 upward.
        /// </summary>
        private byte[] sendCommand(char reqCommand, char resCommand)
        {
            sendCommand(reqCommand, Util.getBytes(string.Empty), 0x00, true);
            send(new byte[] { B_ENQ });
            List<byte> ansData = new List<byte>();
            bool over = false;
            for (int no = 0; over == false; no++)
            {
                int count = 3;
                while (count-- > 0 || throwTimeout())
                {
                    byte[] stx = null;
                    // Up to four hunts for STX, each of up to 300 read attempts, before this try
                    // counts as failed.
                    for (int i = 0; stx == null && i < 4; i++)
                    {
                        stx = receive(1, B_STX);
                    }
                    if (stx == null)
                    {
                        continue;
                    }
                    byte[] header = receive(5);
                    if (header == null)
                    {
                        continue;
                    }
                    bool err = false;
                    // header holds the block number, its complement, the command and the two
                    // length bytes. A command byte of '*' skips the checks on block number and
                    // command.
                    err = err || (header[0] + header[1]) != 0xFF;
                    if (err == false && header[2] != (byte)'*')
                    {
                        err = err || header[0] != no;
                        err = err || header[2] != (byte)resCommand;
                    }
                    if (err)
                    {
                        // After a bad header, input is drained until a full receive window passes
                        // with no byte, and then the try is repeated.
                        do
                        {
                            port.DiscardInBuffer();
                            Thread.Sleep(100);
                        } while (receive(1) != null);
                        continue;
                    }
                    // Big-endian length: header[3]=0x00 and header[4]=0x06 give 6 data bytes.
                    int size = (header[3] << 8) + header[4];
                    byte[] data = receive(size);
                    if (data == null)
                    {
                        continue;
                    }
                    byte[] ending = receive(3);
                    if (ending == null)
                    {
                        continue;
                    }
                    if (ending[0] != B_ETX && ending[0] != B_ETB)
                    {
                        continue;
                    }
                    List<byte> all = new List<byte>();
                    all.AddRange(stx);
                    all.AddRange(header);
                    all.AddRange(data);
                    all.Add(ending[0]);
                    // The CRC covers the same span as on outgoing frames, STX through the end
                    // byte; NAK asks the device to resend the frame.
                    if (getCrc(all) != (ending[1] << 8) + ending[2])
                    {
                        send(new byte[] { B_NAK });
                        continue;
                    }
                    send(new byte[] { B_ACK });
                    ansData.AddRange(data);
                    // ETB ends collection; after ETX, no advances to the next expected block
                    // number.
                    over = ending[0] == B_ETB;
                    break;
                }
            }
            send(new byte[] { B_EOT });
            return ansData.ToArray();
        }
        /// <summary>
        /// Expects a 6-byte status. The device and version checks below report their own
        /// messages; any other failure is rethrown as USB_ERR_GET_STATUS.
        /// </summary>
        public void checkStatus()
        {
            try
            {
                // Sends request 'S' and expects reply command 's'; the status payload must then
                // pass three checks.
                byte[] dataStatus = sendCommand('S', 's');
                if (dataStatus.Length != 6)
                {
                    throw new ApplicationException(Properties.Resource.USB_ERR_GET_STATUS);
                }
                // Byte 0 must equal Common.DevIdDl30G and byte 1 must be at least
                // Common.SupportVer.
                if (dataStatus[0] != Common.DevIdDl30G)
                {
                    throw new ApplicationException(Properties.Resource.USB_ERR_NO_SUPPORT);
                }
                if (dataStatus[1] < Common.SupportVer)
                {
                    throw new ApplicationException(Properties.Resource.USB_ERR_UNSUPPORT_VER);
                }
            }
            catch (ApplicationException)
            {
                throw;
            }
            catch
            {
                throw new ApplicationException(Properties.Resource.USB_ERR_GET_STATUS);
            }
        }
        /// <summary>
        /// Sends the key in a 'P' frame, then data in 1024-byte 'p' blocks numbered from 1
        /// (wrapping at 255), the last one marked; 2048 bytes give blocks 1 and 2, and empty data
        /// sends one empty last block.
        /// </summary>
        public void sendData(string key, byte[] data, byte value)
        {
            // The key goes first as block 0, not marked last; the data blocks follow.
            sendCommand('P', Util.getBytes(key), 0x00, false);
            for (int blockNo = 1; (blockNo - 1) * 1024 < Math.Max(data.Length, 1); blockNo++)
            {
                int pos = (blockNo - 1) * 1024;
                byte[] buffer = new byte[Math.Min(1024, data.Length - pos)];
                Buffer.BlockCopy(data, pos, buffer, 0, buffer.Length);
                // Each block's last flag is set when 1024 or fewer bytes remain from pos, so only
                // the final block sends ETB.
                sendCommand('p', buffer, (byte)(blockNo & 0xff), ((data.Length - pos <= 1024)));
            }

            // After the last block the device must send EOT. No byte or NAK leads to a
            // TimeoutException; any other byte throws IOException.
            byte[] eot = receive(1);
            if (eot == null || !checkReceiveData(eot, B_EOT))
            {
                throwTimeout();
            }
            // Polls with 'A': byte 0 must echo value, and byte 1 of 0 ends the upload, 1 waits 500
            // ms and asks again, and any other value throws with the code appended. The loop ends
            // only on 0 or an exception.
            while (true)
            {
                byte[] ddata = sendCommand('A', 'a');
                if (ddata.Length < 2 || ddata[0] != value)
                {
                    throw new ApplicationException(Properties.Resource.USB_ERR_RECV_ANS);
                }
                switch (ddata[1])
                {
                    case 0:
                        return;
                    case 1:
                        break;
                    default:
                        throw new ApplicationException(Properties.Resource.USB_ERR_CODE + ddata[1]);
                }
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Starts from 0xFFFF, XORs each byte into the high byte, and shifts eight times, XORing in
        /// 0x1021 whenever a bit leaves the top. 0xFFFF minus crc is its bitwise complement. The
        /// same function builds outgoing CRCs and checks incoming ones.
        /// </summary>
        private ushort getCrc(IEnumerable<byte> values)
        {
            ushort crc = UInt16.MaxValue;
            foreach (var data in values)
            {
                crc ^= (ushort)(data << 8);
                for (int j = 0; j < 8; j++)
                {
                    if ((crc << 1) > UInt16.MaxValue)
                    {
                        crc = (ushort)(((crc << 1) & UInt16.MaxValue) ^ 0x1021);
                    }
                    else
                    {
                        crc = (ushort)(crc << 1);
                    }
                }
            }
            return (ushort)(UInt16.MaxValue - crc);
        }
        /// <summary>
        /// Typed bool so it can sit inside the retry loop conditions; it always throws.
        /// </summary>
        private bool throwTimeout()
        {
            throw new TimeoutException();
        }

        public void Dispose()
        {
            port.Dispose();
            // After Dispose, any further send or receive dereferences null and throws.
            port = null;
        }
    }
}
