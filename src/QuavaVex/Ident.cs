using System.Collections.Generic;

namespace QuavaVex
{
    /// <summary>
    /// One setting as text: a property of a config class and its value or, for a list, its values.
    /// </summary>
    internal class Ident
    {
        public string Key { get; set; }

        public string Value { get; set; }

        public List<string> Values { get; } = new List<string>();

        public bool IsList { get; set; }

        public int Index { get; set; }

        public string Description { get; set; }
    }
}
