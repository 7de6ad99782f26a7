// Marker for the per-code listener holders that EventMgr keeps.
public interface IEventInfo
{
}
