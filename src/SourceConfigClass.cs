/*
 * Holds a list of sources, each with an integer Id, a name and an enabled flag, serializable as
 * XML in application settings. Add registers a source by Id or renames an existing one while
 * keeping its flag. Set switches the flag, looking the source up by name, and ConfStr reports the
 * enabled Ids as a comma-separated string.
 */
using System;
using System.Collections.Generic;
using System.Configuration;

namespace VelbeTo
{
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class SourceConfigClass: List<SourceConfigClass.SourceCfg>
    {
        public class SourceCfg
        {
            public int Id;
            public string Name;
            public bool Enabled;
        }

        SourceConfigClass.SourceCfg Find(int Id)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Id == Id)
                {
                    return this[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Exact, case-sensitive name match; when names repeat, the first entry wins.
        /// </summary>
        SourceConfigClass.SourceCfg Find(string Name)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Name == Name)
                {
                    return this[i];
                }
            }
            return null;
        }

        public SourceConfigClass.SourceCfg Add(int Id, string Name)
        {
            SourceConfigClass.SourceCfg Cfg = Find(Id);
            if(Cfg == null)
            {
                // New sources start disabled until Set enables them by name.
                Cfg = new SourceConfigClass.SourceCfg() { Id = Id, Name = Name, Enabled = false };
                base.Add(Cfg);
            }
            else
            {
                Cfg.Name = Name;
            }
            return Cfg;
        }

        /// <summary>
        /// Returns null and changes nothing when no source has that name.
        /// </summary>
        public SourceConfigClass.SourceCfg Set(string Name, bool Enabled)
        {
            SourceConfigClass.SourceCfg Cfg = Find(Name);
            if (Cfg != null)
            {
                Cfg.Enabled = Enabled;
            }
            return Cfg;
        }

        public string ConfStr
        {
            get
            {
                string Str = "";

                // With enabled Ids 3 and 7 this builds "3,7,", and the trim gives "3,7"; with none
                // enabled the result is empty.
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Enabled)
                    {
                        Str += this[i].Id.ToString() + ",";
                    }
                }
                return Str.Trim(',');

            }
        }
    }
}
