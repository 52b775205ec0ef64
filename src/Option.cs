/*
 * Application options with change tracking, stored in Option.xml in the shared data folder. Each
 * setter marks the object dirty only when the value really changes. Load reads the first Option
 * element and copies known child elements into the fields, ignoring unknown ones. If the file
 * cannot be read, the current values stay and dirty is set so the next Save writes them. Save
 * rebuilds the whole file from the four fields and clears dirty only when the write succeeds.
 */
using System;
using System.Text;
using System.Xml;

namespace MorePower
{
    public class Option
    {
        private bool useCalendarAsDataList;
        /// <summary>
        /// The default of 2000 stays when the file has no InvalidWatt element or its text does not
        /// parse.
        /// </summary>
        private int invalidWatt = 2000;
        private String crank = "";
        private String cassette = "";
        private bool dirty;

        public Option()
        {
        }

        /// <summary>
        /// カレンダーをデータ一覧として使用するか
        /// </summary>
        public bool UseCalendarAsDataList
        {
            get { return useCalendarAsDataList; }
            set
            {
                // Comparing first stops an assignment of the same value from marking unsaved
                // changes.
                if (useCalendarAsDataList != value)
                {
                    useCalendarAsDataList = value;
                    dirty = true;
                }
            }
        }

        /// <summary>
        /// 無効なパワー値の閾値
        /// </summary>
        public int InvalidWatt
        {
            get { return invalidWatt; }
            set
            {
                if (invalidWatt != value)
                {
                    invalidWatt = value;
                    dirty = true;
                }
            }
        }

        /// <summary>
        /// 使用中のクランク
        /// </summary>
        public String Crank
        {
            get { return crank; }
            set
            {
                if (crank != value)
                {
                    crank = value;
                    dirty = true;
                }
            }
        }

        /// <summary>
        /// 使用中のカセット
        /// </summary>
        public String Cassette
        {
            get { return cassette; }
            set
            {
                if (cassette != value)
                {
                    cassette = value;
                    dirty = true;
                }
            }
        }

        /// <summary>
        /// 未保存の変更があるか
        /// </summary>
        public bool IsDirty
        {
            get { return dirty; }
        }

        /// <summary>
        /// 読み込む
        /// </summary>
        public bool Load()
        {
            // Only this one file name is read here, with no fallback to other names.
            String path = String.Format("{0}\\{1}", MorePowerSetting.DataFolder, "Option.xml");
            bool ret = Load(path);
            if (!ret)
            {
                dirty = true;
            }
            return ret;
        }

        private bool Load(String path)
        {
            XmlTextReader tr = null;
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

            foreach (XmlElement e in doc.GetElementsByTagName("Option"))
            {
                Load(doc, e);
                break;
            }

            // Reaching here counts as success even when no Option element exists, leaving all
            // fields unchanged.
            dirty = false;
            return true;
        }

        private void Load(XmlDocument doc, XmlElement rootNode)
        {
            foreach (XmlElement n in rootNode.ChildNodes)
            {
                switch (n.LocalName)
                {
                    case "UseCalendarAsDataList":
                        // Any text other than exactly 0 counts as true, e.g. 1 or an empty
                        // element. Save writes only 1 or 0.
                        useCalendarAsDataList = n.InnerText != "0";
                        break;
                    case "InvalidWatt":
                        // Text that is not an integer, such as 2000W or empty text, is ignored and
                        // the previous value stays.
                        try
                        {
                            invalidWatt = int.Parse(n.InnerText);
                        }
                        catch
                        {
                        }
                        break;
                    // Strings are taken as they are, including empty text.
                    case "Crank":
                        crank = n.InnerText;
                        break;
                    case "Cassette":
                        cassette = n.InnerText;
                        break;
                }
            }
        }

        /// <summary>
        /// 保存する
        /// </summary>
        public bool Save()
        {
            String path = String.Format("{0}\\{1}", MorePowerSetting.DataFolder, "Option.xml");
            bool ret = Save(path);
            if (ret)
            {
                // A failed write keeps dirty set, so IsDirty still reports the change.
                dirty = false;
            }
            return ret;
        }

        private bool Save(String path)
        {
            XmlTextWriter tw = null;
            XmlDocument doc = null;
            XmlElement root = null;

            doc = new XmlDocument();
            root = doc.CreateElement("Option");
            {
                XmlAttribute att = doc.CreateAttribute("Version");
                att.Value = "1";
                root.Attributes.Append(att);
            }
            doc.AppendChild(root);

            // Fields are read directly, so building the file does not touch dirty. The public Save
            // clears it afterwards on success.
            Save(doc, root);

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

        private void Save(XmlDocument doc, XmlElement rootNode)
        {
            XmlElement n;

            /* UseCalendarAsDataList */
            n = doc.CreateElement("UseCalendarAsDataList");
            n.InnerText = UseCalendarAsDataList ? "1" : "0";
            rootNode.AppendChild(n);

            /* InvalidWatt */
            n = doc.CreateElement("InvalidWatt");
            n.InnerText = invalidWatt.ToString();
            rootNode.AppendChild(n);

            /* Crank */
            n = doc.CreateElement("Crank");
            n.InnerText = crank;
            rootNode.AppendChild(n);

            /* Cassette */
            n = doc.CreateElement("Cassette");
            n.InnerText = cassette;
            rootNode.AppendChild(n);
        }
    }
}
