/*
 * Mission reward that, for the Normal coin type, adds coinAmount coins (1 to 20000 in the
 * inspector) through SceneAssembler.AddCoin with 0 as the first argument.
 */
using UnityEngine;

public class CoinReward : BravoAbstractReward {

	public enum CoinType{Normal, Premium}

	public CoinType coinType;

	[Range(1, 20000)]
	public int coinAmount = 100;

	void Reset () {
	
		coinType = CoinType.Normal;
		coinAmount = 100;
	}

	public override void GiveReward(BravoMission _mission)
	{
		switch (coinType) {
		
		case CoinType.Normal:
			
			SceneAssembler.GetInstance().AddCoin(0, coinAmount);
			break;
			
		case CoinType.Premium:
			
			Debug.Log("TODO: Implementar recompensa de monedas premium");
			break;
		
		}
	}
}
