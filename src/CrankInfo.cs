namespace MorePower
{
	/// <summary>
	/// クランク情報
	/// </summary>
	public class CrankInfo
	{
		/// <summary>タイトル</summary>
		private string title;

		/// <summary>アウターインナーの配列</summary>
		private int[] gears;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="title">クランクのタイトル</param>
		/// <param name="outer">アウターギアのギア数</param>
		/// <param name="inner">インナーギアのギア数</param>
		public CrankInfo(string title, int outer, int inner)
		{
			if (string.IsNullOrEmpty(title))
			{
				// An empty or null title becomes outer-inner, so 53 and 39 give "53-39".
				this.title = string.Format("{0}-{1}", outer, inner);
			}
			else
			{
				this.title = title;
			}

			// Index 0 is the outer ring and index 1 the inner ring. Outer, Inner and GetGear
			// depend on this order, and NumGears is always 2.
			this.gears = new int[2];
			this.gears[0] = outer;
			this.gears[1] = inner;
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
		/// アウターのギア数
		/// </summary>
		public int Outer
		{
			get
			{
				return this.gears[0];
			}
		}

		/// <summary>
		/// インナーのギア数
		/// </summary>
		public int Inner
		{
			get
			{
				return this.gears[1];
			}
		}

		/// <summary>
		/// iで指定したギアのギア数を返す
		/// </summary>
		/// <param name="i">指定したいギアの番号（0 - NumGears - 1）</param>
		/// <returns>iで指定したギアのギア数</returns>
		public int GetGear(int i)
		{
			// Only 0 and 1 are valid. Any other index throws IndexOutOfRangeException.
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
