/*
 * Holds one rider's settings, power profiles, ride list and calendar, and persists them. Settings,
 * profiles and rides go into a caller-supplied XML element through Save and come back through
 * Load. The calendar lives in its own Calendar.xml inside the user's data folder. DataFolder is
 * derived from the current name and anchors every file path, so RenameUser moves the directory and
 * repoints each ride before changing the name. Mutators set a dirty flag that IsDirty combines
 * with the rides' own flags, and IsCalendarDirty does the same for calendar entries; adding or
 * removing a ride raises UserDataChangedEvent, described by UserDataEventArgs.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using System.Text;
using System.IO;


namespace MorePower
{
    public class User
    {
        // HRゾーン境界
        int[] hrZone = new int[5];

        // Powerプロファイル
        List<PowerProfile> powerProfiles = new List<PowerProfile>();

        // ユーザSetting Data
        string name;
        int ftp;
        double weight;
        double fat;
        /// <summary>
        /// Set by the setters, HR zone and power profile changes, and ride additions or removals;
        /// cleared only at the end of a successful Load.
        /// </summary>
        bool dirty;
        bool loaded;

        // Sampling Dataset
        List<SamplingData> dataset = new List<SamplingData>();

        // カレンダー
        bool calendarDirty;
        /// <summary>
        /// Set true only when LoadCalendar() succeeds with one of its three files.
        /// </summary>
        bool calendarLoaded = false;
        /// <summary>
        /// Keyed by each entry's Date; AddCalendarData keeps the first entry for a date, while
        /// LoadCalendar replaces it.
        /// </summary>
        Dictionary<DateTime, CalendarData> calendarDataset = new Dictionary<DateTime, CalendarData>();

        // Analyzeトレンド
        AnalysisManager analysisManager;

        public delegate void UserDataChangedEventHandler(object sender, UserDataEventArgs args);
        /// <summary>
        /// Raised synchronously for ride additions, removals and OnDataModified, and skipped when
        /// there are no subscribers.
        /// </summary>
        public event UserDataChangedEventHandler UserDataChangedEvent;

        /// <summary>
        /// Both constructors give the same defaults: FTP 200, weight 60, fat 0 and all five HR zone
        /// bounds 0. Only the name differs, and here it is empty.
        /// </summary>
        public User()
        {
            name = "";
            this.ftp = 200;
            this.weight = 60;
            this.fat = 0;
        }

        public User(string name)
        {
            this.name = name;
            this.ftp = 200;
            this.weight = 60;
            this.fat = 0;
        }

        /// <summary>
        /// Read-only from outside; only Load and RenameUser change it, and DataFolder follows it.
        /// </summary>
        public string Name { get { return name; } }

        public int Ftp
        {
            get { return ftp; }
            set
            {
                // Zero, negative or unchanged values are ignored, so dirty only turns on for a
                // real change.
                if ((value > 0) && (ftp != value))
                {
                    ftp = value;
                    dirty = true;
                }
            }

        }

        public double Weight
        {
            get { return weight; }
            set
            {
                // Any positive value is stored and marks dirty even when it equals the current
                // weight; zero or less is ignored.
                if (value > 0)
                {
                    weight = value;
                    dirty = true;
                }
            }

        }

        public double Fat
        {
            get { return fat; }
            set
            {
                // Zero is allowed here, unlike Weight; negatives are ignored.
                if (value >= 0)
                {
                    fat = value;
                    dirty = true;
                }
            }

        }

        public int NumSamplingData
        {
            get { return dataset.Count; }
        }

        public bool IsDirty
        {
            get
            {
                // The user's own flag covers settings, HR zones and power profiles. Rides are
                // asked one by one, and the calendar is tracked apart by IsCalendarDirty.
                if (dirty) return dirty;

                foreach (SamplingData data in dataset)
                {
                    if (data.IsDirty) return true;
                }

                return false;
            }
        }

        public bool IsLoaded
        {
            get { return loaded; }
        }

        public bool IsCalendarDirty
        {
            get
            {
                if (calendarDirty) return calendarDirty;

                foreach (CalendarData data in calendarDataset.Values)
                {
                    if (data.IsDirty) return true;
                }

                return false;
            }
        }

        public bool IsCalendarLoaded
        {
            get { return calendarLoaded; }
        }

        public AnalysisManager AnalysisManager
        {
            get
            {
                // Created on first access with this user as owner and then reused; NumAnalysisData
                // reads it without forcing creation and reports 0 until then.
                if (analysisManager == null)
                {
                    analysisManager = new AnalysisManager(this);
                }

                return analysisManager;
            }
        }

        public int NumAnalysisData
        {
            get
            {
                if (analysisManager == null) return 0;
                return analysisManager.NumAnalysisData;
            }
        }

        public int NumHrZones
        {
            get { return hrZone.Length; }
        }

        public int GetHrZone(int i)
        {
            // Valid indices run from 0 to NumHrZones-1 (0..4); anything else throws from the array
            // access.
            return hrZone[i];
        }

        public void SetHrZone(int i, int hr)
        {
            // Writes and marks dirty only when the bound changes.
            if (hrZone[i] != hr)
            {
                hrZone[i] = hr;
                dirty = true;
            }
        }

        public void SetHrZone(int[] hr)
        {
            // Reads exactly the first five entries of hr and ignores any extras. A shorter array
            // throws after the earlier zones are already set.
            for (int i = 0; i < hrZone.Length; i++)
            {
                SetHrZone(i, hr[i]);
            }
        }

        public PowerProfile GetPowerProfile(int sec)
        {
            // Linear search on Time; returns null when no profile has that duration.
            foreach (PowerProfile pp in powerProfiles)
            {
                if (pp.Time == sec) return pp;
            }

            return null;
        }

        public void SetPowerProfile(PowerProfile ppNew)
        {
            // Marks dirty unconditionally, then either copies into the existing profile with the
            // same Time or appends a new PowerProfile built from ppNew. ppNew itself is never
            // stored, and Time stays unique in the list.
            dirty = true;
            foreach (PowerProfile pp in powerProfiles)
            {
                if (pp.Time == ppNew.Time)
                {
                    PowerProfile.Copy(pp, ppNew);
                    return;
                }
            }

            powerProfiles.Add(new PowerProfile(ppNew));
        }

        public void SetPowerProfile(PowerProfile[] pp)
        {
            for (int i = 0; i < pp.Length; i++)
            {
                SetPowerProfile(pp[i]);
            }
        }

        public SamplingData GetSamplingData(int i) { return dataset[i]; }

        public List<string> GetSamplingDataNames(int max)
        {
            int count;

            List<string> nameList = new List<string>();
            count = 0;
            // Walks rides in list order (newest first, see AddData) and keeps each non-empty name
            // once. A max of 0 or less means no limit. For example, names A, empty, A, B give just
            // A with max 1, and A, B with max 0.
            for (int i = 0; i < dataset.Count; ++i)
            {
                if (dataset[i].Name.Length > 0 && nameList.Exists(match => match == dataset[i].Name) == false)
                {
                    nameList.Add(dataset[i].Name);
                    count++;
                }

                if ( max > 0 && count >= max) break;
            }

            return nameList;

        }

        public HashSet<string> GetSamplingDataNameWords(){

            // Splits every distinct ride name on spaces, dropping the empty pieces that runs of
            // spaces produce. The set removes repeats case-sensitively, so "Hill Ride" and "Hill
            // climb" give Hill, Ride and climb.
            List<string> nameList = GetSamplingDataNames(0);

            HashSet<string> words = new HashSet<string>();

            char[] separator = { ' ' };
            foreach ( var name in nameList ){
                string[] ws = name.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                if (ws == null) continue;
                foreach (var w in ws){
                    words.Add(w);
                }
            }

            return words;
        }
        

        public static bool IsValidName(string name)
        {
            // Rejects the empty string and any name containing one of the listed characters, which
            // include both path separators and the dot.
            if (name.Length == 0)
            {
                return false;
            }

            if ( name.IndexOfAny(@":\*?""<>|".ToCharArray()) >= 0 )
            {
                return false;
            }

            if ( name.IndexOfAny(@"/\.".ToCharArray()) >= 0 )
            {
                return false;
            }

            return true;
        }
        

        // XMLノードからロード
        public bool Load(XmlElement nodeUser)
        {
            XmlAttribute attrib;
            XmlNodeList list;

            SamplingData data = null;

            int i;
            string zoneName;

            // ユーザー属性の読み込み
            attrib = nodeUser.Attributes["Name"];
            // Name is read first because DataFolder, which is passed to each SamplingData below,
            // is built from it.
            name = attrib.Value;

            // Each numeric attribute is optional: a missing one keeps the current value. An
            // unparsable one makes Load return false at once, leaving the earlier fields already
            // overwritten. Parsing uses the current culture, as does the f2 formatting in Save.
            attrib = nodeUser.Attributes["Weight"];
            if (attrib != null)
            {
                try
                {
                    weight = double.Parse(attrib.Value);
                }
                catch
                {
                    return false;
                }
            }

            attrib = nodeUser.Attributes["Fat"];
            if (attrib != null)
            {
                try
                {
                    fat = double.Parse(attrib.Value);
                }
                catch
                {
                    return false;
                }
            }

            attrib = nodeUser.Attributes["FTP"];
            if (attrib != null)
            {
                try
                {
                    ftp = int.Parse(attrib.Value);
                }
                catch
                {
                    return false;
                }
            }

            // Attributes HR1 to HR5 fill indices 0 to 4.
            for (i = 1; i <= hrZone.Length; ++i)
            {
                zoneName = String.Format("HR{0}", i);
                attrib = nodeUser.Attributes[zoneName];
                if (attrib != null)
                {
                    try
                    {
                        hrZone[i - 1] = int.Parse(attrib.Value);
                    }
                    catch
                    {
                        return false;
                    }
                }
            }

            // PowerProfileの読み込み
            list = nodeUser.GetElementsByTagName("PowerProfiles");
            // Only the first PowerProfiles element is read. Its profiles are appended directly,
            // not through SetPowerProfile, and add to any profiles this user already holds.
            if (list.Count > 0)
            {
                list = ((XmlElement)list[0]).GetElementsByTagName("PowerProfile");
                foreach (XmlElement nodePowerProfile in list)
                {
                    PowerProfile pp = new PowerProfile();

                    if (!pp.Load(nodePowerProfile))
                    {
                        return false;
                    }

                    powerProfiles.Add(pp);
                }
            }

            // データセットの読み込み
            list = nodeUser.GetElementsByTagName("Data");
            // GetElementsByTagName searches all descendants, so every Data element under this User
            // node is read as a ride, in document order. Save writes rides in list order, which
            // keeps the newest-first order across a round trip.
            foreach (XmlElement nodeData in list)
            {
                data = new SamplingData(DataFolder, "");

                if (!data.Load(nodeData))
                {
                    return false;
                }

                dataset.Add(data);
            }

            // The loaded state matches the XML, so the user's own flag is cleared; rides keep
            // their own flags.
            dirty = false;

            return true;
        }

        // XMLノードに保存
        public bool Save(XmlDocument doc, XmlElement nodeUsers)
        {
            XmlAttribute attrib;
            // Builds a User element whose attributes mirror the ones Load reads: Name, Weight and
            // Fat with two decimals, FTP, and HR1 to HR5.
            XmlElement nodeUser = doc.CreateElement("User");

            // Userクラス属性
            attrib = doc.CreateAttribute("Name");
            attrib.Value = this.Name;
            nodeUser.Attributes.Append(attrib);

            attrib = doc.CreateAttribute("Weight");
            attrib.Value = String.Format("{0:f2}", this.Weight);
            nodeUser.Attributes.Append(attrib);

            attrib = doc.CreateAttribute("Fat");
            attrib.Value = String.Format("{0:f2}", this.Fat);
            nodeUser.Attributes.Append(attrib);

            attrib = doc.CreateAttribute("FTP");
            attrib.Value = this.Ftp.ToString();
            nodeUser.Attributes.Append(attrib);

            for (int i = 1; i <= hrZone.Length; ++i)
            {
                string zoneName = String.Format("HR{0}", i);
                attrib = doc.CreateAttribute(zoneName);
                attrib.Value = this.hrZone[i - 1].ToString();
                nodeUser.Attributes.Append(attrib);
            }

            // PowerProfiles
            XmlElement nodePowerProfiles = doc.CreateElement("PowerProfiles");
            // The PowerProfiles container is written even when it is empty; Load then simply finds
            // no PowerProfile children.
            nodeUser.AppendChild(nodePowerProfiles);

            foreach (PowerProfile pp in powerProfiles)
            {
                pp.Save(doc, nodePowerProfiles);
            }

            // データセットの書き込み
            foreach (SamplingData data in dataset)
            {
                data.Save(doc, nodeUser);
            }

            // The new element is attached only after it is complete. Save always returns true and
            // does not clear the user's dirty flag.
            nodeUsers.AppendChild(nodeUser);

            return true;
        }

        // データ追加
        // データセットに追加。日付順にソートして、インデックスを返す
        public int AddData(SamplingData data)
        {
            // A ride whose Date equals an existing one is refused with -1, and no event is raised.
            if (IsDataExists(data.Date))
            {
                return -1;
            }

            // Inserts before the first ride dated earlier than the new one, so the list runs
            // newest first. For example, dates 10, 7, 3 with a new 5 return index 2 and give 10,
            // 7, 5, 3.
            for (int i = 0; i < dataset.Count; ++i)
            {
                if (dataset[i].Date < data.Date)
                {
                    dataset.Insert(i, data);
                    dirty = true;

                    FireDataEvent(data, true);
                    
                    return i;
                }
            }

            // Reached when the list is empty or every ride is newer, so the new ride goes last.
            dataset.Add(data);
            dirty = true;

            FireDataEvent(data, true);

            return dataset.Count - 1;
        }

        // ユーザDateデータセットに同じDateが存在しているかどうか
        public bool IsDataExists(DateTime dt)
        {
            foreach (SamplingData data in dataset)
            {
                if (data.Date == dt)
                {
                    return true;
                }
            }
            return false;
        }

        // DataFileを削除し、データセットからも削除する
        public bool RemoveData(SamplingData data)
        {
            // Built from DataFolder, so this must run while the name still matches the folder on
            // disk. A compressed ride is stored as "<FileName>.zip".
            String path = String.Format(data.Compress ? @"{0}\{1}.zip" : @"{0}\{1}", this.DataFolder, data.FileName);

            // Fileの削除
            try
            {
                // Any failure while deleting the file is swallowed. The ride is still removed from
                // the list, and the method always returns true.
                FileInfo f = new FileInfo(path);

                if (f.Exists)
                {
                    // Clearing the read-only attribute first lets File.Delete remove a read-only
                    // file.
                    f.IsReadOnly = false;
                    File.Delete(path);
                }
            }
            catch
            {
            }

            // データセットから削除する
            dataset.Remove(data);
            // The removal event fires with added and modified both false, even if data was not in
            // the list.
            dirty = true;

            FireDataEvent(data, false);
            
            return true;
        }

        public string DataFolder
        {
            get
            {
                // Recomputed on each call, so after RenameUser it already points to the new
                // folder.
                return String.Format(@"{0}\{1}", MorePowerSetting.DataFolder, this.Name);
            }
        }

        public void OnDataModified(SamplingData data)
        {
            // Lets a ride report an in-place change; subscribers see modified true and added
            // false.
            if (UserDataChangedEvent != null)
            {
                UserDataChangedEvent(this, new UserDataEventArgs(data, false, true));
            }
        }

        private void FireDataEvent(SamplingData data, bool added)
        {
            if (UserDataChangedEvent != null)
            {
                // added is true from AddData and false from RemoveData; modified is always false
                // here.
                UserDataChangedEvent(this, new UserDataEventArgs(data, added, false));
            }
        }

        // カレンダーファイルを読み込む
        public bool LoadCalendar()
        {
            // Tries Calendar.xml, then Calendar.xml.tmp, then Calendar.xml.old. These are the
            // files SaveCalendar leaves behind if it stops partway: the .tmp holds the newest
            // write and the .old the previous copy.
            String path = String.Format(@"{0}\{1}", this.DataFolder, "Calendar.xml");

            // メインファイルを読んでみる
            bool ret = LoadCalendar(path);

            if (!ret)
            {
                ret = LoadCalendar(path + ".tmp");

                if (!ret)
                {
                    ret = LoadCalendar(path + ".old");
                }
            }

            // calendarLoaded is only ever set and never cleared, so a later failed load leaves it
            // true.
            if (ret)
            {
                calendarLoaded = true;
            }

            return ret;
        }

        // カレンダーファイルを読み込む
        bool LoadCalendar(String path)
        {
            XmlTextReader xtr = null;
            try
            {
                xtr = new XmlTextReader(path);
            }
            catch (FileNotFoundException)
            {
                return false;
            }
            // Clearing the resolver keeps external DTDs and entities from being fetched during
            // Load.
            xtr.XmlResolver = null;

            XmlDocument xdoc = new XmlDocument();
            try
            {
                xdoc.Load(xtr);
            }
            catch
            {
                return false;
            }
            finally
            {
                xtr.Close();
            }

            // Any other root element counts as a failure, which leads LoadCalendar() to try the
            // next file.
            if (xdoc.DocumentElement.LocalName != "Calendar")
            {
                return false;
            }

            // データセットの読み込み
            foreach (XmlElement nodeData in xdoc.GetElementsByTagName("Data"))
            {
                CalendarData data = CalendarData.Load(nodeData);
                if (data == null)
                {
                    return false;
                }

                // A date already held, from an earlier entry or from a file that failed partway
                // before a fallback, is replaced.
                calendarDataset[data.Date] = data;
            }

            // Reached only after every entry has loaded, so a file read in full leaves the
            // calendar flag clean.
            calendarDirty = false;

            return true;
        }


        // カレンダーファイルを書き込む
        public bool SaveCalendar()
        {
            // Three files rotate. New content goes to .tmp, the current Calendar.xml becomes .old,
            // then .tmp becomes Calendar.xml. At each step at least one complete copy exists,
            // which is why LoadCalendar() falls back to .tmp and .old.
            String basepath = String.Format(@"{0}\{1}", this.DataFolder, "Calendar.xml");
            String temppath = String.Format(@"{0}\{1}", this.DataFolder, "Calendar.xml.tmp");
            String obsoletepath = String.Format(@"{0}\{1}", this.DataFolder, "Calendar.xml.old");

            // workファイルに書く
            if (!SaveCalendar(temppath))
            {
                return false;
            }

            // バックアップファイルの設定
            //   元ファイル -> obsolete, 新ファイル -> 元ファイル
            try
            {
                // The old backup is deleted first because File.Move fails when the destination
                // exists.
                if (System.IO.File.Exists(obsoletepath))
                {
                    System.IO.File.Delete(obsoletepath);
                }

                if (System.IO.File.Exists(basepath))
                {
                    System.IO.File.Move(basepath, obsoletepath);
                }

                File.Move(temppath, basepath);
            }
            catch
            {
                return false;
            }

            // Any failure during the rotation returns false above with calendarDirty unchanged, so
            // a later save tries again.
            calendarDirty = false;
            return true;
        }

        // カレンダーファイルを書き込む
        bool SaveCalendar(String path)
        {
            // Builds the whole document in memory first, so a CalendarData.Save failure returns
            // false before the file at path is created or touched.
            XmlTextWriter textWriter = null;
            XmlDocument doc = null;
            XmlElement nodeCalendar = null;

            // XMLドキュメントを生成
            doc = new XmlDocument();

            // ルートノードを作成
            nodeCalendar = doc.CreateElement("Calendar");
            XmlAttribute attrib = doc.CreateAttribute("Version");
            attrib.Value = "1";
            nodeCalendar.Attributes.Append(attrib);
            doc.AppendChild(nodeCalendar);

            // データを書き込む
            foreach (CalendarData data in calendarDataset.Values)
            {
                if (!data.Save(doc, nodeCalendar)) return false;
            }

            // ファイルに保存
            try
            {
                // Written as UTF-8 with one-space indentation; the finally block closes the writer
                // on both success and failure.
                textWriter = new XmlTextWriter(path, Encoding.UTF8);
                textWriter.Formatting = Formatting.Indented;
                textWriter.Indentation = 1;
                textWriter.IndentChar = ' ';
                doc.Save(textWriter);
            }
            catch
            {
                return false;
            }
            finally
            {
                if (textWriter != null)
                {
                    textWriter.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Returns null for a date with no entry. The key must match the stored Date exactly, time
        /// part included.
        /// </summary>
        public CalendarData GetCalendarData(DateTime dt)
        {
            if (calendarDataset.ContainsKey(dt))
                return calendarDataset[dt];
            return null;
        }

        /// <summary>
        /// Used by ImportCalendar, so imported entries never overwrite days already present.
        /// calendarDirty is set only when an entry is actually added.
        /// </summary>
        public void AddCalendarData(CalendarData data)
        {
            if (calendarDataset.ContainsKey(data.Date))
            {
                // 既にデータがある場合には、何もしない
                return;
            }

            calendarDataset.Add(data.Date, data);
            calendarDirty = true;
        }

        /// <summary>
        /// Copies the entries into a list ordered by ascending date; the same CalendarData objects
        /// are placed in it.
        /// </summary>
        public SortedList<DateTime, CalendarData> GetSortedCalendarDataset()
        {
            SortedList<DateTime, CalendarData> data = new SortedList<DateTime, CalendarData>();
            foreach (CalendarData d in calendarDataset.Values)
            {
                data.Add(d.Date, d);
            }

            return data;
        }

        // ユーザ名の変更：ディレクトリ名と中身のサンプリングデータをリネーム
        public bool RenameUser(String newName)
        {
            // ディレクトリ名をリネーム
            String oldPath = this.DataFolder;
            // The directory is moved before anything else. If the move fails, false is returned
            // and the user is left unchanged.
            String newPath = String.Format(@"{0}\{1}", MorePowerSetting.DataFolder, newName);
            try
            {
                System.IO.Directory.Move(oldPath, newPath);
            }
            catch
            {
                return false;
            }

            // サンプリングデータをリネーム
            foreach (SamplingData data in dataset)
            {
                // Each ride is repointed to the new folder before the name changes, after which
                // DataFolder also returns newPath.
                data.FileDir = newPath;
            }

            name = newName;

            return true;
        }


        // カレンダーをエクスポートする
        public bool ExportCalendar(String path, DateTime startDate, DateTime endDate)
        {
            XmlTextWriter textWriter = null;
            XmlDocument doc = null;
            XmlElement nodeCalendar = null;

            // XMLドキュメントを生成
            doc = new XmlDocument();

            // ルートノードを作成
            nodeCalendar = doc.CreateElement("Calendar");
            XmlAttribute attrib = doc.CreateAttribute("Version");
            attrib.Value = "1";
            nodeCalendar.Attributes.Append(attrib);
            doc.AppendChild(nodeCalendar);

            // Both bounds pass through Calendar.TrimTime, and the end is moved one day later and
            // compared with <. When TrimTime yields the start of the day, days 3 to 5 give the
            // half-open range from day 3 00:00 to day 6 00:00, so all of day 5 is included.
            startDate = Calendar.TrimTime(startDate);
            endDate = Calendar.TrimTime(endDate.AddDays(1));

            // データを書き込む
            foreach (CalendarData data in calendarDataset.Values)
            {
                // Entries are written in dictionary enumeration order, not by date.
                if (data.Date < startDate || data.Date >= endDate)
                {
                    // 期間外のデータは対象外
                    continue;
                }
                // If one entry fails to save, false is returned before any file is written.
                if (!data.Save(doc, nodeCalendar)) return false;
            }

            // ファイルに保存
            try
            {
                textWriter = new XmlTextWriter(path, Encoding.UTF8);
                textWriter.Formatting = Formatting.Indented;
                textWriter.Indentation = 1;
                textWriter.IndentChar = ' ';
                doc.Save(textWriter);
            }
            catch
            {
                return false;
            }
            finally
            {
                if (textWriter != null)
                {
                    textWriter.Close();
                }
            }

            return true;
        }

        public bool ImportCalendar(String path, DateTime startDate, DateTime endDate)
        {
            // Same half-open range as ExportCalendar, so an export and an import over the same
            // days select the same entries.
            startDate = Calendar.TrimTime(startDate);
            endDate = Calendar.TrimTime(endDate.AddDays(1));

            // ファイルを開く
            XmlTextReader xtr = null;
            try
            {
                xtr = new XmlTextReader(path);
            }
            catch (FileNotFoundException)
            {
                return false;
            }
            xtr.XmlResolver = null;

            // ドキュメントオブジェクトに読み込む
            XmlDocument xdoc = new XmlDocument();
            try
            {
                xdoc.Load(xtr);
            }
            catch
            {
                return false;
            }
            finally
            {
                xtr.Close();
            }

            // ルート要素がCalendarでない場合は、別形式なので読み込まない
            if (xdoc.DocumentElement.LocalName != "Calendar")
            {
                return false;
            }

            // データセットの読み込み
            foreach (XmlElement nodeData in xdoc.GetElementsByTagName("Data"))
            {
                // An unreadable entry returns false, but entries already added by earlier
                // iterations stay in the calendar.
                CalendarData data = CalendarData.Load(nodeData);
                if (data == null)
                {
                    return false;
                }
                // Out-of-range entries are skipped silently. In-range ones go through
                // AddCalendarData, so they never replace a date already held.
                if (data.Date >= startDate && data.Date < endDate)
                {
                    // 期間内
                    AddCalendarData(data);
                }
            }

            // Returns true even when no entry fell inside the range.
            return true;
        }


    } // public class User


    /// <summary>
    /// Carries the ride affected by a UserDataChangedEvent: added is true for AddData, modified is
    /// true for OnDataModified, and both are false for RemoveData.
    /// </summary>
    public class UserDataEventArgs : System.EventArgs
    {
        public UserDataEventArgs(SamplingData data, bool added, bool modified)
        {
            Data = data;
            IsAdded = added;
            IsModified = modified;
        }

        public SamplingData Data { get; private set; }

        public bool IsAdded { get; private set; }

        public bool IsModified { get; private set; }
    }


} // namespace MorePower
