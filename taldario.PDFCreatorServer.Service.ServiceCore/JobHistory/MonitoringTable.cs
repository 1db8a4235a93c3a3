/*
 * Maps one row of the MonitoringTable table through data annotations, with one property per
 * column. Two properties convert on access: OutputFormat parses the stored Format text into the
 * enum, and Date is kept as text and parsed back on every read.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using taldario.PDFCreator.Conversion.Settings.Enums;

namespace taldario.PDFCreatorServer.Service.ServiceCore.JobHistory
{
    [Table("MonitoringTable")]
    public class MonitoringTable
    {
        [Column("id")]
        [Key] public int id { get; set; }

        [Column("FileName")] public string FileName { get; set; }

        [Column("Directory")] public string Directory { get; set; }

        [Column("Author")] public string Author { get; set; }

        [Column("Keywords")] public string Keywords { get; set; }

        [Column("PrintJobAuthor")] public string PrintJobAuthor { get; set; }

        [Column("PrintJobName")] public string PrintJobName { get; set; }

        private string _computerName;

        [Column("ComputerName")]
        public string ComputerName { 
            get => _computerName; 
            // Assigning null stores an empty string; before any assignment the getter still
            // returns null.
            set => _computerName = value ?? ""; 
        }

        [Column("Subject")] public string Subject { get; set; }

        [Column("Title")] public string Title { get; set; }

        [Column("ElapsedTime")] public long ElapsedTime { get; set; }

        [Column("Format")] public string Format { get; set; }

        /// <summary>
        /// Has no column attribute and no setter; Enum.Parse throws when Format is null or matches
        /// no OutputFormat member.
        /// </summary>
        public OutputFormat OutputFormat => (OutputFormat)Enum.Parse(typeof(OutputFormat), Format);

        [Column("Pages")] public int Pages { get; set; }

        [Column("SizeInByte")] public long SizeInByte { get; set; }

        [Column("Result")] public string Result { get; set; }

        private string _date;

        [Column("Date")]
        public DateTime Date
        {
            // Reading before any assignment throws, because DateTime.Parse rejects null. The text
            // uses the current culture both ways, and ToString drops fractions of a second, so a
            // time stored at 10.750 s reads back at 10 s.
            get => DateTime.Parse(_date);
            set => _date = value.ToString();
        }
    }
}
