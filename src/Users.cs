/*
 * Holds the application's users in a SortedDictionary keyed by user name and loads and saves them
 * as XML elements. It also creates or deletes a data folder for each user under
 * MorePowerSetting.DataFolder. Add, Remove and OnUserModified raise UsersChangedEvent so open
 * views can update, while Clear raises nothing. A dirty flag records changes to the set itself,
 * and IsDirty also reports changes inside any user.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

namespace MorePower
{
    public class Users
    {
        public delegate void UsersChangedEventHandler(object sender, UsersEventArgs args);
        public event UsersChangedEventHandler UsersChangedEvent;

        /// <summary>
        /// Each key must equal its User's Name; OnUserModified restores this after a rename.
        /// </summary>
        private SortedDictionary<string, User> userset = new SortedDictionary<string, User>();
        private bool dirty;

        public Users()
        {
        }

        /// <summary>
        /// Both collections are live views in key order; changing the set while enumerating them
        /// throws InvalidOperationException.
        /// </summary>
        public SortedDictionary<string, User>.KeyCollection UserNames
        {
            get
            {
                return userset.Keys;
            }
        }

        public int NumUsers
        {
            get
            {
                return userset.Count;
            }
        }

        public SortedDictionary<string, User>.ValueCollection UserCollection
        {
            get
            {
                return userset.Values;
            }
        }

        /// <summary>
        /// Load clears only the set's own flag, not the users' flags.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                if (dirty)
                {
                    return true;
                }
                foreach (User u in userset.Values)
                {
                    if (u.IsDirty)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsUserExists(string name)
        {
            return userset.ContainsKey(name);
        }

        public User GetUser(string name)
        {
            if (!userset.ContainsKey(name))
            {
                return null;
            }
            return userset[name];
        }

        public bool Load(XmlElement nodeUsers)
        {
            // GetElementsByTagName matches User elements at any depth below nodeUsers. Loaded
            // users join any already in the set, and a duplicate name throws ArgumentException
            // from Add.
            foreach (XmlElement nodeUser in nodeUsers.GetElementsByTagName("User"))
            {
                User user = new User();
                if (!user.Load(nodeUser))
                {
                    // Stops at the first user that fails to load, keeping the users already added
                    // and leaving the dirty flag unchanged.
                    return false;
                }
                userset.Add(user.Name, user);
            }
            dirty = false;
            return true;
        }

        public bool Save(XmlDocument doc, XmlElement nodeRoot)
        {
            XmlElement nodeUsers = doc.CreateElement("Users");
            nodeRoot.AppendChild(nodeUsers);

            bool ret = true;
            // Stops at the first user that fails to save, so later users are not written; the
            // dirty flag is not reset here.
            foreach (User user in userset.Values)
            {
                ret = user.Save(doc, nodeUsers);
                if (!ret)
                {
                    break;
                }
            }
            return ret;
        }

        public bool Add(User newUser)
        {
            // Returns false for a duplicate name or when the folder cannot be created; an existing
            // folder is reused.
            if (userset.ContainsKey(newUser.Name))
            {
                return false;
            }

            // Creates a folder to store user data.
            string folder = string.Format("{0}\\{1}", MorePowerSetting.DataFolder, newUser.Name);
            if (!Directory.Exists(folder))
            {
                try
                {
                    Directory.CreateDirectory(folder);
                }
                catch
                {
                    return false;
                }
            }
            userset.Add(newUser.Name, newUser);
            dirty = true;
            FireEvent(newUser, true);
            return true;
        }

        public bool Remove(User delUser)
        {
            // Remove the folder of user data
            string folder = string.Format("{0}\\{1}", MorePowerSetting.DataFolder, delUser.Name);
            // The folder is deleted recursively and any failure is ignored, so Remove always
            // returns true.
            try
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
            catch
            {
                // Do nothing
            }

            // Remove to user set.
            if (userset.ContainsKey(delUser.Name))
            {
                // The event fires only if the name was a key in the set.
                userset.Remove(delUser.Name);
                dirty = true;
                FireEvent(delUser, false);
            }
            return true;
        }

        public void OnUserModified(User user)
        {
            // A renamed user is keyed again under its new name.
            if (!userset.ContainsKey(user.Name))
            {
                // The loop ends right after Remove, because changing the dictionary makes the
                // enumerator throw on its next step. For example, a user keyed "A" and renamed to
                // "B" has no key "B", so its "A" entry is found by reference, removed and added
                // again as "B".
                foreach (KeyValuePair<string, User> kv in userset)
                {
                    if (kv.Value == user)
                    {
                        userset.Remove(kv.Key);
                        break;
                    }
                }
                userset.Add(user.Name, user);
                dirty = true;
            }
            if (UsersChangedEvent != null)
            {
                UsersChangedEvent(this, new UsersEventArgs(user, false, true));
            }
        }

        private void FireEvent(User user, bool added)
        {
            if (UsersChangedEvent != null)
            {
                UsersChangedEvent(this, new UsersEventArgs(user, added, false));
            }
        }

        public bool SaveCalendar()
        {
            bool ret = true;
            // Every calendar-dirty user is attempted even after a failure; the result is false if
            // any save failed.
            foreach (User u in userset.Values)
            {
                if (u.IsCalendarDirty)
                {
                    if (!u.SaveCalendar())
                    {
                        ret = false;
                    }
                }
            }
            return ret;
        }

        public void Clear()
        {
            // Raises no event and leaves user folders untouched.
            userset.Clear();
            dirty = true;
        }

    }

    public class UsersEventArgs : EventArgs
    {
        /// <summary>
        /// Add and Remove pass modified false with added true or false; OnUserModified passes added
        /// false and modified true.
        /// </summary>
        public UsersEventArgs(User user, bool added, bool modified)
        {
            User = user;
            IsAdded = added;
            IsModified = modified;
        }
        public User User { get; private set; }
        public bool IsAdded { get; private set; }
        public bool IsModified { get; private set; }
    };
}
