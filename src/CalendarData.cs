/*
 * Holds the memo for one date, marks itself dirty only when the memo text actually changes, and
 * reads or writes itself as a Data element whose Date attribute carries the date and whose inner
 * text is the memo.
 */
using System;
using System.Xml;

namespace MorePower
{
    public class CalendarData
    {
        private string memo;

        public CalendarData(DateTime dt)
        {
            this.Date = dt;
            this.memo = "";
            this.IsDirty = false;
        }

        public DateTime Date { get; private set; }
        public bool IsDirty { get; private set; }

        public string Memo
        {
            get { return this.memo; }
            set
            {
                if (this.memo != value)
                {
                    this.memo = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// A missing Date attribute or an unparsable value both end in the catch, so null comes
        /// back instead of an exception.
        /// </summary>
        public static CalendarData Load(XmlElement nodeData)
        {
            XmlAttribute attrDate = nodeData.Attributes["Date"];
            DateTime dt;

            try
            {
                dt = DateTime.Parse(attrDate.Value);
            }
            catch
            {
                return null;
            }

            // The memo field is set directly, bypassing the setter, so a loaded entry starts
            // clean.
            return new CalendarData(dt) {
                memo = nodeData.InnerText,
                IsDirty = false,
            };
        }

        public bool Save(XmlDocument doc, XmlElement nodeCalendar)
        {
            // An empty memo writes nothing yet still reports success; IsDirty is not reset here.
            if (Memo.Length == 0)
            {
                return true;
            }

            XmlElement nodeData = doc.CreateElement("Data");

            XmlAttribute attrDate = doc.CreateAttribute("Date");
            // Year padded to four digits, month and day to two, separated by slashes; month 3 and
            // day 7 become 03 and 07.
            attrDate.Value = string.Format("{0:d4}/{1:d2}/{2:d2}", Date.Year, Date.Month, Date.Day);
            nodeData.Attributes.Append(attrDate);

            nodeData.InnerText = Memo;
            nodeCalendar.AppendChild(nodeData);

            return true;
        }
    }
}
