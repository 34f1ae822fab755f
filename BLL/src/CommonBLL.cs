/*
 * Forwards paging and row-count queries to CommonDAL, and draws distinct random integers from an
 * inclusive range in two separate ways: redrawing on repeats, or shuffling the whole range and
 * taking a prefix.
 */
using System.Data;
using DAL;


namespace BLL
{
	public class CommonBLL
	{
		CommonDAL dal = new CommonDAL();
		public DataTable GetPageTable(int Pagesize, int Pageindex, string strwhere, string tablename, string id_name, string orderby)
		{ return this.dal.GetPageTable(Pagesize, Pageindex, strwhere, tablename, id_name, orderby); }
		public int GetDataCount(string tabname, string wherestr) 
		{ return this.dal.GetDataCount(tabname, wherestr); }


		/// 方法一
		public int[] getNum(int num, int minValue, int maxValue)
		{

			// The range min..max holds max-min+1 values, so with min 1 and max 3 a request for 4
			// throws.
			if (num > maxValue - minValue + 1)
			{//不重复的数不够num个
				throw new System.ArgumentOutOfRangeException("num");
			}
			System.Random r = new System.Random(unchecked((int)System.DateTime.Now.Ticks));
			int[] a = new int[num];
			int tmp = 0;
			for (int i = 0; i < num; i++)
			{

				tmp = getRandomNum(tmp, minValue, maxValue + 1, r);//获得随机数（含maxValue）
				// Only the first i filled slots are searched; on a repeat, i-- makes the loop
				// redraw that same slot, so it retries more often as the range fills up.
				if (System.Array.IndexOf(a, tmp, 0, i) < 0)
				{//判断数组是否重新,处理重新
					a[i] = tmp;
				}
				else
				{
					i--;
				}
			}
			return a;
		}

		/// 获得随机数
		public int getRandomNum(int tmp, int minValue, int maxValue, System.Random ra)
		{
			tmp = ra.Next(minValue, maxValue);
			return tmp;
		}

		/* C#一组数据随机抽取n个不重复的数  
		 1. 初始化一个打乱用的随机数组，长度为打乱范围，值分别为打乱范围之内的值。例如-——打乱范围假如为1到3，则new int[]{1,2,3}
		 2. 产生一个完全随机的byte[]数组，长度与刚才定义的范围相同；
		 3. 对byte[]数组进行排序，将对应改变的int[]数组作为随机数组返回，则最后的随机数组就是真正打乱的顺序了。
		 4. 取int[]的前count个数，作为返回的数组。 */
		/// 获取非重复随机数。 

		public int[] GetRandomUnrepeatArray(int minValue, int maxValue, int count)
		{
			System.Random rng = new System.Random();

			int range = maxValue - minValue + 1;//打乱范围

			byte[] randomArr = new byte[range];
			rng.NextBytes(randomArr);

			int[] mapArr = new int[range];
			for (int i = 0; i < range; i++)
			{
				mapArr[i] = i + minValue;
			}

			// Sorting the random bytes reorders mapArr with them: bytes {200,15,90} over values
			// {1,2,3} leave mapArr as {2,3,1}.
			System.Array.Sort<byte, int>(randomArr, mapArr);

			int[] retArray = new int[count];

			// The first count shuffled values are all distinct; a count larger than range makes
			// Array.Copy throw.
			System.Array.Copy(mapArr, retArray, count);

			return retArray;
		}
	}
}
