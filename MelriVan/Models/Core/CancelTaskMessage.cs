namespace MelriVan.Models.Core
{
    /// <summary>
    /// Sent by the "Ukončit" button of the busy overlay to cancel the running action.
    /// </summary>
    public class CancelTaskMessage
    {
    }
}
