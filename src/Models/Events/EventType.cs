namespace Ixdalin.Ams.Api.Models.Events
{
    /// <summary>
    /// Event type.
    /// </summary>
    public class EventType : AccessTypeEntity
    {
    }
}
