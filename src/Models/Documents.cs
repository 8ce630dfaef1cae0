/*
 * Maps a SQLite table of uploaded files. Each row is tied to a motor product only by its Guid
 * value and holds the content as a string.
 */
using SQLite;
using System;

namespace PrideRel.Models
{
    public class Documents
    {
        [PrimaryKey]
        public Guid Id { get; set; }
        public Guid MotorProductId { get; set; }
        public string FieldName { get; set; }
        public string FileName { get; set; }
        public string ContentType { get; set; }
        public string Extension { get; set; }
        public string FileContent { get; set; }
    }
}
