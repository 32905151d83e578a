/*
 * Adds to the partial class BGLib one public event for each response delegate declared in
 * src/bglib-messages.cs, so callers can subscribe to each decoded BLE response by name. Every
 * event has explicit add and remove accessors that apply += and -= to a member of its own, bg
 * through cb. No two events here share a member. Because the accessors are explicit, code inside
 * BGLib cannot raise these events through their public names; they accept only subscription and
 * removal from callers.
 */
namespace Bluegiga
{
    public partial class BGLib
    {
        // BLE Response Event Handler delegates

        public event BLE.Responses.Connection.GetRssiEventHandler BLEResponseConnectionGetRssi
        {
            // A caller's += on BLEResponseConnectionGetRssi runs this accessor and passes the
            // handler on to bg; removing through the same event applies -= to the same member,
            // which keeps the pair symmetric.
            add { bg += value; }
            remove { bg -= value; }
        }

        public event BLE.Responses.Connection.UpdateEventHandler BLEResponseConnectionUpdate
        {
            // Subscribers to update responses are kept in bh, separate from every other event, so
            // adding or removing one here has no effect on the other responses.
            add { bh += value; }
            remove { bh -= value; }
        }

        public event BLE.Responses.Connection.VersionUpdateEventHandler BLEResponseConnectionVersionUpdate
        {
            add { bi += value; }
            remove { bi -= value; }
        }

        public event BLE.Responses.Connection.ChannelMapGetEventHandler BLEResponseConnectionChannelMapGet
        {
            // Handlers registered here are given ChannelMapGetEventArgs, whose map array may be
            // null, so they should check it before reading.
            add { bj += value; }
            remove { bj -= value; }
        }

        public event BLE.Responses.Connection.ChannelMapSetEventHandler BLEResponseConnectionChannelMapSet
        {
            add { bk += value; }
            remove { bk -= value; }
        }

        public event BLE.Responses.Connection.FeaturesGetEventHandler BLEResponseConnectionFeaturesGet
        {
            add { bl += value; }
            remove { bl -= value; }
        }

        public event BLE.Responses.Connection.GetStatusEventHandler BLEResponseConnectionGetStatus
        {
            add { bm += value; }
            remove { bm -= value; }
        }

        public event BLE.Responses.Connection.RawTXEventHandler BLEResponseConnectionRawTX
        {
            add { bn += value; }
            remove { bn -= value; }
        }

        public event BLE.Responses.ATTClient.FindByTypeValueEventHandler BLEResponseATTClientFindByTypeValue
        {
            // The twelve ATTClient events run from here through BLEResponseATTClientReadMultiple,
            // each with its own member from bo to ca.
            add { bo += value; }
            remove { bo -= value; }
        }

        public event BLE.Responses.ATTClient.ReadByGroupTypeEventHandler BLEResponseATTClientReadByGroupType
        {
            add { bp += value; }
            remove { bp -= value; }
        }

        public event BLE.Responses.ATTClient.ReadByTypeEventHandler BLEResponseATTClientReadByType
        {
            add { bq += value; }
            remove { bq -= value; }
        }

        public event BLE.Responses.ATTClient.FindInformationEventHandler BLEResponseATTClientFindInformation
        {
            add { br += value; }
            remove { br -= value; }
        }

        public event BLE.Responses.ATTClient.ReadByHandleEventHandler BLEResponseATTClientReadByHandle
        {
            add { bs += value; }
            remove { bs -= value; }
        }

        public event BLE.Responses.ATTClient.AttributeWriteEventHandler BLEResponseATTClientAttributeWrite
        {
            add { bt += value; }
            remove { bt -= value; }
        }

        public event BLE.Responses.ATTClient.WriteCommandEventHandler BLEResponseATTClientWriteCommand
        {
            add { bu += value; }
            remove { bu -= value; }
        }

        public event BLE.Responses.ATTClient.IndicateConfirmEventHandler BLEResponseATTClientIndicateConfirm
        {
            add { bv += value; }
            remove { bv -= value; }
        }

        public event BLE.Responses.ATTClient.ReadLongEventHandler BLEResponseATTClientReadLong
        {
            add { bw += value; }
            remove { bw -= value; }
        }

        public event BLE.Responses.ATTClient.PrepareWriteEventHandler BLEResponseATTClientPrepareWrite
        {
            add { bx += value; }
            remove { bx -= value; }
        }

        public event BLE.Responses.ATTClient.ExecuteWriteEventHandler BLEResponseATTClientExecuteWrite
        {
            // The add and remove accessors here use bz, and the next two events use ca and cb.
            add { bz += value; }
            remove { bz -= value; }
        }

        public event BLE.Responses.ATTClient.ReadMultipleEventHandler BLEResponseATTClientReadMultiple
        {
            add { ca += value; }
            remove { ca -= value; }
        }

        public event BLE.Responses.SM.EncryptStartEventHandler BLEResponseSMEncryptStart
        {
            // The only event in this class whose arguments come from the SM group; its handlers
            // receive handle rather than connection.
            add { cb += value; }
            remove { cb -= value; }
        }
    }
}
