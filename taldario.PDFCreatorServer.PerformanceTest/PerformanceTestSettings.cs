/*
 * Stores the general options and an ordered list of presets and saves or loads them as one Data
 * tree through an IStorage. Keys are laid out as "GeneralSettings\…" and "Presets\<index>\…", plus
 * a "Presets\numClasses" count. Copy, ReplaceWith and Equals work on the whole tree so a manager
 * can keep a baseline and detect unsaved changes.
 */
using taldario.DataStorage;
using taldario.DataStorage.Storage;
using System.Collections.ObjectModel;

namespace taldario.PDFCreatorServer.PerformanceTest
{
    public class PerformanceTestSettings : ISettings
    {
        /// <summary>
        /// Reads the whole storage into a fresh Data tree and then parses it from the root path.
        /// Any exception gives false, and values read before the failure stay set. Presets are
        /// appended, so this expects an empty list.
        /// </summary>
        public bool LoadData(IStorage storage)
        {
            bool loaded = false;
            try
            {
                Data data = Data.CreateDataStorage();
                storage.ReadData(data);                
                ReadValues(data);
                loaded = true;
            }
            catch
            {
                loaded = false;
            }
            return loaded;
        }


        /// <summary>
        /// Builds a complete Data tree first and writes it in one call; any exception becomes
        /// false.
        /// </summary>
        public bool SaveData(IStorage storage)
        {
            bool saved = false;
            try
            {
                Data data = StoreValues();
                storage.WriteData(data);
                saved = true;
            }
            catch
            {
                saved = false;
            }
            return saved;
        }


        public GeneralSettings GeneralSettings { get; set; } = new GeneralSettings();

        public ObservableCollection<Preset> Presets { get; set; } = new ObservableCollection<Preset>();

        /// <summary>
        /// Reads presets 0 to numClasses-1, for example "Presets\0\Name". A numClasses that will
        /// not parse leaves the count at 0, so no presets are read. The empty catch keeps the
        /// presets added before a failure.
        /// </summary>
        public void ReadValues(taldario.DataStorage.Data data, string path = "")
        {
            GeneralSettings.ReadValues(data, path + "GeneralSettings\\");

            try
            {
                int.TryParse(data.GetValue(path + "Presets\\numClasses"), out int numClasses);

                for (var i = 0; i < numClasses; i++)
                {
                    Preset preset = new Preset();
                    preset.ReadValues(data, path + "Presets\\" + i + "\\");
                    Presets.Add(preset);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// The count is written after the presets, from Presets.Count, so it always matches the
        /// indexes just written.
        /// </summary>
        public void StoreValues(Data data, string path)
        {
            GeneralSettings.StoreValues(data, path + "GeneralSettings\\");
            for (int i = 0; i < Presets.Count; i++)
            {
                Presets[i].StoreValues(data, path + "Presets\\" + i + "\\");
            }

            data.SetValue(path + "Presets\\numClasses", Presets.Count.ToString());
        }

        /// <summary>
        /// Builds a new Data tree with keys at the root, which is the layout LoadData reads back.
        /// </summary>
        public Data StoreValues(string path = "")
        {
            Data data = Data.CreateDataStorage();
            StoreValues(data, "");
            return data;
        }

        /// <summary>
        /// A deep copy: the general settings and every preset are copied, so editing the copy never
        /// changes this object.
        /// </summary>
        public PerformanceTestSettings Copy()
        {
            PerformanceTestSettings copy = new PerformanceTestSettings();

            copy.GeneralSettings = GeneralSettings.Copy();

            copy.Presets = new ObservableCollection<Preset>();
            for (var i = 0; i < Presets.Count; i++)
            {
                copy.Presets.Add(Presets[i].Copy());
            }

            return copy;
        }

        /// <summary>
        /// Keeps this object's GeneralSettings and Presets instances and refills them. Presets are
        /// copied, so source and target share no Preset objects, and observers of the collection
        /// see a Clear followed by Adds.
        /// </summary>
        public void ReplaceWith(PerformanceTestSettings source)
        {
            GeneralSettings.ReplaceWith(source.GeneralSettings);

            Presets.Clear();
            for (var i = 0; i < source.Presets.Count; i++)
            {
                Presets.Add(source.Presets[i].Copy());
            }
        }

        /// <summary>
        /// The presets are compared by position, so the same presets in a different order count as
        /// a change.
        /// </summary>
        public override bool Equals(object o)
        {
            if (!(o is PerformanceTestSettings))
            {
                return false;
            }

            PerformanceTestSettings settings = o as PerformanceTestSettings;

            if (!GeneralSettings.Equals(settings.GeneralSettings))
            {
                return false;
            }

            if (Presets.Count != settings.Presets.Count)
            {
                return false;
            }
            
            for (var i = 0; i < Presets.Count; i++)
            {
                if (!Presets[i].Equals(settings.Presets[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }    
}
