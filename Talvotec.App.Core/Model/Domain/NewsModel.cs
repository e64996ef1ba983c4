/*
 * Domain form of a news announcement, with typed dates, urgency, a comment count,
 * AnnouncementLine2 text and a FirstAnnouncement flag. The three DateTime fields are not nullable,
 * so an unset date reads as DateTime.MinValue.
 */
using System;
using Talvotec.App.Core.Model.Domain.Base;

namespace Talvotec.App.Core.Model.Domain
{
    public class NewsModel : ModelBase
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Lead { get; set; }
        public string Content { get; set; }
        public DateTime PublicationDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime LastModifiedDate { get; set; }
        public string AnnouncementType { get; set; }
        public string MessageType { get; set; }
        public string Source { get; set; }
        public bool Urgent { get; set; }
        public int NumberOfComments { get; set; }
        public string AnnouncementLine2 { get; set; }
        public bool FirstAnnouncement { get; set; }
    }
}
