using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace vibSIM
{
    /// <summary>
    /// The values give the sign of the rotation direction; notset is 0.
    /// </summary>
    public enum TRotDir { neg = -1, notset = 0, pos = 1 }
    public enum TEqn { Sekante, AccConv }
    public enum TIntegration { Newmark, Euler, Gear, Park }

    // This enumerator used to identify subitems realiably
    public enum SubItem
    {
        none = -1,
        Sel0,
        Sel1,
        Sel2
    }

    /// <summary>
    /// Reads and writes the interface text table as XML next to the executable.
    /// </summary>
    internal static class TvibSIMResourcesIO
    {
        static string BaseName = "vibSIMResources"; //use unlocalized name
        /// <summary>
        /// Load Resource File.
        /// First tries current application path and returns default
        /// if file not found.
        /// </summary>       
        /// <returns>The created object</returns>
        public static TvibSIMResources LoadResources()
        {

            // Load the resources from the executing directory      
            string InitialPath = Path.GetDirectoryName(Application.ExecutablePath) +
                Path.DirectorySeparatorChar + BaseName + ".";

            // Load neutral culture
            string File = InitialPath + "xmlres";
            // Load Language if existing
            if (System.IO.File.Exists(InitialPath + System.Threading.Thread.CurrentThread.CurrentUICulture.ToString() + ".xmlres"))
                File = InitialPath + System.Threading.Thread.CurrentThread.CurrentUICulture.ToString() + ".xmlres";
            else if (System.IO.File.Exists(InitialPath + System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName + ".xmlres"))
                File = InitialPath + System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName + ".xmlres";

            // Reached when neither a culture-specific file nor the neutral file exists.
            if (!System.IO.File.Exists(File))
            {
                // none found, load defaults
                TvibSIMResources R = new TvibSIMResources();
                // Defaults come from Init, not from the parameterless constructor alone.
                R.Init();
                return R;
            }

            // file exists, load it
            try
            {
                // create serializer
                XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(TvibSIMResources));
                // open table file
                using (System.IO.Stream reader = new System.IO.FileStream(File, System.IO.FileMode.Open))
                {
                    // read
                    return (TvibSIMResources)serializer.Deserialize(reader);
                }
            }
            catch
            {
                // load default on error
                TvibSIMResources R = new TvibSIMResources();
                // Any failure to open or deserialize, including a malformed file, falls back to
                // the built-in defaults instead of propagating.
                R.Init();
                return R;
            }
        }
        /// <summary>
        /// Saves Resources to file, overwrites old files.
        /// </summary>
        /// <param name="Resources"></param>
        public static void SaveResources(TvibSIMResources Resources)
        {
            // Always save just once into main path
            // Do not add suffixes, as it will be a culture neutral undefault file
            string File = Path.GetDirectoryName(Application.ExecutablePath) +
                Path.DirectorySeparatorChar + BaseName + ".xmlres";
            // write to file
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(TvibSIMResources));
            // File.Create truncates an existing file; if Serialize throws, the stream is left
            // unclosed and the file may be partly written.
            System.IO.Stream writer = System.IO.File.Create(File);
            serializer.Serialize(writer, Resources);
            writer.Close();
        }
    }

    // Defines enumerated types with additional text messages, e.g. for
    // XML I/O applications.
    public class TEnumString<T> where T : IComparable, IFormattable, IConvertible
    {
        /// <summary>
        /// The key is stored as its int value so the XML holds a number; enum values that do not
        /// fit Int32 make Convert.ToInt32 throw.
        /// </summary>
        public int Key = 0;
        public string Msg = "";

        /// <summary>
        /// The parameterless constructor is needed by XmlSerializer.
        /// </summary>
        public TEnumString()
        {
        }

        public TEnumString(T Key, string Msg)
        {
            this.Key = Convert.ToInt32(Key);
            this.Msg = Msg;
        }
    }

    /// <summary>
    /// Lookups are linear scans comparing int keys, so two enum members with the same numeric value
    /// count as the same key.
    /// </summary>
    public class TEnumStringCollection<T> : Collection<TEnumString<T>> where T : IComparable, IFormattable, IConvertible
    {
        /// <summary>
        /// add key/msg pair
        /// </summary>
        /// <param name="Key"></param>
        public void Add(T Key, string Msg)
        {
            // test if key exists, 
            if (IndexOf(Key) > -1)
                throw new ArgumentException(String.Format("Key {0} is is already included",Key.ToString()));
            // add to collection
            Add(new TEnumString<T>(Key, Msg));
        }

        /// <summary>
        /// Searchs key, and returns message. Returns "" if not found
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public string FindMsg(T Key)
        {
            // Only the first entry with a matching key is returned; entries added through the
            // inherited Add can bypass the duplicate check.
            for (int i = 0; i < Count; i++)
                if (Items[i].Key == Convert.ToInt32(Key)) return Items[i].Msg;
            return "";
        }
        /// <summary>
        /// returns if key exists, or -1
        /// </summary>
        public int IndexOf(T Key)
        {
            for (int i = 0; i < Count; i++)
                if (Items[i].Key == Convert.ToInt32(Key)) return i;
            return -1;
        }
    }
}
