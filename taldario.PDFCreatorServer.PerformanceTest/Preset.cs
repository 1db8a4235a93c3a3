/*
 * Describes one test scenario: a document, how many jobs, printers and threads to use, a name and
 * whether it is enabled. It moves to and from a Data key store under a prefix the caller gives,
 * with defaults for values that are missing or will not parse. Copy, ReplaceWith and Equals
 * support the snapshot and change checks done by the settings that own the list.
 */
using taldario.DataStorage;
using System.Globalization;

namespace taldario.PDFCreatorServer.PerformanceTest
{
    public class Preset
    {
        /// <summary>
        /// These defaults are the same values ReadValues falls back to.
        /// </summary>
        public Preset()
        {
            Document = "HelloWorld.rtf";
            IsEnabled = true;
            Jobs = 5;
            Name = "";
            Printers = 1;
            Threads = 1;
        }

        public string Document { get; set; }
        public bool IsEnabled { get; set; }


        public int Jobs { get; set; }


        public string Name { get; set; }


        public int Printers { get; set; }


        public int Threads { get; set; }


        /// <summary>
        /// Each value is read from path plus its name. Counts that will not parse fall back to
        /// their defaults, so Jobs "abc" gives 5, and NumberStyles.Any accepts "1,000" as 1000. The
        /// document and name fall back only if unescaping throws.
        /// </summary>
        public void ReadValues(taldario.DataStorage.Data data, string path)
        {
            try
            {
                Document = Data.UnescapeString(data.GetValue(path + "Document"));
            }
            catch
            {
                Document = "HelloWorld.rtf";
            }

            var parsed_isEnabled = bool.TryParse(data.GetValue(path + "IsEnabled"), out bool isEnabled);
            IsEnabled = parsed_isEnabled ? isEnabled : true;

            var parsed_jobs = int.TryParse(data.GetValue(path + "Jobs"), NumberStyles.Any, CultureInfo.InvariantCulture, out int jobs);
            Jobs = parsed_jobs ? jobs : 5;

            try
            {
                Name = Data.UnescapeString(data.GetValue(path + "Name"));
            }
            catch
            {
                Name = "";
            }

            var parsed_printers = int.TryParse(data.GetValue(path + "Printers"), NumberStyles.Any, CultureInfo.InvariantCulture, out int printers);
            Printers = parsed_printers ? printers : 1;

            var parsed_threads = int.TryParse(data.GetValue(path + "Threads"), NumberStyles.Any, CultureInfo.InvariantCulture, out int threads);
            Threads = parsed_threads ? threads : 1;
        }

        /// <summary>
        /// Values are written in the forms ReadValues parses: escaped strings, "True" or "False",
        /// and invariant-culture numbers.
        /// </summary>
        public void StoreValues(taldario.DataStorage.Data data, string path)
        {
            data.SetValue(path + "Document", taldario.DataStorage.Data.EscapeString(Document));

            data.SetValue(path + "IsEnabled", IsEnabled.ToString());

            data.SetValue(path + "Jobs", Jobs.ToString(CultureInfo.InvariantCulture));

            data.SetValue(path + "Name", taldario.DataStorage.Data.EscapeString(Name));

            data.SetValue(path + "Printers", Printers.ToString(CultureInfo.InvariantCulture));

            data.SetValue(path + "Threads", Threads.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Copies property by property; strings are immutable, so sharing them is harmless.
        /// </summary>
        public Preset Copy()
        {
            Preset copy = new Preset
            {
                Document = Document,
                IsEnabled = IsEnabled,
                Jobs = Jobs,
                Name = Name,
                Printers = Printers,
                Threads = Threads
            };

            return copy;
        }

        /// <summary>
        /// Updates this instance in place, assigning only the values that differ.
        /// </summary>
        public void ReplaceWith(Preset source)
        {
            if (Document != source.Document)
                Document = source.Document;

            if (IsEnabled != source.IsEnabled)
                IsEnabled = source.IsEnabled;

            if (Jobs != source.Jobs)
                Jobs = source.Jobs;

            if (Name != source.Name)
                Name = source.Name;

            if (Printers != source.Printers)
                Printers = source.Printers;

            if (Threads != source.Threads)
                Threads = source.Threads;
        }

        /// <summary>
        /// All six properties must match; the strings are compared ordinally and case-sensitively.
        /// </summary>
        public override bool Equals(object o)
        {
            if (!(o is Preset))
            {
                return false;
            }

            Preset preset = o as Preset;

            if (!Document.Equals(preset.Document))
            {
                return false;
            }
            if (!IsEnabled.Equals(preset.IsEnabled))
            {
                return false;
            }
            if (!Jobs.Equals(preset.Jobs))
            {
                return false;
            }
            if (!Name.Equals(preset.Name))
            {
                return false;
            }
            if (!Printers.Equals(preset.Printers))
            {
                return false;
            }
            if (!Threads.Equals(preset.Threads))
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
