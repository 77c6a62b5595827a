/*
 * A calendar entry with a title, a description and an expiry date.
 */
using System;

namespace Alvonia.TortaNiaMobile.Models
{
    public class CalendarEvent
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime ExpireDate { get; set; }
    }
}
