/*
 * Holds one power-profile point: a duration in seconds and watts per kilogram. It can be copied
 * and stored as a PowerProfile XML element with Time and Ratio attributes. Load reads what Save
 * writes. Because Save keeps only two decimals of Ratio, a round trip rounds the value, so 3.456
 * comes back as 3.46.
 */
using System;
using System.Xml;

namespace MorePower
{
    // パワープロファイル（時間ごとの体重あたりパワー）
    public class PowerProfile
    {
        public PowerProfile()
        {
            Time = 0;
            Ratio = 0.0;
        }

        public PowerProfile(int sec)
        {
            Time = sec;
            Ratio = 0.0;
        }

        /// <summary>
        /// src is dereferenced, so it must not be null.
        /// </summary>
        public PowerProfile(PowerProfile src)
        {
            Time = src.Time;
            Ratio = src.Ratio;
        }

        public int Time { get; set; }       // 時間[秒]
        public double Ratio { get; set; }   // 体重あたりパワー[W/kg]

        /// <summary>
        /// Does nothing when src is null (no profile stored for that time).
        /// </summary>
        public static void Copy(PowerProfile dst, PowerProfile src)
        {
            if (src == null)
            {
                return;
            }
            dst.Time = src.Time;
            dst.Ratio = src.Ratio;
        }

        // XMLノードからロード
        public bool Load(XmlElement nodePowerProfile)
        {
            XmlAttribute attrib;

            try
            {
                // Time is required; without it the method returns false and Ratio is left
                // untouched.
                attrib = nodePowerProfile.Attributes["Time"];
                if (attrib == null)
                {
                    return false;
                }
                // Both parses use the current culture, which matches the current-culture
                // formatting that Save uses.
                Time = int.Parse(attrib.Value);

                attrib = nodePowerProfile.Attributes["Ratio"];
                // Ratio is optional; if it is missing, the current value is kept, which is 0.0 on
                // a new instance.
                if (attrib != null)
                {
                    Ratio = double.Parse(attrib.Value);
                }
            }
            catch
            {
                // A bad number returns false. If only Ratio fails to parse, Time has already been
                // changed.
                return false;
            }

            return true;
        }

        // XMLノードに保存
        public void Save(XmlDocument doc, XmlElement nodePowerProfiles)
        {
            XmlAttribute attr;
            XmlElement nodePowerProfile = doc.CreateElement("PowerProfile");

            attr = doc.CreateAttribute("Time");
            attr.Value = Time.ToString();
            nodePowerProfile.Attributes.Append(attr);

            attr = doc.CreateAttribute("Ratio");
            attr.Value = String.Format("{0:f2}", Ratio);
            nodePowerProfile.Attributes.Append(attr);

            // The new element is appended under the given container node; the caller supplies both
            // the document and that node.
            nodePowerProfiles.AppendChild(nodePowerProfile);
        }
    }
}
