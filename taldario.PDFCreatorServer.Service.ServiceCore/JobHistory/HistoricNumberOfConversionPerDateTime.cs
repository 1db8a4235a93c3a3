/*
 * Maps one row of the HistoricNumberOfConversionPerDateTime table: a date with integer counts of
 * total, successful and errored conversions.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace taldario.PDFCreatorServer.Service.ServiceCore.JobHistory
{
    /// <summary>
    /// Each property is bound by name to the column of the same name.
    /// </summary>
    [Table("HistoricNumberOfConversionPerDateTime")]
    public class HistoricNumberOfConversionPerDateTime
    {
        [Column("Date")]
        public DateTime Date { get; set; }

        [Column("Total")]
        public int Total { get; set; }

        [Column("Successful")]
        public int Successful { get; set; }

        [Column("Errors")]
        public int Errors { get; set; }
    }
}
