/*
 * Holds the general performance test options and converts them to and from key/value Data entries
 * under a given path prefix. Init sets the defaults, and ReadValues repeats them for any value
 * that is missing or cannot be parsed. Copy and Equals both cover all three values.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using taldario.DataStorage;

namespace taldario.PDFCreator.Server.PerformanceTest.Settings
{
    public class GeneralSettings
    {
        public bool CreatePrintJobsFirst { get; set; }
        public bool Log { get; set; }
        public int Runs { get; set; }

        private void Init()
        {
            CreatePrintJobsFirst = true;
            Log = false;
            Runs = 1;
        }

        public GeneralSettings()
        {
            Init();
        }

        public void ReadValues(Data data, string path)
        {
            try
            {
                // Keys are the path followed directly by the name, so the path must supply any
                // separator. Parse throws on missing or malformed text, and the catch restores the
                // default.
                CreatePrintJobsFirst = bool.Parse(data.GetValue(path + "CreatePrintJobsFirst"));
            }
            catch
            {
                CreatePrintJobsFirst = true;
            }
            try
            {
                Log = bool.Parse(data.GetValue(path + "Log"));
            }
            catch
            {
                Log = false;
            }
            try
            {
                // Invariant culture matches the formatting in StoreValues, so a stored number
                // reads back the same whatever the machine's culture.
                Runs = int.Parse(data.GetValue(path + "Runs"), CultureInfo.InvariantCulture);
            }
            catch
            {
                Runs = 1;
            }
        }

        public void StoreValues(Data data, string path)
        {
            data.SetValue(path + "CreatePrintJobsFirst", CreatePrintJobsFirst.ToString());
            data.SetValue(path + "Log", Log.ToString());
            data.SetValue(path + "Runs", Runs.ToString(CultureInfo.InvariantCulture));
        }

        public GeneralSettings Copy()
        {
            return new GeneralSettings() { CreatePrintJobsFirst = CreatePrintJobsFirst, Log = Log, Runs = Runs };
        }

        public override bool Equals(object o)
        {
            var other = o as GeneralSettings;

            // Any object that is not a GeneralSettings, null included, is unequal. Otherwise the
            // three values are compared one by one.
            if (!(o is GeneralSettings))
                return false;

            if (!CreatePrintJobsFirst.Equals(other.CreatePrintJobsFirst))
                return false;

            if (!Log.Equals(other.Log))
                return false;

            if (!Runs.Equals(other.Runs))
                return false;

            return true;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("CreatePrintJobsFirst="+ CreatePrintJobsFirst);
            sb.AppendLine("Log="+ Log);
            sb.AppendLine("Runs="+ Runs);
            return sb.ToString();
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
