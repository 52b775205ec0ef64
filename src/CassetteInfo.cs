namespace MorePower
{
	/// <summary>
	/// カセット情報
	/// </summary>
	public class CassetteInfo
	{
		/// <summary>タイトル</summary>
		private string title;

		/// <summary>ギア数の配列</summary>
		private int[] gears;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="title">カセットのタイトル</param>
		/// <param name="gears">ギア数の配列</param>
		public CassetteInfo(string title, int[] gears)
		{
			this.title = title;
			// The array is copied, so later changes to the caller's array do not alter this
			// cassette. A null array throws here.
			this.gears = new int[gears.Length];
			for (int i = 0; i < gears.Length; i++)
			{
				this.gears[i] = gears[i];
			}
		}

		/// <summary>
		/// タイトル
		/// </summary>
		public string Title
		{
			get
			{
				return this.title;
			}
		}

		/// <summary>
		/// ギア数
		/// </summary>
		public int NumGears
		{
			get
			{
				return this.gears.Length;
			}
		}

		/// <summary>
		/// iで指定したギアのギア数を返す
		/// </summary>
		/// <param name="i">指定したいギアの番号（0 - NumGears - 1）</param>
		/// <returns>iで指定したギアのギア数</returns>
		public int GetGear(int i)
		{
			// There is no range check. An index outside 0 to NumGears - 1 throws
			// IndexOutOfRangeException.
			return this.gears[i];
		}

		/// <summary>
		/// 指定したギア数が登録されているかを調べる
		/// </summary>
		/// <param name="gear">指定したいギア数</param>
		/// <returns>指定したギア数が登録されていればtrue</returns>
		public bool IsGearExist(int gear)
		{
			for (int i = 0; i < this.gears.Length; i++)
			{
				if (this.gears[i] == gear)
				{
					return true;
				}
			}

			return false;
		}
	}
}
