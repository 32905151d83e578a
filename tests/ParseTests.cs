/*
 * Tests the byte parser by feeding hand-built packets to a BGLib and checking which events are
 * raised and which fields they carry. Some tests subscribe to single events. Others use
 * SubscribeAll, which attaches a recorder to every event through reflection, so any event raised
 * by mistake also shows up in raised. xUnit builds a new instance for each test, so no partial
 * packet carries over from one test to the next.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Bluegiga;
using Bluegiga.BLE.Responses;
using Xunit;

public class ParseTests
{
    private readonly BGLib lib = new BGLib();
    /// <summary>
    /// The recorders fill this in the order events are raised, so Assert.Single checks that exactly
    /// one event of any kind fired.
    /// </summary>
    private readonly List<(string Name, object Sender, EventArgs Args)> raised = new();

    // Subscribes to every response event of the library, recording each one raised.
    private void SubscribeAll()
    {
        foreach (EventInfo ev in typeof(BGLib).GetEvents())
        {
            string name = ev.Name;
            Action<object, EventArgs> record = (sender, e) => raised.Add((name, sender, e));
            // Binding the lambda to each event's own delegate type works when that handler takes
            // an object and an argument derived from EventArgs.
            ev.AddEventHandler(lib, Delegate.CreateDelegate(ev.EventHandlerType!, record.Target, record.Method));
        }
    }

    private void Feed(params byte[] bytes)
    {
        foreach (byte b in bytes)
        {
            lib.Parse(b);
        }
    }

    [Fact]
    public void ConnectionFieldsAreDecoded()
    {
        var rssi = new List<Connection.GetRssiEventArgs>();
        var update = new List<Connection.UpdateEventArgs>();
        var map = new List<Connection.ChannelMapGetEventArgs>();
        lib.BLEResponseConnectionGetRssi += (s, e) => rssi.Add(e);
        lib.BLEResponseConnectionUpdate += (s, e) => update.Add(e);
        lib.BLEResponseConnectionChannelMapGet += (s, e) => map.Add(e);

        // Length 2, id 0x0301: connection 1, then rssi 0xC4, which reads as -60.
        Feed(0x00, 0x02, 0x03, 0x01, 0x01, 0xC4);
        // Length 9: connection 2, result 7, then the little-endian pairs 10 00, 2C 01 and 34 12,
        // which give 16, 300 and 0x1234, then bonding 1.
        Feed(0x00, 0x09, 0x03, 0x02, 0x02, 0x07, 0x10, 0x00, 0x2C, 0x01, 0x34, 0x12, 0x01);
        // Length 7: connection 3, then a count of 5 and the five map bytes.
        Feed(0x00, 0x07, 0x03, 0x04, 0x03, 0x05, 0xFF, 0xFF, 0xFF, 0xFF, 0x1F);

        Assert.Equal((byte)1, Assert.Single(rssi).connection);
        Assert.Equal((sbyte)-60, rssi[0].rssi);
        var u = Assert.Single(update);
        Assert.Equal(((byte)2, (byte)7, (ushort)16, (ushort)300, (ushort)0x1234, (byte)1),
            (u.connection, u.result, u.interval, u.timeout, u.latency, u.bonding));
        Assert.Equal((byte)3, Assert.Single(map).connection);
        Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0x1F }, map[0].map);
    }

    [Theory]
    [InlineData(3, 1, "BLEResponseConnectionGetRssi")]
    [InlineData(3, 2, "BLEResponseConnectionUpdate")]
    [InlineData(3, 3, "BLEResponseConnectionVersionUpdate")]
    [InlineData(3, 4, "BLEResponseConnectionChannelMapGet")]
    [InlineData(3, 5, "BLEResponseConnectionChannelMapSet")]
    [InlineData(3, 6, "BLEResponseConnectionFeaturesGet")]
    [InlineData(3, 7, "BLEResponseConnectionGetStatus")]
    [InlineData(3, 8, "BLEResponseConnectionRawTX")]
    [InlineData(4, 0, "BLEResponseATTClientFindByTypeValue")]
    [InlineData(4, 1, "BLEResponseATTClientReadByGroupType")]
    [InlineData(4, 2, "BLEResponseATTClientReadByType")]
    [InlineData(4, 3, "BLEResponseATTClientFindInformation")]
    [InlineData(4, 4, "BLEResponseATTClientReadByHandle")]
    [InlineData(4, 5, "BLEResponseATTClientAttributeWrite")]
    [InlineData(4, 6, "BLEResponseATTClientWriteCommand")]
    [InlineData(4, 7, "BLEResponseATTClientIndicateConfirm")]
    [InlineData(4, 8, "BLEResponseATTClientReadLong")]
    [InlineData(4, 9, "BLEResponseATTClientPrepareWrite")]
    [InlineData(4, 10, "BLEResponseATTClientExecuteWrite")]
    [InlineData(4, 11, "BLEResponseATTClientReadMultiple")]
    [InlineData(5, 0, "BLEResponseSMEncryptStart")]
    public void EachResponseRaisesItsOwnEvent(byte classId, byte commandId, string eventName)
    {
        SubscribeAll();

        // The first payload byte is the connection (the handle for EncryptStart); the rest fills
        // any later fields.
        Feed(0x00, 0x09, classId, commandId, 0x2A, 0, 0, 0, 0, 0, 0, 0, 0);

        // The 9-byte payload covers the longest decoding, Update's, so every case reads only bytes
        // inside this packet.
        var (name, sender, args) = Assert.Single(raised);
        Assert.Equal(eventName, name);
        Assert.Same(lib, sender);
        Assert.Equal((byte)0x2A, args.GetType().GetFields()[0].GetValue(args));
    }

    [Fact]
    public void RemovedHandlerIsCalledNoMore()
    {
        int calls = 0;
        Connection.GetStatusEventHandler handler = (s, e) => calls++;
        lib.BLEResponseConnectionGetStatus += handler;
        Feed(0x00, 0x01, 0x03, 0x07, 0x01);
        // Removing the same delegate instance detaches it, so the second, identical packet makes
        // no call.
        lib.BLEResponseConnectionGetStatus -= handler;
        Feed(0x00, 0x01, 0x03, 0x07, 0x01);

        Assert.Equal(1, calls);
    }

    [Fact]
    public void ModuleEventsAndUnlistedCommandsAreDropped()
    {
        SubscribeAll();

        // A module event whose 256-byte payload length needs the header's top length bits, and
        // whose payload starts with the bytes of a GetRssi response.
        var moduleEvent = new byte[4 + 256];
        // 0x81 sets the event bit and length bit 8, and with 0x00 below it the payload is 256
        // bytes; the GetRssi bytes inside it must not be taken as a packet of their own.
        new byte[] { 0x81, 0x00, 0x03, 0x01, 0x00, 0x02, 0x03, 0x01, 0x01, 0xC4 }.CopyTo(moduleEvent, 0);
        Feed(moduleEvent);
        // 0x0309 has no Connection case and class 6 has none at all, so both packets are consumed
        // without an event.
        Feed(0x00, 0x01, 0x03, 0x09, 0x01);
        Feed(0x00, 0x01, 0x06, 0x00, 0x01);
        // This RawTX coming through after the dropped packets shows that the parser still finds
        // packet boundaries correctly.
        Feed(0x00, 0x01, 0x03, 0x08, 0x05);

        var (name, _, args) = Assert.Single(raised);
        Assert.Equal("BLEResponseConnectionRawTX", name);
        Assert.Equal((byte)5, ((Connection.RawTXEventArgs)args).connection);
    }
}
