/*
 * Declares the argument and handler types for BLE response events, grouped under the nested
 * classes Connection, ATTClient and SM. For each response there is a delegate that takes a sender
 * and a matching System.EventArgs subclass. Values reach the handler through that subclass's
 * public fields. The fields have no constructors, properties or checks, so whichever code fills
 * them decides their contents, and a handler reads them directly. BGLib in src/bglib.cs exposes
 * one event for each delegate declared here.
 */
namespace Bluegiga {
    namespace BLE {
        namespace Responses {
            /// <summary>
            /// Holds only nested types and no fields or methods of its own, so it serves as a
            /// grouping name for the connection responses rather than as something to instantiate.
            /// </summary>
            public class Connection {
                /// <summary>
                /// Handlers take the sender first and the typed arguments second, in the usual .NET
                /// event shape; BGLib.BLEResponseConnectionGetRssi is declared with this type.
                /// </summary>
                public delegate void GetRssiEventHandler(object sender, BLE.Responses.Connection.GetRssiEventArgs e);

                public class GetRssiEventArgs : System.EventArgs {
                    /// <summary>
                    /// Says which connection the response belongs to; every argument class here has
                    /// this same byte field except EncryptStartEventArgs, whose only field is named
                    /// handle instead.
                    /// </summary>
                    public byte connection;
                    /// <summary>
                    /// Signed byte, so values run from -128 to 127 and keep their sign, unlike the
                    /// unsigned byte fields used everywhere else in these classes.
                    /// </summary>
                    public sbyte rssi;
                }

                public delegate void UpdateEventHandler(object sender, BLE.Responses.Connection.UpdateEventArgs e);

                /// <summary>
                /// Carries more fields than any other argument class in this file; a handler can
                /// read the whole result of an update from one object instead of asking again.
                /// </summary>
                public class UpdateEventArgs : System.EventArgs {
                    public byte connection;
                    public byte result;
                    /// <summary>
                    /// The three ushort fields below are unsigned 16-bit, range 0 to 65535, while
                    /// the byte fields range 0 to 255; a handler doing arithmetic on them should
                    /// widen first to avoid wraparound.
                    /// </summary>
                    public ushort interval;
                    public ushort timeout;
                    public ushort latency;
                    public byte bonding;
                }

                public delegate void VersionUpdateEventHandler(object sender, BLE.Responses.Connection.VersionUpdateEventArgs e);

                public class VersionUpdateEventArgs : System.EventArgs {
                    public byte connection;
                }

                public delegate void ChannelMapGetEventHandler(object sender, BLE.Responses.Connection.ChannelMapGetEventArgs e);

                public class ChannelMapGetEventArgs : System.EventArgs {
                    public byte connection;
                    /// <summary>
                    /// Holds an array reference, so it can be null and its length is not fixed by
                    /// this type; a handler should check both before indexing, and one that stores
                    /// it shares the same array the filler set rather than a copy.
                    /// </summary>
                    public byte[] map;
                }

                public delegate void ChannelMapSetEventHandler(object sender, BLE.Responses.Connection.ChannelMapSetEventArgs e);

                public class ChannelMapSetEventArgs : System.EventArgs {
                    public byte connection;
                }

                public delegate void FeaturesGetEventHandler(object sender, BLE.Responses.Connection.FeaturesGetEventArgs e);

                public class FeaturesGetEventArgs : System.EventArgs {
                    public byte connection;
                }

                public delegate void GetStatusEventHandler(object sender, BLE.Responses.Connection.GetStatusEventArgs e);

                public class GetStatusEventArgs : System.EventArgs {
                    public byte connection;
                }

                public delegate void RawTXEventHandler(object sender, BLE.Responses.Connection.RawTXEventArgs e);

                public class RawTXEventArgs : System.EventArgs {
                    public byte connection;
                }

            }

            /// <summary>
            /// Each of its twelve argument classes carries only the connection byte, so a handler
            /// learns which connection answered but receives no other value through the arguments.
            /// </summary>
            public class ATTClient {
                public delegate void FindByTypeValueEventHandler(object sender, BLE.Responses.ATTClient.FindByTypeValueEventArgs e);

                public class FindByTypeValueEventArgs : System.EventArgs {
                    public byte connection;
                }

                public delegate void ReadByGroupTypeEventHandler(object sender, BLE.Responses.ATTClient.ReadByGroupTypeEventArgs e);

                public class ReadByGroupTypeEventArgs : System.EventArgs {
                    public byte connection;
                }

                public delegate void ReadByTypeEventHandler(object sender, BLE.Responses.ATTClient.ReadByTypeEventArgs e);

                public class ReadByTypeEventArgs : System.EventArgs {
                    public byte connection;
                }

                public delegate void FindInformationEventHandler(object sender, BLE.Responses.ATTClient.FindInformationEventArgs e);

                public class FindInformationEventArgs : System.EventArgs {
                    public byte connection;
                }

                public delegate void ReadByHandleEventHandler(object sender, BLE.Responses.ATTClient.ReadByHandleEventArgs e);

                public class ReadByHandleEventArgs : System.EventArgs {
                    public byte connection;
                }

                public delegate void AttributeWriteEventHandler(object sender, BLE.Responses.ATTClient.AttributeWriteEventArgs e);

                public class AttributeWriteEventArgs : System.EventArgs {
                    public byte connection;
                }

                public delegate void WriteCommandEventHandler(object sender, BLE.Responses.ATTClient.WriteCommandEventArgs e);

                public class WriteCommandEventArgs : System.EventArgs {
                    public byte connection;
                }

                public delegate void IndicateConfirmEventHandler(object sender, BLE.Responses.ATTClient.IndicateConfirmEventArgs e);

                public class IndicateConfirmEventArgs : System.EventArgs {
                    public byte connection;
                }

                public delegate void ReadLongEventHandler(object sender, BLE.Responses.ATTClient.ReadLongEventArgs e);

                public class ReadLongEventArgs : System.EventArgs {
                    public byte connection;
                }

                public delegate void PrepareWriteEventHandler(object sender, BLE.Responses.ATTClient.PrepareWriteEventArgs e);

                public class PrepareWriteEventArgs : System.EventArgs {
                    public byte connection;
                }

                public delegate void ExecuteWriteEventHandler(object sender, BLE.Responses.ATTClient.ExecuteWriteEventArgs e);

                public class ExecuteWriteEventArgs : System.EventArgs {
                    public byte connection;
                }

                public delegate void ReadMultipleEventHandler(object sender, BLE.Responses.ATTClient.ReadMultipleEventArgs e);

                public class ReadMultipleEventArgs : System.EventArgs {
                    public byte connection;
                }

            }

            /// <summary>
            /// A single response type lives here, and its argument class identifies its target
            /// through handle rather than connection, so code that reads connection from every
            /// response must treat this one separately.
            /// </summary>
            public class SM {
                public delegate void EncryptStartEventHandler(object sender, BLE.Responses.SM.EncryptStartEventArgs e);

                public class EncryptStartEventArgs : System.EventArgs {
                    public byte handle;
                }

            }

        }

    }

}
