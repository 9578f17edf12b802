/*
 * Holds string settings under keys and turns them into one "key=value;key=value" persist string,
 * which the string constructor parses back. Save and Load normalise keys by trimming and
 * lowercasing them. They escape ':', ';' and '=' into the _SEP0_, _SEP1_ and _SEP2_ tokens, so
 * stored text never contains a separator, and Load undoes the escaping on values only. Integer
 * arrays are stored on top of this as "count|v1|v2".
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Crossfire
{
    public class CustomLayoutData
    {
        /// <summary>
        /// Escaped like the other two separators, so GetPersistString output never contains ':'.
        /// </summary>
        public const Char PersistSeparator = ':';

        private const Char ItemSep = ';';
        private const Char KeyValueSep = '=';
        /// <summary>
        /// Keys and values are held in escaped form; keys that come through Save and Load are also
        /// trimmed and lowercased.
        /// </summary>
        private Dictionary<String, String> _LayoutData = new Dictionary<String, String>();

        public CustomLayoutData()
        {
        }

        public CustomLayoutData(String LayoutData)
        {
            // Null or blank input leaves the instance empty.
            if (String.IsNullOrWhiteSpace(LayoutData))
            {
                return;
            }

            foreach (String item in LayoutData.Split(ItemSep))
            {
                String[] subitems = item.Split(KeyValueSep);

                // Items without exactly one '=' are skipped, including the empty item after a
                // trailing ';'. "k=" still splits into two parts and stores an empty value.
                if (subitems.Length == 2)
                {
                    String key = subitems[0];
                    String value = subitems[1];

                    // Entries are kept in their escaped form, as Save and Load expect.
                    // A later duplicate key overwrites the earlier one.
                    _LayoutData[key] = value;
                }
            }
        }

        public Boolean Save(String key, String value)
        {
            // An empty value is rejected, so an entry created through Save never has an empty
            // value.
            if (String.IsNullOrWhiteSpace(key) || String.IsNullOrEmpty(value))
            {
                return false;
            }

            key = key.Trim().ToLower();
            key = key.Replace(PersistSeparator.ToString(), "_SEP0_");
            key = key.Replace(ItemSep.ToString(), "_SEP1_");
            key = key.Replace(KeyValueSep.ToString(), "_SEP2_");

            value = value.Replace(PersistSeparator.ToString(), "_SEP0_");
            value = value.Replace(ItemSep.ToString(), "_SEP1_");
            value = value.Replace(KeyValueSep.ToString(), "_SEP2_");

            // Save never overwrites: a second Save of the same key returns false and keeps the
            // first value; only Clear removes entries.
            if (_LayoutData.ContainsKey(key))
            {
                return false;
            }

            _LayoutData[key] = value;
            return true;
        }

        /// <summary>
        /// Stores the count ahead of the values so that Load can check it; Save("cols", 2, 5, 7)
        /// stores "2|5|7". count must be positive and equal to values.Length.
        /// </summary>
        public Boolean Save(String key, Int32 count, params Int32[] values)
        {
            if (count <= 0 || values == null || values.Length != count)
            {
                return false;
            }

            String joinedValues = String.Join("|", values);
            return Save(key, $"{count}|{joinedValues}");
        }

        /// <summary>
        /// The key is normalised and escaped exactly as in Save, so "Cols " finds an entry saved as
        /// "cols". When the key is absent, value is null and the result is false.
        /// </summary>
        public Boolean Load(String key, out String value)
        {
            if (String.IsNullOrWhiteSpace(key))
            {
                value = null;
                return false;
            }

            key = key.Trim().ToLower();
            key = key.Replace(PersistSeparator.ToString(), "_SEP0_");
            key = key.Replace(ItemSep.ToString(), "_SEP1_");
            key = key.Replace(KeyValueSep.ToString(), "_SEP2_");

            if (!_LayoutData.TryGetValue(key, out value))
            {
                return false;
            }

            value = value.Replace("_SEP0_", PersistSeparator.ToString());
            value = value.Replace("_SEP1_", ItemSep.ToString());
            value = value.Replace("_SEP2_", KeyValueSep.ToString());

            return true;
        }

        public Boolean Load(String key, Int32 count, out Int32[] value)
        {
            value = null;
            if (count <= 0)
            {
                return false;
            }

            if (!Load(key, out String strValues))
            {
                return false;
            }

            // For count 2, "2|5|7" splits into three parts; any other number of parts fails.
            String[] stringValues = strValues.Split('|');
            if (stringValues.Length != count + 1)
            {
                return false;
            }

            Int32[] values;
            try
            {
                // Any part that is not an integer makes Int32.Parse throw, and this is reported as
                // false rather than passed on.
                values = Array.ConvertAll<String, Int32>(stringValues, s => Int32.Parse(s));
            }
            catch
            {
                return false;
            }

            // The leading count must match the requested count and is then dropped, so "2|5|7"
            // yields {5, 7}.
            if (values[0] != count)
            {
                return false;
            }

            value = values.Skip(1).ToArray();
            return true;
        }

        public void Clear()
        {
            _LayoutData.Clear();
        }

        /// <summary>
        /// Returns null, not an empty string, when there are no entries; ToString maps that null to
        /// String.Empty. Entries appear in dictionary enumeration order.
        /// </summary>
        public String GetPersistString()
        {
            if (_LayoutData.Count == 0)
            {
                return null;
            }

            return String.Join(ItemSep.ToString(), _LayoutData.Select(x => x.Key + KeyValueSep + x.Value));
        }

        public override String ToString()
        {
            return GetPersistString() ?? String.Empty;
        }
    }
}
