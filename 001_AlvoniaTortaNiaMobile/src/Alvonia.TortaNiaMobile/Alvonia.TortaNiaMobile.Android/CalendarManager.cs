/*
 * Hands an event to the device calendar by sending an insert intent for the calendar events URI,
 * filled with the event's title, description and times. The user completes the entry in the
 * calendar app, and nothing is written here directly. Singleton.Context must already hold a
 * Context, because it starts the activity.
 */
using Android.Content;
using Android.Provider;
using Android.Views;
using Alvonia.TortaNiaMobile.DependencyServices;
using Alvonia.TortaNiaMobile.Helpers;
using Alvonia.TortaNiaMobile.Models;
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(Alvonia.TortaNiaMobile.Droid.DependencyService.CalendarManager))]
namespace Alvonia.TortaNiaMobile.Droid.DependencyService
{
    public class CalendarManager : ICalendarManager
    {
        private int DateOffSet = 7; //PST

        public async Task<bool> AddAppointment(Models.CalendarEvent appointment)
        {
            Intent calIntent = new Intent(Intent.ActionInsert);

            calIntent.PutExtra("title", appointment.Title);
            calIntent.PutExtra("eventLocation", appointment.Title);
            calIntent.PutExtra("description", appointment.Description);
            // Start is ExpireDate plus DateOffSet hours and end is one hour later: an ExpireDate
            // of 09:00 gives 16:00 to 17:00 before GetDateTimeMS converts them.
            calIntent.PutExtra("dtstart", DateTimeHelper.GetDateTimeMS(appointment.ExpireDate.AddHours(DateOffSet)));
            calIntent.PutExtra("dtend", DateTimeHelper.GetDateTimeMS(appointment.ExpireDate.AddHours(DateOffSet+1)));
            calIntent.PutExtra("beginTime", DateTimeHelper.GetDateTimeMS(appointment.ExpireDate.AddHours(DateOffSet)));
            calIntent.PutExtra("endTime", DateTimeHelper.GetDateTimeMS(appointment.ExpireDate.AddHours(DateOffSet + 1)));
            calIntent.PutExtra("eventTimezone", "PST");
            calIntent.PutExtra("eventEndTimezone", "PST");
            calIntent.SetData(Android.Provider.CalendarContract.Events.ContentUri);
            Singleton.Context.StartActivity(calIntent);

            // True only means the intent was started, not that the user saved the event.
            return true;
        }
    }
}
