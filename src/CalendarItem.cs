namespace MorePower
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// カレンダー表示用アイテムクラス
	/// </summary>
	public class CalendarItem
	{
		/// <summary>日付</summary>
		private DateTime date;

		/// <summary>カレンダーデータ</summary>
		private CalendarData calendarData;

		/// <summary>サンプリングデータのリスト</summary>
		private List < SamplingData > samplingDataset = new List < SamplingData > ();

		/// <summary>コンストラクタ</summary>
		/// <param name="date">日付</param>
		public CalendarItem(DateTime date)
		{
			this.date = date;
		}

		/// <summary>
		/// 日付
		/// </summary>
		public DateTime Date
		{
			get
			{
				return this.date;
			}
		}

		/// <summary>
		/// カレンダーデータ
		/// </summary>
		/// <remarks>
		/// 同じ日付のデータのみ追加できる。
		/// </remarks>
		public CalendarData CalendarData
		{
			get
			{
				return this.calendarData;
			}

			set
			{
				// 同じ日付のデータのみ追加できる
				if (!IsSameDay(this.date, value.Date))
				{
					// A value from a different day is dropped silently, and the previous data
					// stays in place. A null value throws when Date is read.
					return;
				}

				this.calendarData = value;
			}
		}

		/// <summary>
		/// サンプリングデータの個数
		/// </summary>
		public int NumSamplingData
		{
			get
			{
				return this.samplingDataset.Count;
			}
		}

		/// <summary>
		/// indexで指定したサンプリングデータを返す
		/// </summary>
		/// <param name="i">取得したいサンプリングデータのインデックス</param>
		public SamplingData GetSamplingData(int i)
		{
			return this.samplingDataset[i];
		}

		/// <summary>
		/// サンプリングデータの追加
		/// </summary>
		/// <param name="data">追加するサンプリングデータ</param>
		/// <remarks>
		/// 同じ日付のデータのみ追加できる。
		/// データは日付が遅い順に並べて格納する。
		/// </remarks>
		public void AddSamplingData(SamplingData data)
		{
			// 同じ日付のデータのみ追加できる
			if (!IsSameDay(this.date, data.Date))
			{
				// Items from another day are ignored without an error, so NumSamplingData does not
				// grow.
				return;
			}

			// 登録済みかチェック
			for (int i = 0; i < this.samplingDataset.Count; i++)
			{
				// An item already in the list is never inserted a second time.
				if (this.samplingDataset[i] == data)
				{
					return;
				}
			}

			// 挿入箇所検索
			int j;
			for (j = 0; j < this.samplingDataset.Count; j++)
			{
				// The list is kept newest first. With stored times 10:00 and 08:00, adding 09:00
				// stops at index 1. An equal time does not break, so the new item goes after the
				// existing ones.
				if (data.Date > this.samplingDataset[j].Date)
				{
					break;
				}
			}

			// サンプリングデータの挿入
			this.samplingDataset.Insert(j, data);
		}

		/// <summary>
		/// サンプリングデータの削除
		/// </summary>
		/// <param name="data">削除するサンプリングデータ</param>
		public void RemoveSamplingData(SamplingData data)
		{
			this.samplingDataset.Remove(data);
		}

		/// <summary>
		/// 2つのDateが同じ日かを調べる
		/// </summary>
		/// <param name="dt1">日付1</param>
		/// <param name="dt2">日付2</param>
		/// <returns>2つのDateが同じ日ならtrue、それ以外ならfalse</returns>
		public static bool IsSameDay(DateTime dt1, DateTime dt2)
		{
			// Only the calendar fields are compared. Kind is not converted, so a UTC and a local
			// value with the same fields count as the same day.
			if (dt1.Year != dt2.Year)
			{
				return false;
			}

			if (dt1.Month != dt2.Month)
			{
				return false;
			}

			if (dt1.Day != dt2.Day)
			{
				return false;
			}

			return true;
		}
	}
}
