namespace Lanterex.Communication.UDP
{
    public enum EventType
    {
        None,
        DataReceived,
        DataSent,
        BroadcastStarted
    }

    /// <summary>
    /// Which replies a client reports: all, those of the filtered part numbers, or those within an address range.
    /// </summary>
    public enum EventInstructionFilter
    {
        None,
        PartNumber,
        Range
    }

    /// <summary>
    /// An event waiting in a client's queue, with its data (a received UdpDataContext).
    /// </summary>
    public class EventQueueData
    {
        public EventQueueData(EventType eventType, object data)
        {
            EventType = eventType;
            Data = data;
        }

        public EventType EventType { get; private set; }
        public object Data { get; private set; }
    }
}
