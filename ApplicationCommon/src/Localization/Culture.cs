/*
 * Serializable language entry: id, name, three number-rule strings and its translated resources.
 * The constructor starts Resources as an empty list, so it is not null after construction.
 */
using System;
using System.Collections.Generic;

namespace ApplicationCommon.Localization
{
    [Serializable]
    public class Culture
    {
        public Culture()
        {
            this.Resources = new List<Resource>();
        }
        public int Id { get; set; }
        public string Name { get; set; }

        public string Numbers_Text_0 { get; set; }

        public string Numbers_Text_1 { get; set; }

        public string Numbers_Text_2 { get; set; }
        public List<Resource> Resources { get; set; }
    }
}
