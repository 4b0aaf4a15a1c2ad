/*
 * Holds one bet line for printing: an item and its point as text.
 */
namespace Assets.scripts.Print
{
    public class PrintItems
    {
      public  string Item { get; set; }
      public  string Point { get; set; }
    }
}
