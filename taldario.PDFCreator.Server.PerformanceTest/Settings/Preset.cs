/*
 * Describes one test configuration: which document to print, how many jobs, printers and service
 * threads, a name and whether it is enabled. ReadValues and StoreValues map each property to a key
 * under a given path prefix in a Data tree. For example, with path "Presets\0\" the job count goes
 * to "Presets\0\Jobs". Copy, Equals and ToString work field by field over the same six properties.
 */
using System;
using System.Text;
using taldario.DataStorage;
using System.Windows;

namespace taldario.PDFCreator.Server.PerformanceTest.Settings
{
  /// <summary>
  /// A class for measuring performance with particular settings.
  /// </summary>
  public class Preset
  {
    /// <summary>
    /// Name of the document to print
    /// </summary>
    public string Document { get; set; }

    /// <summary>
    /// If the preset shall be used in tests.
    /// </summary>
    public bool IsEnabled { get; set; }

    /// <summary>
    /// The number of print jobs
    /// </summary>
    public int Jobs { get; set; }

    /// <summary>
    /// A name for the preset
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// The number of printers. As the Service creates 1 thread per printer this effectively changes the number of threads parallely creating output files.
    /// </summary>
    public int Printers { get; set; }

    /// <summary>
    /// Thread count of the service.
    /// </summary>
    public int Threads { get; set; }

    /// <summary>
    /// These defaults are repeated in the catch blocks of ReadValues, so a missing or unreadable
    /// key gives the same value as a new preset.
    /// </summary>
    private void Init()
    {
      Document = "HelloWorld.rtf";
      IsEnabled = true;
      Jobs = 5;
      Name = "";
      Printers = 1;
      Threads = 1;
    }

    public Preset()
    {
      Init();
    }

    public void ReadValues(Data data, string path)
    {
      // Each key has its own try block, so one bad value falls back to its default without
      // affecting the others.
      try
      {
        Document = Data.UnescapeString(data.GetValue(path + "Document"));
      }
      catch
      {
        Document = "HelloWorld.rtf";
      }
      try
      {
        // bool.Parse accepts the "True"/"False" text that StoreValues writes via
        // IsEnabled.ToString().
        IsEnabled = bool.Parse(data.GetValue(path + "IsEnabled"));
      }
      catch
      {
        IsEnabled = true;
      }
      try
      {
        // Invariant culture is used on both read and write so numbers round-trip regardless of the
        // machine's locale.
        Jobs = int.Parse(data.GetValue(path + "Jobs"), System.Globalization.CultureInfo.InvariantCulture);
      }
      catch
      {
        Jobs = 5;
      }
      try
      {
        Name = Data.UnescapeString(data.GetValue(path + "Name"));
      }
      catch
      {
        Name = "";
      }
      try
      {
        Printers = int.Parse(data.GetValue(path + "Printers"), System.Globalization.CultureInfo.InvariantCulture);
      }
      catch
      {
        Printers = 1;
      }
      try
      {
        Threads = int.Parse(data.GetValue(path + "Threads"), System.Globalization.CultureInfo.InvariantCulture);
      }
      catch
      {
        Threads = 1;
      }
    }

    public void StoreValues(Data data, string path)
    {
      // Strings are escaped here and unescaped in ReadValues; numbers use invariant culture. Any
      // change to a key or format must be made in both methods.
      data.SetValue(path + "Document", Data.EscapeString(Document));
      data.SetValue(path + "IsEnabled", IsEnabled.ToString());
      data.SetValue(path + "Jobs", Jobs.ToString(System.Globalization.CultureInfo.InvariantCulture));
      data.SetValue(path + "Name", Data.EscapeString(Name));
      data.SetValue(path + "Printers", Printers.ToString(System.Globalization.CultureInfo.InvariantCulture));
      data.SetValue(path + "Threads", Threads.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }


    #region Comparison operator

    public Preset Copy()
    {
      // All fields are value types or immutable strings, so the copy is fully independent of the
      // original.
      return new Preset
      {
        Document = Document,
        IsEnabled = IsEnabled,
        Jobs = Jobs,
        Name = Name,
        Printers = Printers,
        Threads = Threads
      };
    }

    /// <summary>
    /// Two presets are equal only when all six properties match, including Name and IsEnabled.
    /// </summary>
    public override bool Equals(object o)
    {
      if (!(o is Preset)) return false;
      var other = o as Preset;
      if (!Document.Equals(other.Document)) return false;
      if (!IsEnabled.Equals(other.IsEnabled)) return false;
      if (!Jobs.Equals(other.Jobs)) return false;
      if (!Name.Equals(other.Name)) return false;
      if (!Printers.Equals(other.Printers)) return false;
      if (!Threads.Equals(other.Threads)) return false;

      return true;
    }

    public override string ToString()
    {
      var builder = new StringBuilder();
      builder.AppendLine("Document=" + Document);
      builder.AppendLine("IsEnabled=" + IsEnabled);
      builder.AppendLine("Jobs=" + Jobs);
      builder.AppendLine("Name=" + Name);
      builder.AppendLine("Printers=" + Printers);
      builder.AppendLine("Threads=" + Threads);

      return builder.ToString();
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
    #endregion
  }

}
