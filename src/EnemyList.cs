/*
 * Holds one battle's enemy set: a battle number, a cycle, six id/level slots, and a type fixed at
 * construction that the two flag properties test.
 */
using UnityEngine;

public class EnemyList {	
	public	class	Enemy {
		public	int	id;
		public	int	lvl;
		
		public	Enemy(int i, int l)
		{
			id = i;	lvl = l;
		}
	}

	public	const int MAX_ENEMY_NUM = 6;
	
	public	int	btlNo;
	public	int	cycle;

	private EnemyType	enemyType = EnemyType.INVALID;
	public	Enemy[] enemy = new Enemy[MAX_ENEMY_NUM];
	
	
	public	bool	isBoss { get { return enemyType == EnemyType.BOSS; } }
	public	bool	isMitama { get { return enemyType == EnemyType.MITAMA; } }

	public EnemyList(EnemyType type)
	{
		enemyType = type;
	}
	
	
	public	void	Set(Enemy[] ene, int no, int _cyc=1)
	{
		btlNo = no;
		cycle = _cyc;
		
		// Copies references, not Enemy objects; ene needs at least six entries or the indexing
		// throws.
		for(int i = 0; i < MAX_ENEMY_NUM; i++) enemy[i] = ene[i];
	}
	
}
