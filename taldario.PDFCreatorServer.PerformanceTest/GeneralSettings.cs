/*
 * Holds the performance test's run-wide options and moves them to and from a Data key store under
 * a prefix the caller gives. ReadValues and StoreValues use the same five keys, so an object that
 * is stored and read back compares equal. Copy, ReplaceWith and Equals let a caller keep a
 * snapshot, restore it in place and detect changes against it.
 */
using taldario.DataStorage;
using System.Globalization;

namespace taldario.PDFCreatorServer.PerformanceTest
{
    public class GeneralSettings
    {
        /// <summary>
        /// These defaults are the same values ReadValues falls back to, so a fresh object and one
        /// read from an empty store start out alike.
        /// </summary>
        public GeneralSettings()
        {
            CreatePrintJobsFirst = true;
            PrintDocumentsFolder = "";
            Runs = 1;
        }

        public bool CreatePrintJobsFirst { get; set; }
        public bool Log { get; set; }
        public bool OnePortPerPrinter { get; set; }
        public string PrintDocumentsFolder { get; set; }
        public int Runs { get; set; }

        /// <summary>
        /// Each key is path plus a fixed name, for example "GeneralSettings\Runs". A value that
        /// fails to parse falls back to its default instead of throwing. bool.TryParse ignores
        /// case, so "true" and "True" both work. Runs is parsed with NumberStyles.Any in the
        /// invariant culture, so "1,000" gives 1000 and "abc" gives 1.
        /// </summary>
        public void ReadValues(Data data, string path = "")
        {
            var parsed_createPrintJobsFirst = bool.TryParse(data.GetValue(path + "CreatePrintJobsFirst"), out bool createPrintJobsFirst);
            CreatePrintJobsFirst = parsed_createPrintJobsFirst ? createPrintJobsFirst : true;

            var parsed_log = bool.TryParse(data.GetValue(path + "Log"), out bool log);
            Log = parsed_log ? log : false;

            var parsed_onePortPerPrinter = bool.TryParse(data.GetValue(path + "OnePortPerPrinter"), out bool onePortPerPrinter);
            OnePortPerPrinter = parsed_onePortPerPrinter ? onePortPerPrinter : false;

            // If unescaping throws, the folder becomes empty instead of the whole read failing.
            try
            {
                PrintDocumentsFolder = Data.UnescapeString(data.GetValue(path + "PrintDocumentsFolder"));
            }
            catch
            {
                PrintDocumentsFolder = "";
            }

            var parsed_runs = int.TryParse(data.GetValue(path + "Runs"), NumberStyles.Any, CultureInfo.InvariantCulture, out int runs);
            Runs = parsed_runs ? runs : 1;
        }

        /// <summary>
        /// Booleans are written as "True" or "False" and Runs is written in the invariant culture,
        /// which are the forms ReadValues parses back. Unlike ReadValues, path has no default here.
        /// </summary>
        public void StoreValues(Data data, string path)
        {
            data.SetValue(path + "CreatePrintJobsFirst", CreatePrintJobsFirst.ToString());

            data.SetValue(path + "Log", Log.ToString());

            data.SetValue(path + "OnePortPerPrinter", OnePortPerPrinter.ToString());

            data.SetValue(path + "PrintDocumentsFolder", Data.EscapeString(PrintDocumentsFolder));

            data.SetValue(path + "Runs", Runs.ToString(CultureInfo.InvariantCulture));
        }
        /// <summary>
        /// Copies property by property; the folder string is shared, which is harmless because
        /// strings are immutable.
        /// </summary>
        public GeneralSettings Copy()
        {
            GeneralSettings copy = new GeneralSettings
            {
                CreatePrintJobsFirst = CreatePrintJobsFirst,
                Log = Log,
                OnePortPerPrinter = OnePortPerPrinter,
                PrintDocumentsFolder = PrintDocumentsFolder,
                Runs = Runs
            };

            return copy;
        }

        /// <summary>
        /// Updates this instance in place and assigns only the values that differ, so references to
        /// this object held elsewhere see the new values.
        /// </summary>
        public void ReplaceWith(GeneralSettings source)
        {
            if (CreatePrintJobsFirst != source.CreatePrintJobsFirst)
                CreatePrintJobsFirst = source.CreatePrintJobsFirst;

            if (Log != source.Log)
                Log = source.Log;

            if (OnePortPerPrinter != source.OnePortPerPrinter)
                OnePortPerPrinter = source.OnePortPerPrinter;

            if (PrintDocumentsFolder != source.PrintDocumentsFolder)
                PrintDocumentsFolder = source.PrintDocumentsFolder;

            if (Runs != source.Runs)
                Runs = source.Runs;
        }

        /// <summary>
        /// All five properties must match; the folder is compared with string.Equals, which is
        /// ordinal and case-sensitive.
        /// </summary>
        public override bool Equals(object o)
        {
            if (!(o is GeneralSettings))
            {
                return false;
            }

            GeneralSettings settings = o as GeneralSettings;

            if (!CreatePrintJobsFirst.Equals(settings.CreatePrintJobsFirst))
            {
                return false;
            }
            if (!Log.Equals(settings.Log))
            {
                return false;
            }
            if (!OnePortPerPrinter.Equals(settings.OnePortPerPrinter))
            {
                return false;
            }
            if (!PrintDocumentsFolder.Equals(settings.PrintDocumentsFolder))
            {
                return false;
            }
            if (!Runs.Equals(settings.Runs))
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
