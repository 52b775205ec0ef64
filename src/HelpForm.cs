/*
 * Presents a fixed table of contents of the program's menus in one read-only, scrolling text box
 * that fills the window. The constructor builds the text box and hooks Load. The Load handler
 * joins the static line array into the box's text, so the text appears once the form loads and
 * does not change after that.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MorePower
{
    /// <summary>
    /// Help contents, shown as an MDI child. No help file ships with the program, so this is a
    /// read-only table of contents of the menus and what each command does.
    /// </summary>
    public class HelpForm : Form
    {
        /// <summary>
        /// Stays null here; Dispose checks for null before disposing it, so disposing it does
        /// nothing unless something assigns a container.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Docked to fill the form, multiline and read-only, with word wrap off and both scroll
        /// bars, so the space-aligned command columns scroll sideways instead of wrapping out of
        /// alignment.
        /// </summary>
        private TextBox txtHelp;

        /// <summary>
        /// One line per entry, in the order of the main menu.
        /// </summary>
        static readonly string[] contents = {
            "More Power! ヘルプ - 目次",
            "",
            "■ ファイル(F)",
            "  ユーザ作成(U)...            新しいユーザを作成します（名前、FTP、体重、体脂肪、心拍ゾーン、パワープロファイル）。",
            "  データをインポート",
            "    Garmin Edge 500からインポート(G)...",
            "                              USBで接続したEdge 500のGarmin\\Activitiesフォルダから FITファイルを選んで取り込みます。",
            "                              ドライブが見つからない場合は「参照」でデバイスのルートフォルダを選択して下さい。",
            "    ファイルをインポート(I)...  TCX、PowerAgent CSV、FITファイルを選んで取り込みます。",
            "                              取り込む前にデータ情報（日時、データ名、FTP、体重、体脂肪、圧縮）を確認します。",
            "  データをエクスポート(E)...  選択中のデータを保存されている形式のまま書き出します。",
            "  終了(X)                     プログラムを終了します。",
            "",
            "■ 編集(E)",
            "  検索(F)... Ctrl+F           データ一覧ではデータ名を、メモ一覧ではメモを検索します。",
            "  次を検索(N) F3              同じ条件で下方向に検索します。",
            "  前を検索(P) Shift+F3        同じ条件で上方向に検索します。",
            "",
            "■ 表示(V)",
            "  ユーザ一覧(U) Ctrl+U        ユーザの一覧を表示します。ここで選んだユーザが操作の対象になります。",
            "  データ一覧(D) Ctrl+D        ユーザのトレーニングデータを期間と曜日で絞り込んで一覧表示します。",
            "  カレンダー(N) Ctrl+N        トレーニングデータとメモをカレンダーで表示します。",
            "  パワーレベル                FTPから求めたパワーレベル（L1～L7）の範囲を表示します。",
            "  パワープロファイル          ユーザのパワープロファイルを表示します。",
            "  グラフ表示(G) Ctrl+G        パワー、トルク、心拍、ケイデンス、速度、標高の時系列グラフを表示します。",
            "  パワー分布(P) Ctrl+P        パワーの分布を表示します。",
            "  心拍分布(H) Ctrl+H          心拍数の分布を表示します。",
            "  ケイデンス分布(C) Ctrl+C    ケイデンスの分布を表示します。",
            "  分布図 - 3D                 二つの項目の組み合わせの分布を3Dで表示します。",
            "  Quadrant Analysis           ペダル速度とペダル踏力の分布を表示します。",
            "  相関グラフ                  二つの項目の相関を表示します。",
            "  選択区間の～                グラフ、ラップ、走行区間で選択した区間だけを対象に上の各表示を行います。",
            "  平均最大パワー(M) Ctrl+M    1秒～60分の各時間の平均最大パワーを一覧表示します。",
            "  平均最大パワー曲線          平均最大パワーを曲線で表示します。",
            "  ラップ / 走行区間情報(L) Ctrl+L",
            "                              ラップと走行区間ごとの集計を表示します。",
            "  ギヤ推定                    クランクとカセットを選んで使用ギヤを推定します。",
            "  データ詳細                  データの詳細な数値を表示します。",
            "  地図表示 - Google Maps      GPSデータのある走行経路を地図に表示します。",
            "",
            "■ 分析(A)",
            "  トレーニングデータ集計      トレーニングの回数、時間、距離、kJ、TSSを集計します。",
            "  月間トレーニング情報        トレーニングデータを月ごとに集計します。",
            "  パワー分布                  選択した複数のデータを合わせたパワー分布を表示します。",
            "  平均最大パワー曲線          選択した複数のデータの平均最大パワー曲線を重ねて表示します。",
            "",
            "■ ツール(T)",
            "  ユーザ情報変更(U)...        選択中のユーザの情報を変更します。",
            "  ユーザ削除(R)               選択中のユーザとそのすべてのデータを削除します。",
            "  データ情報変更(M)...        選択中のデータのデータ名、FTP、体重、体脂肪、圧縮を変更します。",
            "  データ削除(E)               選択中のデータを削除します。",
            "  グラフの区間に設定(S) Ctrl+Shift+G",
            "                              ラップや走行区間で選択した区間をグラフの選択区間にします。",
            "  ギヤ比一覧(G)               クランクとカセットの組み合わせのギヤ比を表示します。",
            "  オプション設定(O)...        カレンダーをデータ一覧として使用するかと、無効とみなすパワー値(W)を設定します。",
            "",
            "■ ウインドウ(W)",
            "  重ねて表示                  ウインドウを重ねて並べます。",
            "  並べて表示                  ウインドウを並べて表示します。",
            "  （ウインドウ名）            開いているウインドウを前面に表示します。",
            "",
            "■ ヘルプ(H)",
            "  目次(C)                     このヘルプを表示します。",
            "  バージョン情報(A)...        プログラムのバージョンを表示します。",
        };

        public HelpForm()
        {
            // Must run first: it creates txtHelp, which the Load handler writes to, and attaches
            // that handler.
            InitializeComponent();
        }

        private void HelpForm_Load(object sender, EventArgs e)
        {
            // A multiline Windows TextBox breaks lines on "\r\n". The empty array entries become
            // the blank lines between menu sections.
            txtHelp.Text = string.Join("\r\n", contents);
            // Leaves an empty selection with the caret at position 0, so no text is highlighted
            // when the help opens.
            txtHelp.Select(0, 0);
        }

        protected override void Dispose(bool disposing)
        {
            // disposing is true when called through Dispose() rather than a finalizer, so only
            // then are managed components released.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base form releases its child controls, txtHelp among them.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the text box and form properties are set, then resumed once at
        /// the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtHelp = new TextBox();
            this.SuspendLayout();
            // 
            // txtHelp
            // 
            this.txtHelp.BackColor = SystemColors.Window;
            this.txtHelp.Dock = DockStyle.Fill;
            this.txtHelp.Multiline = true;
            this.txtHelp.Name = "txtHelp";
            this.txtHelp.ReadOnly = true;
            this.txtHelp.ScrollBars = ScrollBars.Both;
            this.txtHelp.TabIndex = 0;
            this.txtHelp.WordWrap = false;
            // 
            // HelpForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(760, 520);
            this.Controls.Add(this.txtHelp);
            this.Name = "HelpForm";
            this.Text = "ヘルプ";
            this.Load += new EventHandler(this.HelpForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
