namespace SelectionSceneResponse
{
    /// <summary>
    /// The retailer as the server answers it: code, balance and which receipts to print.
    /// </summary>
    public class RetailerData
    {
        public string Code { get; set; }
        public decimal Balance { get; set; }
        public bool IsPrintTicket { get; set; }
        public bool IsPrintCancel { get; set; }
        public bool IsPrintClaim { get; set; }
    }

    /// <summary>
    /// The current draw as the server answers it.
    /// </summary>
    public class DrawData
    {
        public int GameID { get; set; }
    }
}
