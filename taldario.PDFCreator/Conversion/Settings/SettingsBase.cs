/*
 * Writes settings objects by reflection into a flat Data store keyed by backslash paths, and reads
 * them back. StoreValues and ReadValues walk the same properties with the same branches, so every
 * key written is one that reading looks for. CopyAs and Equals both round-trip through a fresh
 * store rather than copying or comparing fields directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using taldario.DataStorage;

namespace taldario.PDFCreator.Conversion.Settings
{
    /// <summary>
    /// Stores each public property under its name below the given path: values as text, settings
    /// objects as a subsection and lists of settings as "Name\numClasses" with one numbered
    /// subsection per entry. Copy and Equals go through the same stored form.
    /// </summary>
    public abstract class SettingsBase
    {
        /// <summary>
        /// Indexers are left out because GetValue without index arguments would throw on them.
        /// </summary>
        private IEnumerable<PropertyInfo> SettingProperties =>
            GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0);

        /// <summary>
        /// Example: with path "" and the property AutoSave, reading looks up AutoSave\Enabled.
        /// Lists are cleared first, so a missing count leaves them empty, while a missing scalar
        /// key keeps the current value.
        /// </summary>
        public void ReadValues(Data data, string path = "")
        {
            foreach (var property in SettingProperties)
            {
                var key = path + property.Name;
                var value = property.GetValue(this);
                if (value is SettingsBase settings)
                {
                    // Reads into the existing child object, so the child must already exist, as
                    // the property initialisers ensure.
                    settings.ReadValues(data, key + "\\");
                }
                else if (value is IList<string> texts)
                {
                    texts.Clear();
                    // A missing or non-numeric count leaves count at 0, so the list stays empty; a
                    // missing entry becomes an empty string.
                    int.TryParse(data.GetValue(key + "\\numClasses"), out var count);
                    for (var i = 0; i < count; i++)
                        texts.Add(data.GetValue(key + "\\" + i) ?? "");
                }
                else if (value is IList list && IsSettingsList(property.PropertyType, out var itemType))
                {
                    list.Clear();
                    if (!int.TryParse(data.GetValue(key + "\\numClasses"), out var count))
                        continue;
                    for (var i = 0; i < count; i++)
                    {
                        // Each entry needs a parameterless constructor and fills itself from its
                        // numbered subsection, for example PrinterMappings\0\PrinterName.
                        var item = (SettingsBase)Activator.CreateInstance(itemType);
                        item.ReadValues(data, key + "\\" + i + "\\");
                        list.Add(item);
                    }
                }
                else if (property.CanWrite)
                {
                    // Read-only scalars are never assigned, which matches StoreValues, which never
                    // writes them.
                    var text = data.GetValue(key);
                    if (text != null && TryParse(property.PropertyType, text, out var parsed))
                        property.SetValue(this, parsed);
                }
            }
        }

        /// <summary>
        /// Never removes keys, so reusing a store can leave entries beyond the new numClasses;
        /// ReadValues then ignores them.
        /// </summary>
        public void StoreValues(Data data, string path = "")
        {
            foreach (var property in SettingProperties)
            {
                var key = path + property.Name;
                var value = property.GetValue(this);
                if (value is SettingsBase settings)
                {
                    settings.StoreValues(data, key + "\\");
                }
                else if (value is IList<string> texts)
                {
                    // Example: an ActionOrder with two names stores ActionOrder\numClasses = 2,
                    // ActionOrder\0 and ActionOrder\1.
                    data.SetValue(key + "\\numClasses", texts.Count.ToString(CultureInfo.InvariantCulture));
                    for (var i = 0; i < texts.Count; i++)
                        data.SetValue(key + "\\" + i, texts[i]);
                }
                else if (value is IList list && IsSettingsList(property.PropertyType, out _))
                {
                    data.SetValue(key + "\\numClasses", list.Count.ToString(CultureInfo.InvariantCulture));
                    for (var i = 0; i < list.Count; i++)
                        ((SettingsBase)list[i]).StoreValues(data, key + "\\" + i + "\\");
                }
                else if (property.CanWrite && IsValueType(property.PropertyType))
                {
                    // The invariant culture makes numbers and dates read back the same on any
                    // machine; enums are written by name and bools as True or False.
                    data.SetValue(key, Convert.ToString(value, CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>
        /// Deep copy by round-trip; properties that StoreValues skips keep the new object's
        /// defaults.
        /// </summary>
        protected T CopyAs<T>() where T : SettingsBase
        {
            var data = Data.CreateDataStorage();
            StoreValues(data);
            // Creates the runtime type rather than T, so a subclass keeps its own properties; the
            // cast throws unless T is that type or one of its bases.
            var copy = (T)Activator.CreateInstance(GetType());
            copy.ReadValues(data);
            return copy;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;
            if (obj == null || obj.GetType() != GetType())
                return false;
            var mine = Data.CreateDataStorage();
            var theirs = Data.CreateDataStorage();
            StoreValues(mine);
            ((SettingsBase)obj).StoreValues(theirs);
            var keys = mine.GetKeys().ToList();
            // Example: Enabled true against false stores "True" and "False" under the same key, so
            // the objects are not equal.
            return keys.Count == theirs.GetKeys().Count() && keys.All(k => mine.GetValue(k) == theirs.GetValue(k));
        }

        public override int GetHashCode()
        {
            // Hashes only the type, so objects that are equal always share a hash, and changing a
            // property never changes it.
            return GetType().GetHashCode();
        }

        private static bool IsSettingsList(Type type, out Type itemType)
        {
            // Takes the first generic argument of any generic type; for example,
            // ObservableCollection<PrinterMapping> gives PrinterMapping. A non-generic list never
            // counts as a settings list.
            itemType = type.IsGenericType ? type.GetGenericArguments()[0] : null;
            return itemType != null && typeof(SettingsBase).IsAssignableFrom(itemType);
        }

        private static bool IsValueType(Type type)
        {
            // DateTime and decimal are listed separately because IsPrimitive is false for both.
            return type == typeof(string) || type.IsPrimitive || type.IsEnum || type == typeof(DateTime) || type == typeof(decimal);
        }

        private static bool TryParse(Type type, string text, out object value)
        {
            value = null;
            try
            {
                // Strings and enums are handled first because Convert.ChangeType cannot turn text
                // into an enum; Enum.Parse here ignores case.
                if (type == typeof(string))
                    value = text;
                else if (type.IsEnum)
                    value = Enum.Parse(type, text, true);
                else if (IsValueType(type))
                    value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                return value != null;
            }
            catch (Exception)
            {
                // An unreadable value keeps the default.
                return false;
            }
        }
    }
}
