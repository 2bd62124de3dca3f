/*
 * Lists date and time units from years down to seconds, with weekdays included.
 */
namespace Core.Utils
{
    public enum DateInterval
    {
        Year,
        Month,
        Weekday,
        Day,
        Hour,
        Minute,
        Second,
    }
}
