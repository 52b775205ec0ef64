/*
 * A WinForms MDI child window that shows one recorded GPS track on Google Maps inside a WebBrowser
 * control and keeps a map cursor marker in step with the graph cursor of the parent MainForm. On
 * Load it thins the samples into a polyline, works out the bounding box, and writes a whole HTML
 * page with embedded JavaScript into the browser. When the page has loaded, the form hooks the
 * submit event of a hidden form. Map clicks then flow page → hidden inputs → form_OnSubmit →
 * MainForm, and graph cursor moves flow MainForm → OnNotifyCursorSynchronization → hidden inputs →
 * the page's on_sync_latlng script. The two hidden inputs latText and lngText are the only channel
 * between C# and the page script, in both directions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace MorePower
{
    public class GoogleMapsForm : Form, IGraphView, ICursorSync
    {
        #region メンバ

        /// <summary>
        /// Upper bound on polyline vertices that Load asks GetPolyPoint for, so the generated
        /// script holds at most this many points[] entries.
        /// </summary>
        private const int MAX_POLY_POINT = 2000;

        private User user;                  // ユーザー情報
        private SamplingData data;          // サンプリングデータ
        /// <summary>
        /// Set only after the submit handler is attached in webBrowser_DocumentCompleted, so
        /// FormClosing detaches only what was actually attached.
        /// </summary>
        private bool attached;              // イベントが接続された

        private System.ComponentModel.IContainer components;    // 自動でセットされる、破棄すべきコンポーネントの一覧
        private WebBrowser webBrowser;
        private CheckBox chkCursorSync;
        private CheckBox chkCursorCentering;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// Stores the user and sample data only; the map page is built later in
        /// GoogleMapsForm_Load, after the designer controls exist.
        /// </summary>
        public GoogleMapsForm(User user, SamplingData data)
        {
            InitializeComponent();

            this.user = user;
            this.data = data;
        }

        #endregion

        #region インターフェース

        /// <summary>
        /// ユーザー情報を返します。
        /// </summary>
        public User User { get { return user; } }

        /// <summary>
        /// サンプリングデータを返します。
        /// </summary>
        public SamplingData Data { get { return data; } }

        /// <summary>
        /// 垂直カーソルを指定された位置に移動する
        /// </summary>
        /// <param name="index">垂直カーソルの位置</param>
        public void OnNotifyCursorSynchronization(int index)
        {
            // With sync off, or before the page has loaded, the map ignores graph cursor moves.
            if (!chkCursorSync.Checked || !chkCursorSync.Enabled)
            {
                // chkCursorSync starts disabled and is enabled in webBrowser_DocumentCompleted, so
                // the Enabled test also blocks calls before latText and lngText exist in the page.
                return;
            }

            // An out-of-range index is ignored rather than thrown, because the notifying graph may
            // have a different number of points than this track.
            if (index < 0 || index >= data.NumPoints)
            {
                return;
            }

            // The page script cannot take coordinates directly through this path, so they are
            // written into the hidden inputs first and on_sync_latlng reads them back.
            HtmlElement hiddenLatElement = webBrowser.Document.GetElementById("latText");
            HtmlElement hiddenLngElement = webBrowser.Document.GetElementById("lngText");

            // 値設定
            hiddenLatElement.SetAttribute("value", string.Format("{0:f6}", data.Position[index].Latitude));
            hiddenLngElement.SetAttribute("value", string.Format("{0:f6}", data.Position[index].Longitude));

            // The centering checkbox state is passed as the script's only argument; when true the
            // map pans so the cursor marker is at its centre.
            webBrowser.Document.InvokeScript("on_sync_latlng", new object[] {chkCursorCentering.Checked});

            return;
        }
        #endregion

        #region イベント処理

        /// <summary>
        /// フォーム初期化
        /// </summary>
        private void GoogleMapsForm_Load(object sender, EventArgs e)
        {
            // Builds the complete HTML page as one string and assigns it to DocumentText at the
            // end; nothing is shown until that assignment.
            StringBuilder sb = new StringBuilder();
            string s;

            // Keeps the centering option usable only while cursor sync is on, matching
            // chkCursorSync_CheckedChanged.
            chkCursorCentering.Enabled = chkCursorSync.Checked;

            this.Text += " - " + user.Name + " - " + SamplingData.FormatDate(data.Date) + " " + data.Name;

            // With no samples no page is generated, so the browser stays empty.
            if (data.NumPoints <= 0)
            {
                return;
            }

            // Thinned point list for the polyline: at most MAX_POLY_POINT points, trying distance
            // tolerances of 1 to 3 metres (see GetPolyPoint). Only valid positions are returned,
            // so an empty list means the track has no usable fix.
            List<GpsPoint> path = GetPolyPoint(MAX_POLY_POINT, 1, 3);
            if (path.Count <= 0)
            {
                return;
            }

            // swPt and nePt are empty objects that GetCenterPoint fills in place with the
            // south-west and north-east corners of the valid samples; the returned point is the
            // box centre.
            GpsPoint swPt = new GpsPoint();
            GpsPoint nePt = new GpsPoint();
            GpsPoint ctPt = GetCenterPoint(swPt, nePt);
            // Start and end markers use the first and last thinned points, which are the first and
            // last valid samples.
            GpsPoint stPt = path[0];
            GpsPoint edPt = path[path.Count - 1];

            sb.AppendLine("<!DOCTYPE html \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">");
            sb.AppendLine("<html xmlns=\"http://www.w3.org/1999/xhtml\" xmlns:v=\"urn:schemas-microsoft-com:vml\">");
            sb.AppendLine("<head>");
            sb.AppendLine("<meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\"/>");
            sb.AppendLine("<meta http-equiv=\"X-UA-Compatible\" content=\"IE=edge\" />");
            sb.AppendLine("<title>Google Maps</title>");
            sb.AppendLine("<style type=\"text/css\">");
            sb.AppendLine("html, body, #map_canvas {");
            sb.AppendLine("  width: 100%; height: 100%;");
            sb.AppendLine("}");
            sb.AppendLine("html {");
            sb.AppendLine("  overflow: hidden;");
            sb.AppendLine("}");
            sb.AppendLine("body {");
            sb.AppendLine("  margin: 0px 0px 0px 0px;");
            sb.AppendLine("  padding: 0px 0px 0px 0px;");
            sb.AppendLine("}");
            sb.AppendLine("</style>");
            // Loads the Maps JavaScript API; the page script below uses only google.maps objects
            // from it.
            sb.AppendLine("<script src=\"http://maps.googleapis.com/maps/api/js?v=3.exp&amp;key=YOUR_API_KEY&sensor=false\" type=\"text/javascript\"></script>");
            sb.AppendLine("<script type=\"text/javascript\">");
            sb.AppendLine("var map = null;");
            sb.AppendLine("function initialize() {");
            sb.AppendLine("    map = new google.maps.Map(document.getElementById(\"map_canvas\"), { mapTypeControl: true, scaleControl: true, zoomControl: true, panControl: true, overviewMapControl: true, rotateControl: true, streetViewControl: true });");

            // Centre and bounds are set before any overlays; fitBounds then picks the zoom that
            // shows the whole box.
            s = string.Format("    map.setCenter(new google.maps.LatLng({0:f6}, {1:f6}));", ctPt.Latitude, ctPt.Longitude);
            sb.AppendLine(s);

            s = string.Format("    var swLL = new google.maps.LatLng({0:f6}, {1:f6});", swPt.Latitude, swPt.Longitude);
            sb.AppendLine(s);
            s = string.Format("    var neLL = new google.maps.LatLng({0:f6}, {1:f6});", nePt.Latitude, nePt.Longitude);
            sb.AppendLine(s);
            sb.AppendLine("    map.fitBounds(new google.maps.LatLngBounds(swLL, neLL));");

            if (path.Count > 0)
            {
                // Each polyline vertex becomes its own points[i] assignment in the script, so the
                // page size grows linearly with path.Count.
                s = string.Format("    var points = new Array({0});", path.Count);
                sb.AppendLine(s);
                for (int i = 0; i < path.Count; i++)
                {
                    s = string.Format("    points[{0}] = new google.maps.LatLng({1:f6}, {2:f6});", i, path[i].Latitude, path[i].Longitude);
                    sb.AppendLine(s);
                }

                sb.AppendLine("    var poly = new google.maps.Polyline({ 'path': points, 'strokeColor': \"#ff0000\", 'strokeWeight': 5});");
                sb.AppendLine("    poly.setMap(map);");
            }

            // ラップ区切り
            if (data.NumLaps > 1)
            {
                LapInfo lap;

                // One marker per lap boundary: with NumLaps laps there are NumLaps - 1 markers,
                // placed at the End sample of laps 0 to NumLaps - 2, so the last lap's end is
                // covered by the finish marker instead.
                s = string.Format("    var lapMarker = new Array({0:d});", data.NumLaps - 1);
                sb.AppendLine(s);

                sb.AppendLine("var latlngLap;");
                for (int i = 0; i < data.NumLaps - 1; i++)
                {
                    lap = data.GetLapInfo(i);
                    s = string.Format("    latlngLap = new google.maps.LatLng({0:f6}, {1:f6});", data.Position[lap.End].Latitude, data.Position[lap.End].Longitude);
                    sb.AppendLine(s);
                    // The JavaScript object braces are passed in as arguments {1} and {3} so that
                    // string.Format does not read them as format items. The marker title shows a
                    // 1-based lap number, e.g. i = 0 gives lap (1).
                    s = string.Format("    lapMarker[{0:d}] = new google.maps.Marker({1} 'map': map, 'position': latlngLap, 'title': \"ラップ({2:d})\"{3});", i, "{", (i + 1), "}" );
                    sb.AppendLine(s);
                }
            }

            s = string.Format("    var latlng = new google.maps.LatLng({0:f6}, {1:f6});", stPt.Latitude, stPt.Longitude);
            sb.AppendLine(s);
            sb.AppendLine("    var marker = new google.maps.Marker({ 'map': map, 'position': latlng, 'title': \"開始\" });");

            s = string.Format("    var latlng2 = new google.maps.LatLng({0:f6}, {1:f6});", edPt.Latitude, edPt.Longitude);
            sb.AppendLine(s);
            sb.AppendLine("    var marker2 = new google.maps.Marker({ 'map': map, 'position': latlng2, 'title': \"終了\" });");

            // A map click writes the clicked position into the hidden inputs and fires a synthetic
            // submit on hiddenForm; form_OnSubmit receives it on the C# side.
            sb.AppendLine("    google.maps.event.addListener(map, 'click', function(ev) {");
            sb.AppendLine("      if(ev) {");
            sb.AppendLine("        document.getElementById('latText').value = ev.latLng.lat();");
            sb.AppendLine("        document.getElementById('lngText').value = ev.latLng.lng();");
            sb.AppendLine("        var evt = document.createEvent('Event'); evt.initEvent('submit', true, true); document.getElementById('hiddenForm').dispatchEvent(evt);");
            sb.AppendLine("        document.body.focus();");
            sb.AppendLine("      }");
            sb.AppendLine("    });");
            sb.AppendLine("    google.maps.event.addListener(map, 'dragend', function() { document.body.focus(); });");
            sb.AppendLine("    google.maps.event.addListener(map, 'dblclick', function(ev) { document.body.focus(); });");

            sb.AppendLine("}");
            sb.AppendLine("var cursorMarker = null;");
            // Called from C# through InvokeScript after the hidden inputs are set. It creates the
            // cursor marker on the first call and only moves it on later calls.
            sb.AppendLine("function on_sync_latlng(centering) {");
            sb.AppendLine("    var lat = document.getElementById('latText').value;");
            sb.AppendLine("    var lng = document.getElementById('lngText').value;");
            sb.AppendLine("    if(centering) {");
            sb.AppendLine("        map.setCenter(new google.maps.LatLng(lat, lng));");
            sb.AppendLine("    }");
            sb.AppendLine("    if(cursorMarker) {");
            sb.AppendLine("        cursorMarker.setPosition(new google.maps.LatLng(lat, lng));");
            sb.AppendLine("    } else {");
            sb.AppendLine("        cursorMarker = new google.maps.Marker({ 'map': map, 'position': new google.maps.LatLng(lat, lng), 'title': \"カーソル位置\" });");
            sb.AppendLine("    }");
            sb.AppendLine("}");

            sb.AppendLine("</script>");
            sb.AppendLine("</head>");
            // initialize runs on body load, after map_canvas and the hidden form exist.
            sb.AppendLine("<body onload=\"initialize()\">");
            sb.AppendLine("<div id=\"map_canvas\"></div>");
            // hiddenForm and its two hidden inputs are the shared mailbox that the C# handlers and
            // the page script both read and write by id.
            sb.AppendLine("<form id=\"hiddenForm\">");
            sb.AppendLine("<input id=\"latText\" type=\"hidden\" value=\"\" />");
            sb.AppendLine("<input id=\"lngText\" type=\"hidden\" value=\"\" />");
            sb.AppendLine("</form>");
            sb.AppendLine("</body>");
            sb.AppendLine("</html>");

            // Assigning DocumentText starts the load; webBrowser_DocumentCompleted fires when it
            // finishes and turns on cursor sync.
            webBrowser.DocumentText = sb.ToString();
        }

        /// <summary>
        /// 中央点を求める
        /// </summary>
        /// <param name="swPoint">南西の端点</param>
        /// <param name="nePoint">北東の端点</param>
        /// <returns>中心座標</returns>
        private GpsPoint GetCenterPoint(GpsPoint swPoint, GpsPoint nePoint)
        {
            // Computes the min/max latitude and longitude over valid samples only. The first loop
            // seeds the box with the first valid sample; the second loop widens it from the sample
            // after that.
            int i;
            double MAXLAT = 0.0, MINLAT = 0.0, MAXLON = 0.0, MINLON = 0.0;
            GpsPoint point = new GpsPoint();

            for (i = 0; i < data.NumPoints; i++)
            {
                if (data.Position[i].IsValid)
                {
                    MAXLAT = data.Position[i].Latitude;
                    MINLAT = MAXLAT;
                    MAXLON = data.Position[i].Longitude;
                    MINLON = MAXLON;
                    break;
                }
            }
            // Skips the seed sample. If no sample is valid, i is already NumPoints, the second
            // loop does not run, and the box and centre stay at 0,0.
            i++;
            for (; i < data.NumPoints; i++)
            {

                if (data.Position[i].IsValid)
                {
                    if (data.Position[i].Latitude > MAXLAT)
                    {
                        MAXLAT = data.Position[i].Latitude;
                    }
                    if (data.Position[i].Latitude < MINLAT)
                    {
                        MINLAT = data.Position[i].Latitude;
                    }
                    if (data.Position[i].Longitude > MAXLON)
                    {
                        MAXLON = data.Position[i].Longitude;
                    }
                    if (data.Position[i].Longitude < MINLON)
                    {
                        MINLON = data.Position[i].Longitude;
                    }
                }
            }

            swPoint.Latitude = MINLAT;
            swPoint.Longitude = MINLON;
            nePoint.Latitude = MAXLAT;
            nePoint.Longitude = MAXLON;
            // The centre is the midpoint of the box, e.g. latitudes 35.0 to 35.2 give 35.1.
            point.Latitude = (MINLAT + MAXLAT) / 2;
            point.Longitude = (MINLON + MAXLON) / 2;

            return point;
        }

        /// <summary>
        /// 指定した数の間引いた点列を返す
        /// </summary>
        /// <param name="count">最大点数</param>
        /// <param name="thresholdMinMeter">前点との距離しきい値の開始点(メートル)</param>
        /// <param name="thresholdMaxMeter">前点との距離しきい値の終了点(メートル)</param>
        /// <returns>ポリラインで描画する点列</returns>
        private List<GpsPoint> GetPolyPoint(int count, int thresholdMinMeter, int thresholdMaxMeter)
        {
            // Thins the track in up to three stages. Short tracks are copied as is. Longer tracks
            // are simplified by dropping points that stay near a straight line, retried with a
            // looser tolerance until the result fits. As a last resort, points are sampled at even
            // cumulative distances.
            int i, j, n;
            List<GpsPoint> outList = new List<GpsPoint>();

            // データ点を単純に間引く
            if (data.NumPoints <= count)
            {
                // When the track already fits, every valid sample is kept in order and invalid
                // ones are dropped.
                for (i = 0; i < data.NumPoints; i++)
                {
                    if (data.Position[i].IsValid)
                    {
                        outList.Add(data.Position[i]);
                    }
                }
                return outList;
            }

            // 前点との距離を参照して間引く
            for (n = thresholdMinMeter; n <= thresholdMaxMeter; n++)
            {
                double threshold;

                outList.Clear();
                // Converts metres to degrees using a 40,000 km circumference over 360 degrees,
                // e.g. n = 1 gives 360 × 0.001 / 40000 = 0.000009 degrees.
                threshold = (360 * (n / 1000.0)) / 40000; 

                // prePoint is the last point written out. nextPoint is the farthest later point
                // still collinear with it within the threshold, kept as a candidate until a sample
                // breaks the line.
                GpsPoint prePoint = null, nextPoint = null;
                if (data.Position[0].IsValid)
                {
                    outList.Add(data.Position[0]);
                    prePoint = data.Position[0];
                }
                for (i = 1; i < data.NumPoints; i++)
                {
                    if (data.Position[i].IsValid)
                    {
                        if (prePoint != null)
                        {
                            if (nextPoint == null)
                            {
                                nextPoint = data.Position[i];
                            }
                            else
                            {
                                // While the new sample stays near the line from prePoint through
                                // nextPoint, the candidate just moves forward. Otherwise the
                                // candidate is written out and becomes the new anchor, and the new
                                // sample becomes the next candidate.
                                if (IsSameDirection(prePoint, nextPoint, data.Position[i], threshold))
                                {
                                    nextPoint = data.Position[i];
                                }
                                else
                                {
                                    if (nextPoint != null)
                                    {
                                        outList.Add(nextPoint);
                                        prePoint = nextPoint;
                                    }
                                    nextPoint = data.Position[i];
                                }
                            }
                        }
                        else
                        {
                            // If sample 0 is invalid, the first valid sample found here becomes
                            // the starting anchor.
                            outList.Add(data.Position[i]);
                            prePoint = data.Position[i];
                        }
                    }
                }
                // The last candidate is always written out, so the final valid sample ends the
                // line.
                if (nextPoint != null)
                {
                    outList.Add(nextPoint);
                }

                if (outList.Count <= count)
                {
                    break;
                }
            }

            // かなり細かく設定しても最大点数を越えた場合、ポイント数で単純に間引く
            if (outList.Count > count)
            {
                double totalDist;

                // Fallback: the first sample, up to count - 2 interior points, and the last
                // sample, so the list never exceeds count.
                outList.Clear();
                if (data.Position[0].IsValid)
                {
                    outList.Add(data.Position[0]);
                }
                // totalDist is the total distance covered. Points are chosen at the first valid sample
                // whose cumulative distance reaches each step, and n only moves forward, so the
                // output keeps time order.
                totalDist = data.Dist[data.NumPoints - 1] - data.Dist[0];
                n = 0;
                for (i = 1; i < count - 1; i++)
                {
                    // Target distance for the i-th interior point, e.g. with count = 2000 and 10
                    // km travelled, i = 1 targets Dist[0] + 10000 × 1 / 1999, about 5 m further
                    // along (if Dist is in metres).
                    double dv = data.Dist[0] + (totalDist * i) / (count - 1);
                    for (; n < data.NumPoints; n++)
                    {
                        if (data.Dist[n] >= dv)
                        {
                            if (data.Position[n].IsValid)
                            {
                                outList.Add(data.Position[n]);
                                break;
                            }
                        }
                    }
                }
                if (data.Position[data.NumPoints - 1].IsValid)
                {
                    outList.Add(data.Position[data.NumPoints - 1]);
                }
            }

            return outList;

        }

        // 同一の方向
        private bool IsSameDirection(GpsPoint pt1, GpsPoint pt2, GpsPoint pt3, double threshold)
        {
            double x1, x2, y1, y2;
            double per;

            y1 = pt2.Latitude - pt1.Latitude;
            x1 = pt2.Longitude - pt1.Longitude;
            y2 = pt3.Latitude - pt1.Latitude;
            x2 = pt3.Longitude - pt1.Longitude;

            double dst;

            // For a non-vertical line, y1 is scaled to the line's latitude at pt3's longitude
            // offset, so dst is the north–south gap. Example: pt2 offset (1,1) and pt3 offset (2,
            // 2.00001) give per = 2 and dst = 0.00001, above the 1 m threshold of 0.000009.
            if (x1 != 0)
            {
                per = x2 / x1;
                y1 = y1 * per;
                dst = Math.Abs(y2 - y1);
            }
            else if (y1 != 0)
            {
                // For a purely north–south line, the same projection is done on the other axis, so
                // dst is the east–west gap.
                per = y2 / y1;
                x1 = x1 * per;
                dst = Math.Abs(x2 - x1);
            }
            else
            {
                // When pt1 and pt2 coincide there is no line, so the sum of pt3's absolute offsets
                // from pt1 is used instead.
                dst = Math.Abs(y2) + Math.Abs(x2);
            }

            return dst <= threshold;
        }

        /// <summary>
        /// グーグルマップデータ読み込み完了イベント
        /// </summary>
        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Hooks the page's hidden form so that map clicks reach form_OnSubmit. Any failure
            // leaves attached false and is swallowed, so the form still opens.
            try
            {
                webBrowser.Document.GetElementById("hiddenForm").AttachEventHandler("onsubmit", new EventHandler(form_OnSubmit));
                attached = true;
            }
            catch
            {
            }

            // Enabled even if attaching failed, so graph-to-map sync still works when clicks
            // cannot be received.
            chkCursorSync.Enabled = true;
        }

        /// <summary>
        /// 緯度経度設定イベント
        /// </summary>
        private void form_OnSubmit(object sender, EventArgs args)
        {
            // With sync off, map clicks change nothing on the C# side.
            if (!chkCursorSync.Checked)
            {
                return;
            }

            int n, nearest = 0;
            double dist, min;
            double lat, lng;
            HtmlElement hiddenLatElement = webBrowser.Document.GetElementById("latText");
            HtmlElement hiddenLngElement = webBrowser.Document.GetElementById("lngText");

            // 値取得
            try
            {
                // Values come from the click script as plain numbers. Anything Double.Parse
                // rejects, such as an empty input, ends the handler silently.
                lat = Double.Parse(hiddenLatElement.GetAttribute("value"));
                lng = Double.Parse(hiddenLngElement.GetAttribute("value"));
            }
            catch
            {
                return;
            }

            // 一番近い点
            min = ((data.Position[0].Latitude - lat) * (data.Position[0].Latitude - lat) +
                 (data.Position[0].Longitude - lng) * (data.Position[0].Longitude - lng));
            for (n = 1; n < data.NumPoints; n++)
            {
                dist = ((data.Position[n].Latitude - lat) * (data.Position[n].Latitude - lat) +
                     (data.Position[n].Longitude - lng) * (data.Position[n].Longitude - lng));
                if (dist < min)
                {
                    min = dist;
                    nearest = n;
                }
            }

            ((MainForm)this.MdiParent).NotifyCursorSynchronization(this, data, nearest);

            // 値設定(迷惑ではあるが、ちゃんと合わせる)
            hiddenLatElement.SetAttribute("value", string.Format("{0:f6}", data.Position[nearest].Latitude));
            hiddenLngElement.SetAttribute("value", string.Format("{0:f6}", data.Position[nearest].Longitude));

            webBrowser.Document.InvokeScript("on_sync_latlng", new object[] { chkCursorCentering.Checked });
        }

        /// <summary>
        /// フォームの終了
        /// </summary>
        private void GoogleMapsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Detach mirrors the attach in webBrowser_DocumentCompleted. A new delegate for the
            // same method and instance compares equal, so it names the same handler. Errors while
            // closing are ignored.
            try
            {
                if (attached)
                {
                    webBrowser.Document.GetElementById("hiddenForm").DetachEventHandler("onsubmit", new EventHandler(form_OnSubmit));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// カーソル同期チェックボックス
        /// カーソル位置を地図の中央に移動チェックボックスの切り替え
        /// </summary>
        private void chkCursorSync_CheckedChanged(object sender, EventArgs e)
        {
            // Centering applies only to synchronized cursor moves, so it is greyed out whenever
            // sync is off.
            chkCursorCentering.Enabled = chkCursorSync.Checked;
        }

        #endregion

        #region フォームデザイナで自動生成されたコード

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // Frees designer-created components only when called from Dispose(), not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。  
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            webBrowser = new System.Windows.Forms.WebBrowser();
            chkCursorSync = new System.Windows.Forms.CheckBox();
            chkCursorCentering = new System.Windows.Forms.CheckBox();
            SuspendLayout();
            // 
            // webBrowser
            // 
            webBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            webBrowser.Location = new System.Drawing.Point(0, 28);
            webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            webBrowser.Name = "webBrowser";
            webBrowser.Size = new System.Drawing.Size(632, 418);
            webBrowser.TabIndex = 2;
            webBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(webBrowser_DocumentCompleted);
            // 
            // chkCursorSync
            // 
            chkCursorSync.AutoSize = true;
            chkCursorSync.Checked = true;
            chkCursorSync.CheckState = System.Windows.Forms.CheckState.Checked;
            chkCursorSync.Enabled = false;
            chkCursorSync.Location = new System.Drawing.Point(12, 6);
            chkCursorSync.Name = "chkCursorSync";
            chkCursorSync.Size = new System.Drawing.Size(144, 16);
            chkCursorSync.TabIndex = 0;
            chkCursorSync.Text = "グラフのカーソルと連動(&S)";
            chkCursorSync.UseVisualStyleBackColor = true;
            chkCursorSync.CheckedChanged += new System.EventHandler(chkCursorSync_CheckedChanged);
            // 
            // chkCursorCentering
            // 
            chkCursorCentering.AutoSize = true;
            chkCursorCentering.Enabled = false;
            chkCursorCentering.Location = new System.Drawing.Point(175, 6);
            chkCursorCentering.Name = "chkCursorCentering";
            chkCursorCentering.Size = new System.Drawing.Size(202, 16);
            chkCursorCentering.TabIndex = 1;
            chkCursorCentering.Text = "カーソル位置を地図の中央に移動(&C)";
            chkCursorCentering.UseVisualStyleBackColor = true;
            // 
            // GoogleMapsForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(632, 446);
            Controls.Add(chkCursorCentering);
            Controls.Add(chkCursorSync);
            Controls.Add(webBrowser);
            Name = "GoogleMapsForm";
            Text = "Google Maps";
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(GoogleMapsForm_FormClosing);
            Load += new System.EventHandler(GoogleMapsForm_Load);
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion
    }
}
