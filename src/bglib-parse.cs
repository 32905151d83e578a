/*
 * Reassembles the module's byte stream into packets one byte at a time and calls the handler field
 * that matches each complete response. Parse stores each byte in a shared buffer, with received
 * counting the bytes so far. When the count reaches the 4 header bytes plus the payload length the
 * header gives, the counter resets and the class and command bytes pick the handler. The Read
 * helpers then take payload fields in order through the shared readAt cursor, so the order of
 * initializers in each argument object sets the order of its fields on the wire.
 */
namespace Bluegiga
{
    public partial class BGLib
    {
        // Backing fields of the response events

        private BLE.Responses.Connection.GetRssiEventHandler bg;
        private BLE.Responses.Connection.UpdateEventHandler bh;
        private BLE.Responses.Connection.VersionUpdateEventHandler bi;
        private BLE.Responses.Connection.ChannelMapGetEventHandler bj;
        private BLE.Responses.Connection.ChannelMapSetEventHandler bk;
        private BLE.Responses.Connection.FeaturesGetEventHandler bl;
        private BLE.Responses.Connection.GetStatusEventHandler bm;
        private BLE.Responses.Connection.RawTXEventHandler bn;
        private BLE.Responses.ATTClient.FindByTypeValueEventHandler bo;
        private BLE.Responses.ATTClient.ReadByGroupTypeEventHandler bp;
        private BLE.Responses.ATTClient.ReadByTypeEventHandler bq;
        private BLE.Responses.ATTClient.FindInformationEventHandler br;
        private BLE.Responses.ATTClient.ReadByHandleEventHandler bs;
        private BLE.Responses.ATTClient.AttributeWriteEventHandler bt;
        private BLE.Responses.ATTClient.WriteCommandEventHandler bu;
        private BLE.Responses.ATTClient.IndicateConfirmEventHandler bv;
        private BLE.Responses.ATTClient.ReadLongEventHandler bw;
        private BLE.Responses.ATTClient.PrepareWriteEventHandler bx;
        private BLE.Responses.ATTClient.ExecuteWriteEventHandler bz;
        private BLE.Responses.ATTClient.ReadMultipleEventHandler ca;
        private BLE.Responses.SM.EncryptStartEventHandler cb;

        // A packet is a 4-byte header and at most 2047 bytes of payload.
        private byte[] packet = new byte[4 + 2047];
        /// <summary>
        /// Count of bytes stored for the current packet, and the index where the next byte goes; it
        /// goes back to 0 once a packet completes.
        /// </summary>
        private int received;
        /// <summary>
        /// Read cursor for the helpers below; Parse sets it to 4, the first payload byte, before
        /// decoding, and each helper moves it past what it read.
        /// </summary>
        private int readAt;

