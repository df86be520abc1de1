public class Item
{
	public enum TYPE
	{
		道具 = 0,
		宠物盒子 = 1,
	}

	public int index;
	public string itemName;
	public TYPE type;
	public long cost;
	// A 道具 adds this much to the speed for each one owned; a 宠物盒子's is its battery cap.
	public long globalAdd;
	public int count;
	// Descendants ever made (Stat.Total) before the item unlocks.
	public long unlock;
	public string desc;

	public bool IsLock {
		get { return Stat.Total < unlock; }
	}

	/// <summary>
	/// The first item is always shown; each other one once the item before it is unlocked.
	/// </summary>
	public bool Visible {
		get { return index == 0 || !Factory.items[index - 1].IsLock; }
	}
}
