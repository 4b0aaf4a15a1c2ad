namespace Models.TicketPost_Request
{
    /// <summary>
    /// One bet on a ticket: the item played and its points.
    /// </summary>
    public class TicketDetails
    {
        public string Item { get; set; }
        public decimal Point { get; set; }
    }
}
