/*
 * Raw shape of one news item as deserialized from JSON. Every date, including pubDate, WH_endDate
 * and WH_lastmodified, stays a string, so parsing is left to the code that uses it.
 */
namespace Talvotec.App.Core.Model.News
{
    public class NewsInfoModel
    {
        public string id { get; set; }
        public string url { get; set; }
        /// <summary>
        /// Because the type is object, Newtonsoft stores whatever JSON it finds here, such as an
        /// array or object token, without a fixed shape.
        /// </summary>
        public object feeds { get; set; }
        public string WH_announcementtype { get; set; }
        public string WH_messagetype { get; set; }
        public string pubDate { get; set; }
        public string title { get; set; }
        public string WH_lead { get; set; }
        public string author { get; set; }
        public string image { get; set; }
        public string WH_imageStream { get; set; }
        public string link { get; set; }
        public string content { get; set; }
        public string WH_content2 { get; set; }
        public string WH_content3 { get; set; }
        public string WH_content4 { get; set; }
        public string WH_content5 { get; set; }
        public string WH_endDate { get; set; }
        public string WH_access { get; set; }
        public string WH_source { get; set; }
        public string WH_source2 { get; set; }
        public string WH_lastmodified { get; set; }
        public bool WH_read { get; set; }
        public bool WH_urgent { get; set; }
        public int WH_numberOfComments { get; set; }
    }
}
