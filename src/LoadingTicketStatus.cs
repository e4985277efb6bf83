public enum LoadingTicketStatus
{
    Waiting,
    Loading
}
