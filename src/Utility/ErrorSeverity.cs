/*
 * A message's severity, which picks the popup's colour.
 */
namespace Utility
{
    public enum ErrorSeverity
    {
        Success,
        Warning,
        Danger
    }
}