        /// <summary>
        /// Takes the next byte from the module. Once a whole packet has come in, a response
        /// raises its event; a module event, or a response of an unknown kind, is dropped.
        /// </summary>
        public void Parse(byte ch)
        {
            packet[received++] = ch;
            // The length is checked only once all 4 header bytes are in, because until then
            // packet[1] may still hold the previous packet's byte. The length is 11 bits, the low
            // 3 bits of byte 0 above byte 1: 00 02 gives 2, so 00 02 03 01 01 C4 completes on its
            // 6th byte, and 81 00 gives 256, so that packet needs 260 bytes.
            if (received < 4 || received < 4 + (((packet[0] & 0x07) << 8) | packet[1]))
            {
                return;
            }
            // The counter is reset before any handler runs, so the next byte starts a new packet
            // even if a handler throws.
            received = 0;
            readAt = 4;
            // The top bit of byte 0 marks a module event, not a response; its bytes are still
            // consumed, but its payload is never decoded.
            if ((packet[0] & 0x80) != 0)
            {
                return;
            }
            // Byte 2 is the class and byte 3 the command, so 03 01 gives 0x0301; an id with no
            // case leaves the switch and the packet is dropped without an event.
            switch ((packet[2] << 8) | packet[3])
            {
                // With no subscriber, the ?. skips the whole call, so the argument object is not
                // built and no payload byte is read.
                case 0x0301:
                    // The rssi byte is read as signed, so 0xC4 becomes -60.
                    bg?.Invoke(this, new BLE.Responses.Connection.GetRssiEventArgs { connection = ReadByte(), rssi = (sbyte)ReadByte() });
                    break;
                case 0x0302:
                    // Initializers run left to right, so the payload order is connection, result,
                    // three little-endian 16-bit values, then bonding: 9 bytes in all.
                    bh?.Invoke(this, new BLE.Responses.Connection.UpdateEventArgs { connection = ReadByte(), result = ReadByte(), interval = ReadUShort(), timeout = ReadUShort(), latency = ReadUShort(), bonding = ReadByte() });
                    break;
                case 0x0303:
                    bi?.Invoke(this, new BLE.Responses.Connection.VersionUpdateEventArgs { connection = ReadByte() });
                    break;
                case 0x0304:
                    // map is length-prefixed, and the byte after connection gives how many bytes
                    // follow.
                    bj?.Invoke(this, new BLE.Responses.Connection.ChannelMapGetEventArgs { connection = ReadByte(), map = ReadBytes() });
                    break;
                case 0x0305:
                    bk?.Invoke(this, new BLE.Responses.Connection.ChannelMapSetEventArgs { connection = ReadByte() });
                    break;
                case 0x0306:
                    bl?.Invoke(this, new BLE.Responses.Connection.FeaturesGetEventArgs { connection = ReadByte() });
                    break;
                case 0x0307:
                    bm?.Invoke(this, new BLE.Responses.Connection.GetStatusEventArgs { connection = ReadByte() });
                    break;
                case 0x0308:
                    bn?.Invoke(this, new BLE.Responses.Connection.RawTXEventArgs { connection = ReadByte() });
                    break;
                case 0x0400:
                    bo?.Invoke(this, new BLE.Responses.ATTClient.FindByTypeValueEventArgs { connection = ReadByte() });
                    break;
                case 0x0401:
                    bp?.Invoke(this, new BLE.Responses.ATTClient.ReadByGroupTypeEventArgs { connection = ReadByte() });
                    break;
                case 0x0402:
                    bq?.Invoke(this, new BLE.Responses.ATTClient.ReadByTypeEventArgs { connection = ReadByte() });
                    break;
                case 0x0403:
                    br?.Invoke(this, new BLE.Responses.ATTClient.FindInformationEventArgs { connection = ReadByte() });
                    break;
                case 0x0404:
                    bs?.Invoke(this, new BLE.Responses.ATTClient.ReadByHandleEventArgs { connection = ReadByte() });
                    break;
                case 0x0405:
                    bt?.Invoke(this, new BLE.Responses.ATTClient.AttributeWriteEventArgs { connection = ReadByte() });
                    break;
                case 0x0406:
                    bu?.Invoke(this, new BLE.Responses.ATTClient.WriteCommandEventArgs { connection = ReadByte() });
                    break;
                case 0x0407:
                    bv?.Invoke(this, new BLE.Responses.ATTClient.IndicateConfirmEventArgs { connection = ReadByte() });
                    break;
                case 0x0408:
                    bw?.Invoke(this, new BLE.Responses.ATTClient.ReadLongEventArgs { connection = ReadByte() });
                    break;
                case 0x0409:
                    bx?.Invoke(this, new BLE.Responses.ATTClient.PrepareWriteEventArgs { connection = ReadByte() });
                    break;
                case 0x040A:
                    bz?.Invoke(this, new BLE.Responses.ATTClient.ExecuteWriteEventArgs { connection = ReadByte() });
                    break;
                case 0x040B:
                    ca?.Invoke(this, new BLE.Responses.ATTClient.ReadMultipleEventArgs { connection = ReadByte() });
                    break;
                case 0x0500:
                    cb?.Invoke(this, new BLE.Responses.SM.EncryptStartEventArgs { handle = ReadByte() });
                    break;
            }
        }

        private byte ReadByte()
        {
            return packet[readAt++];
        }

        /// <summary>
        /// Low byte first, so 2C 01 gives 0x012C = 300.
        /// </summary>
        private ushort ReadUShort()
        {
            readAt += 2;
            return (ushort)(packet[readAt - 2] | (packet[readAt - 1] << 8));
        }

        /// <summary>
        /// Reads a count byte, then copies that many bytes into a new array: 05 FF FF FF FF 1F
        /// gives five bytes and moves the cursor six.
        /// </summary>
        private byte[] ReadBytes()
        {
            byte[] bytes = new byte[ReadByte()];
            System.Array.Copy(packet, readAt, bytes, 0, bytes.Length);
            readAt += bytes.Length;
            return bytes;
        }
    }
}
