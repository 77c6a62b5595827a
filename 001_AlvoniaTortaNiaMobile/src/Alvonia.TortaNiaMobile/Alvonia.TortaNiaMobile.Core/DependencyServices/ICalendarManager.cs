/*
 * Platform contract for adding a calendar event, resolved through DependencyService.
 */
using Alvonia.TortaNiaMobile.Models;
using System.Threading.Tasks;

namespace Alvonia.TortaNiaMobile.DependencyServices
{
    interface ICalendarManager
    {
        Task<bool> AddAppointment(CalendarEvent appointment);
    }
}
