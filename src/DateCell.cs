/*
 * A calendar cell whose format omits the year.
 */
namespace BelvoDor
{
    public class DateCell : CalendarCell
    {
        public DateCell()
        {
            this.Format = CalendarFormat.NO_YEAR;
        }
    }
}
