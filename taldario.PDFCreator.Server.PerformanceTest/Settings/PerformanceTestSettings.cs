/*
 * Keeps the general settings and the list of presets, and moves them to and from a Data tree
 * through an IStorage. Keys are flat paths: general values sit under "GeneralSettings\", preset i
 * sits under "Presets\i\", and "Presets\numClasses" holds the count. LoadData and SaveData wrap
 * ReadValues and StoreValues. They return false instead of throwing. Copy gives a deep copy that
 * shares the storage, and Equals compares the general settings and then the presets in list order.
 */
using System;
using System.Text;
using System.Collections.Generic;
using taldario.DataStorage;
using taldario.DataStorage.Storage;

namespace taldario.PDFCreator.Server.PerformanceTest.Settings
{


  public class PerformanceTestSettings
  {


    public GeneralSettings GeneralSettings { get; set; }
    public IList<Preset> Presets { get; set; }

    private void Init()
    {
      this.GeneralSettings = new GeneralSettings();
      Presets = new List<Preset>();
    }
    /// <summary>
    /// Reused by LoadData and SaveData and cleared at the start of each, so only the current
    /// content is read or written.
    /// </summary>
    private Data data = Data.CreateDataStorage();
    /// <summary>
    /// Storage passed to the constructor, used by the overloads that take only a path and handed on
    /// to copies.
    /// </summary>
    private IStorage storage;

    public PerformanceTestSettings(IStorage storage)
    {
      Init();
      this.storage = storage;
      data = Data.CreateDataStorage();
    }

    #region Work with settingsfiles and data
    /// <summary>
    /// Clears data, lets the storage fill it from path, then reads values from the root (empty path
    /// prefix); any exception from these steps gives false.
    /// </summary>
    public bool LoadData(IStorage storage, string path)
    {
      try
      {
        data.Clear();
        storage.SetData(data);
        storage.ReadData(path);
        // Presets read here are appended to the existing list, so a second load adds to the
        // presets already held.
        ReadValues(data, "");
        return true;
      }
      catch
      {
        return false;

      }
    }
    public bool LoadData(string path)
    {
      return LoadData(storage, path);
    }
    /// <summary>
    /// Rebuilds data from the current values before writing, so keys left from an earlier load are
    /// not written back.
    /// </summary>
    public bool SaveData(IStorage storage, string path)
    {
      try
      {
        data.Clear();
        StoreValues(data, "");
        storage.SetData(data);
        storage.WriteData(path);
        return true;
      }
      catch
      {
        return false;
      }
    }
    public bool SaveData(string path)
    {
      return SaveData(storage, path);
    }

    public void ReadValues(Data data, string path)
    {
      GeneralSettings.ReadValues(data, path + "GeneralSettings\\");

      try
      {
        // The count is read first and drives the loop; for "2" the presets under "Presets\0\" and
        // "Presets\1\" are read. If the count can't be parsed, the exception is swallowed and no
        // presets are added.
        int numClasses = int.Parse(data.GetValue(path + "Presets\\numClasses"));
        for (int i = 0; i < numClasses; i++)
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

    public void StoreValues(Data data, string path)
    {
      GeneralSettings.StoreValues(data, path + "GeneralSettings\\");

      for (int i = 0; i < Presets.Count; i++)
      {
        Presets[i].StoreValues(data, path + "Presets\\" + i + "\\");
      }
      // Written after the presets, so ReadValues can rely on it to know how many "Presets\i\"
      // groups exist.
      data.SetValue(path + "Presets\\numClasses", Presets.Count.ToString());
    }

    #endregion

    public PerformanceTestSettings Copy()
    {
      // The clone gets a fresh Init and the same storage; its general settings and each preset are
      // then replaced by copies.
      var setClone = new PerformanceTestSettings(this.storage);

      setClone.GeneralSettings = GeneralSettings.Copy();
      setClone.Presets = new List<Preset>();
      for (int i = 0; i < Presets.Count; i++)
        setClone.Presets.Add(Presets[i].Copy());

      return setClone;
    }


    #region Comparison operators
    public override bool Equals(object o)
    {
      if (!(o is PerformanceTestSettings)) return false;
      var other = o as PerformanceTestSettings;
      if (!GeneralSettings.Equals(other.GeneralSettings)) return false;
      if (Presets.Count != other.Presets.Count) return false;
      for (int i = 0; i < Presets.Count; i++)
      {
        if (!Presets[i].Equals(other.Presets[i])) return false;
      }

      return true;
    }

    public override string ToString()
    {
      var builder = new StringBuilder();
      builder.AppendLine("[GeneralSettings]");
      builder.AppendLine(GeneralSettings.ToString());
      for (int i = 0; i < Presets.Count; i++)
      {
        builder.AppendLine(Presets[i].ToString());
      }
      return builder.ToString();
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
    #endregion
  }

}
