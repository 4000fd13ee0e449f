/*
 * Shop item entry holding an id, a count, an equipment state and a flag.
 */
namespace nameShop
{
	public struct sItemSet
	{
		public int		id;			// item id
		public int		num;		// Ownership or amount
		public byte		equip;		// Equipment State
		public bool		enable;		// Purchasable/valid flag (reserved)

		/// <summary>
		/// Set leaves enable unchanged. num defaults to 1 and equip to 0xFF.
		/// </summary>
		public void Set(int id, int num=1, byte equip=0xFF)
		{
			this.id=id;
			this.num=num;
			this.equip=equip;
		}
	}
}
