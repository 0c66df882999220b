/*
 * Keeps a list of per-boat records keyed by an integer Id, serializable as XML in application
 * settings. GetDateTime and SetDateTime read or write the LastRx time stamp of a record through
 * Find, which creates the record when it is missing.
 */
using System;
using System.Collections.Generic;
using System.Configuration;

namespace VelbeTo
{
    // OtherBoats = List of OtherCfg

    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class OtherBoatsConfigClass:List<OtherBoatsConfigClass.OtherCfg>
    {
        public class OtherCfg
        {
            public int Id;
            public string Name = "";
            public DateTime LastRx;
            public int Source;
            public int Type;
        }

        /// <summary>
        /// Linear search by Id. A miss appends a new record with empty name, zero Source and Type
        /// and a fixed default LastRx, so even a read through GetDateTime grows the list and
        /// changes what gets saved.
        /// </summary>
        public OtherCfg Find(int Id)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Id == Id)
                {
                    return this[i];
                }
            }
            OtherCfg Cfg = new OtherCfg()
            {
                Id = Id,
                LastRx = new DateTime(1970, 01, 01),
                Source = 0,
                Type = 0,
                Name = "",
            };
            Add(Cfg);
            return Cfg;
        }

        public DateTime GetDateTime(int BoatId, DateTime DefautValue)
        {
            OtherCfg Cfg = Find(BoatId);
            if (Cfg != null)
            {
                return Cfg.LastRx;
            }
            return DefautValue;
        }
        public void SetDateTime(int BoatId, DateTime Value)
        {
            OtherCfg Cfg = Find(BoatId);
            if (Cfg != null)
            {
                Cfg.LastRx = Value;
            }
        }

    }
}
