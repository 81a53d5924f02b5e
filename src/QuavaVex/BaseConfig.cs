using System.ComponentModel;

namespace QuavaVex
{
    /// <summary>
    /// Settings class with one shared instance, Current, that Load fills and Save writes.
    /// </summary>
    public abstract class BaseConfig<TConfig> where TConfig : BaseConfig<TConfig>, new()
    {
        protected static TConfig current;

        public static TConfig Current
        {
            get
            {
                if (current == null)
                {
                    current = new TConfig();
                }

                return current;
            }
        }

        /// <summary>
        /// File name used in the program's folder when Load or Save is given none.
        /// </summary>
        public string ConfigFile => typeof(TConfig).Name + ".xml";

        /// <summary>
        /// The config class's [Description], written as a comment at the top of the file.
        /// </summary>
        public string Description
        {
            get
            {
                var attributes = typeof(TConfig).GetCustomAttributes(typeof(DescriptionAttribute), true);
                return attributes.Length > 0 ? ((DescriptionAttribute)attributes[0]).Description : "";
            }
        }

        public abstract bool Load(string filename);

        public abstract void Save(string filename);
    }
}
