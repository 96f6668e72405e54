// Stand-in for Path-o-logical's PoolManager: the spawn pools by name (each SpawnPool registers itself when it wakes).
using System.Collections.Generic;

public static class PoolManager
{
	public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
}
