/*
 * Holds one shared settings object, created on first use of Instance, which owns the user set and
 * the options and stores the users in MorePower.xml under the user's application data folder.
 * Saving writes a .tmp file first and then rotates it in, keeping the previous file as .old.
 * Loading tries the main file, then .tmp, then .old, matching the names that rotation can leave
 * behind. The dirty flag is cleared by a successful load or save, and IsDirty also reports the
 * user set's own flag.
 */
using System;
using System.Xml;
using System.Text;

namespace MorePower
{
    public class MorePowerSetting
    {
        private static MorePowerSetting instance;
        private bool dirty;
        
        private Users userset = new Users();
        private Option option = new Option();

        public static MorePowerSetting Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MorePowerSetting();
                }
                return instance;
            }
        }

        private MorePowerSetting()
        {
        }

        public bool IsDirty
        {
            get
            {
                if (dirty)
                {
                    return true;
                }
                return userset.IsDirty;
            }
        }

        public Users Users
        {
            get { return userset; }
        }

        public Option Option
        {
            get { return option; }
        }

        public bool Load()
        {
            String path = String.Format("{0}\\{1}", DataFolder, "MorePower.xml");
            bool ret = Load(path);
            if (!ret)
            {
                ret = Load(path + ".tmp");
                if (!ret)
                {
                    ret = Load(path + ".old");
                }
            }
            return ret;
        }

        private bool Load(String path)
        {
            XmlTextReader tr = null;
            // With no data folder there is nothing to read. The folder is created and the load
            // counts as success with dirty set, so the empty settings get saved later.
            if (!System.IO.Directory.Exists(DataFolder))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(DataFolder);
                }
                catch
                {
                    return false;
                }
                dirty = true;
                return true;
            }
            try
            {
                tr = new XmlTextReader(path);
                tr.XmlResolver = null;
            }
            catch (System.IO.FileNotFoundException)
            {
                return false;
            }

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(tr);
            }
            catch
            {
                return false;
            }
            finally
            {
                tr.Close();
            }

            // Every Users element is handed to the user set, and the first one it rejects makes
            // the whole load fail.
            foreach (XmlElement e in doc.GetElementsByTagName("Users"))
            {
                if (!userset.Load(e))
                {
                    return false;
                }
            }

            dirty = false;
            return true;
        }

        public bool Save()
        {
            String path = String.Format("{0}\\{1}", DataFolder, "MorePower.xml");
            String pathTmp = path + ".tmp";
            String pathOld = path + ".old";

            if (!Save(pathTmp))
            {
                return false;
            }

            // Rotation deletes any existing .old, renames the current file to .old, then renames
            // .tmp to the main name. If this stops partway, the .tmp or .old left on disk is what
            // Load falls back to.
            try
            {
                /* 作業ファイルを正式なファイル名に置き換える */
                if (System.IO.File.Exists(pathOld))
                {
                    System.IO.File.Delete(pathOld);
                }
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Move(path, pathOld);
                }
                System.IO.File.Move(pathTmp, path);
            }
            catch
            {
                return false;
            }

            dirty = false;
            return true;
        }

        /// <summary>
        /// Builds a MorePower root with Version 1 and lets the user set add its elements, then
        /// writes UTF-8 indented by one space. A refusal from the user set stops before any file is
        /// written.
        /// </summary>
        private bool Save(String path)
        {
            XmlTextWriter tw = null;
            XmlDocument doc = null;
            XmlElement root = null;

            doc = new XmlDocument();
            root = doc.CreateElement("MorePower");
            {
                XmlAttribute att = doc.CreateAttribute("Version");
                att.Value = "1";
                root.Attributes.Append(att);
            }
            doc.AppendChild(root);

            if (!userset.Save(doc, root))
            {
                return false;
            }
            try
            {
                tw = new XmlTextWriter(path, Encoding.UTF8);
                tw.Formatting = Formatting.Indented;
                tw.Indentation = 1;
                tw.IndentChar = ' ';
                doc.Save(tw);
            }
            catch
            {
                return false;
            }
            finally
            {
                if (tw != null)
                {
                    tw.Close();
                }
            }

            return true;
        }

        public static String DataFolder
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\MorePower";
            }
        }
    }
}
