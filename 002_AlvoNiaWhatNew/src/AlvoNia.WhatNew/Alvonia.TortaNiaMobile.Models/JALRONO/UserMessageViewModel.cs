/*
 * Models a paged list of user messages read from JSON. Message derives display data from its own
 * fields. SetMessageFileNames must be called to fill the name properties from the file and video
 * URLs. BodyArray splits the body text into pieces around links and caches the result.
 * UserMessages maps the paging fields and computes the page count.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Alvonia.TortaNiaMobile.Models.JALRONO
{
    public class Message
    {
        public DateTime CreatedAt { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public int Id { get; set; }
        string[] _bodyArray { get; set; }
        public string File1 { get; set; }        
        public string File2 { get; set; }
        public string Video { get; set; }
        public string VideoName { get; set; }
        public string File1Name { get; set; }
        public string File2Name { get; set; }

        public void SetMessageFileNames()
        {
            this.File1Name = string.IsNullOrEmpty(File1) ? "" : File1.Split(new[] { '/' }).Last().Split(new[] { '?' }).First();
            this.File2Name = string.IsNullOrEmpty(File2) ? "" : File2.Split(new[] { '/' }).Last().Split(new[] { '?' }).First();
            this.VideoName = string.IsNullOrEmpty(Video) ? "" : Video.Split(new[] { '/' }).Last().Split(new[] { '?' }).First();
        }

        public string[] BodyArray
        {
            get
            {
                IList<string> linkList;
                if (_bodyArray == null)
                {
                    linkList = (from Match m in new Regex("((https?|ftp|file)\\:\\/\\/|www.)[-a-zA-Z0-9_.\\/?]*[-a-zA-Z0-9_+&=.\\/]*", RegexOptions.IgnoreCase).Matches(Body) select m.Value).ToList();
                    _bodyArray = linkList.ToArray();
                    _bodyArray = linkList.Any() ?
                                (from x in new Regex("(https?\\:\\/\\/[-a-zA-Z0-9_.\\/?]*[-a-zA-Z0-9_+&=.\\/]*)", RegexOptions.IgnoreCase).Split(Body)
                                 where !string.IsNullOrEmpty(x) && !string.IsNullOrWhiteSpace(x)
                                 select x.Trim()).ToArray() : new string[] { };
                }
                return _bodyArray;
            }
        }
        public List<String> BodyList
        {
            get
            {
                var list = new List<string>();

                list.Add("Tx1");

                list.Add("https://forums.xamarin.com/discussion/60305/setting-itemssource-for-listview-defined-in-xaml-throws-invalidcastexception-at-runtime");

                list.Add(this.Subject);

                return list;
            }
        }
    }

    public class UserMessages
    {
        [JsonProperty("current_page_number")]
        public int PageNumber { get; set; }
        [JsonProperty("num_items_per_page")]
        public int ItemsPerPage { get; set; }
        [JsonProperty("items")]
        public IEnumerable<Message> Messages { get; set; }
        [JsonProperty("total_count")]
        public int TotalCount { get; set; }
        [JsonIgnore]
        public int NumberOfPages => (int)Math.Ceiling((double)TotalCount / ItemsPerPage);
    }
}
