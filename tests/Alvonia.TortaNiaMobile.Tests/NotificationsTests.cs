using System;
using System.IO;
using System.Linq;
using Alvonia.TortaNiaMobile.Helpers;
using Xunit;

namespace Alvonia.TortaNiaMobile.Tests
{
    /// <summary>
    /// ana's notifications on the device: pages, refresh, badge, deletion, and what a message holds.
    /// </summary>
    public class NotificationsTests
    {
        /// <summary>
        /// The login's printed lines come back through the out parameter, because the badge line is
        /// printed only then.
        /// </summary>
        private static TestPhone AnaPhone(out System.Collections.Generic.List<string> loggedIn)
        {
            var phone = new TestPhone();
            loggedIn = phone.LogIn("ana", "ana123");
            return phone;
        }

        [Fact]
        public void FirstPageShowsTheNewestAndSetsTheBadge()
        {
            using var phone = AnaPhone(out var loggedIn);
            Assert.Contains("badge: 3", loggedIn);
            var rows = phone.Rows("MessagesListView");
            Assert.Equal(10, rows.Count);
            Assert.StartsWith("[0] Aviso 23 |", rows[0]);
            Assert.StartsWith("[9] Aviso 14 |", rows[9]);
        }

        [Fact]
        public void ScrollingLoadsThePagesThatRemain()
        {
            using var phone = AnaPhone(out _);
            // A first scroll gives 20 rows; the third page holds only 3 messages, so after the
            // later scrolls all 23 are listed.
            phone.Run("scroll MessagesListView");
            Assert.Equal(20, phone.Rows("MessagesListView").Count);
            phone.Run("scroll MessagesListView");
            phone.Run("scroll MessagesListView");
            var rows = phone.Rows("MessagesListView");
            // Each row prints as "[i] Subject | ...", and the two splits keep only the subject.
            Assert.Equal(Enumerable.Range(1, 23).Reverse().Select(id => "Aviso " + id), rows.Select(row => row.Split(" | ")[0].Split("] ")[1]));
        }

        [Fact]
        public void PullToRefreshPutsTheNewerOnTop()
        {
            using var phone = AnaPhone(out _);
            phone.Data.Messages.Add(new WncBackend.Message { Id = 29, PersonId = 101, CreatedAt = new DateTime(2027, 3, 1), Subject = "Aviso 29", Body = "Texto del aviso 29." });
            phone.Run("refresh MessagesListView");
            var rows = phone.Rows("MessagesListView");
            // Refresh adds only what is newer than the top row and keeps the 10 rows already
            // loaded, which makes 11.
            Assert.Equal(11, rows.Count);
            Assert.StartsWith("[0] Aviso 29 |", rows[0]);
            Assert.StartsWith("[1] Aviso 23 |", rows[1]);
        }

        [Fact]
        public void DeleteAsksThenRemovesHereAndOnTheBackend()
        {
            using var phone = AnaPhone(out _);
            // The alert line shows the title, an empty message and the chosen button, and the
            // cancel leaves all 10 rows.
            Assert.Equal(new[] { "alert: ¿Borrar notificación? |  -> Cancelar" }, phone.Run("answer cancel", "row-action MessagesListView 1 Borrar"));
            Assert.Equal(10, phone.Rows("MessagesListView").Count);

            Assert.Equal(new[] { "alert: ¿Borrar notificación? |  -> Borrar" }, phone.Run("answer accept", "row-action MessagesListView 1 Borrar"));
            Assert.DoesNotContain(phone.Rows("MessagesListView"), row => row.Contains("Aviso 22"));
            Assert.DoesNotContain(phone.Data.Messages, message => message.Id == 22);

            // The next load asks for messages older than the oldest row shown (14), so it returns
            // 13 to 4. A page-2 request over the 22 that remain would have started at 12.
            phone.Run("scroll MessagesListView");
            var rows = phone.Rows("MessagesListView");
            Assert.Equal(19, rows.Count);
            Assert.StartsWith("[9] Aviso 13 |", rows[9]);
            Assert.StartsWith("[18] Aviso 4 |", rows[18]);
        }

        [Fact]
        public void LinksAttachmentsAndVideosOpen()
        {
            using var phone = AnaPhone(out _);
            // Each row-tap names the text tapped in that row: a web link opens directly, and a PDF
            // gets a VIEW intent on the backend's file URL.
            Assert.Equal(new[] { "open: http://www.portal.example/mis_hijos/index.html" }, phone.Run("row-tap MessagesListView 1 http"));
            Assert.Equal(new[] { "intent: android.intent.action.VIEW data=" + phone.Backend.BaseUrl + "/files/circular.pdf" }, phone.Run("row-tap MessagesListView 2 circular.pdf"));

            var video = Assert.Single(phone.Run("row-tap MessagesListView 4 acto.mp4"));
            var saved = Assert.Single(Directory.GetFiles(Path.Combine(phone.DataDirectory, "external", "downloadvideos")));
            Assert.Equal("intent: android.intent.action.VIEW data=file://" + saved + " type=video/*", video);
            Assert.Equal(File.ReadAllBytes(Path.Combine(TestBackend.RepositoryRoot, "stubs", "WncBackend", "files", "acto.mp4")), File.ReadAllBytes(saved));
        }

        [Fact]
        public void DateInAMessageGoesToTheCalendar()
        {
            using var phone = AnaPhone(out _);
            Assert.Equal(new[] { "alert: ¿Guardar evento? |  -> Cancelar" }, phone.Run("answer cancel", "row-tap MessagesListView 0 15 de marzo"));

            // Accepting prints the alert line, then one calendar INSERT intent titled with the
            // subject and starting at 17:00 on that date, in the form DateTimeHelper gives.
            var lines = phone.Run("answer accept", "row-tap MessagesListView 0 15 de marzo");
            Assert.Equal("alert: ¿Guardar evento? |  -> Guardar", lines[0]);
            Assert.StartsWith("intent: android.intent.action.INSERT data=content://com.android.calendar/events title=Aviso 23 ", lines[1]);
            Assert.Contains(" dtstart=" + DateTimeHelper.GetDateTimeMS(new DateTime(2027, 3, 15, 17, 0, 0)) + " ", lines[1]);
            Assert.Equal(2, lines.Count);
        }
    }
}
