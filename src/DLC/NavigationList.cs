using System.Collections.Generic;

namespace DLC
{
	/// <summary>A list with a current item that steps forward and back, stopping at the ends.</summary>
	public class NavigationList<T> : List<T>
	{
		public int CurrnetIndex;

		public NavigationList(IEnumerable<T> collection) : base(collection) { }

		public T Current { get { return this[CurrnetIndex]; } }
		public T First { get { return this[0]; } }
		public T Last { get { return this[Count - 1]; } }

		public T MoveNext
		{
			get
			{
				if (CurrnetIndex < Count - 1)
					CurrnetIndex++;
				return Current;
			}
		}

		public T MovePrevious
		{
			get
			{
				if (CurrnetIndex > 0)
					CurrnetIndex--;
				return Current;
			}
		}
	}
}
