/// <summary>
/// Three loading ticket states: Waiting, Loading and Loaded.
/// </summary>
public enum LoadingTicketStatus
{
    Waiting,
    Loading,
    Loaded
}
