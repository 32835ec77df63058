/*
 * Lists time values an action can read: plain fields such as Day, Hour or Year, and counts within
 * larger periods such as SecondInYear.
 */
namespace LorroRex.Urwigo.Wherigo.Actions
{
  public enum WigoTimeValue
  {
    Day,
    DayInWeek,
    DayInYear,
    Month,
    Year,
    Hour,
    HourInWeek,
    HourInMonth,
    HourInYear,
    Minute,
    MinuteInDay,
    MinuteInWeek,
    MinuteInMonth,
    MinuteInYear,
    Second,
    SecondInHour,
    SecondInDay,
    SecondInWeek,
    SecondInMonth,
    SecondInYear
  }
}
