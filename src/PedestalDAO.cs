/// <summary>
/// Saved form of a map level, kept in SaveGameDAO. PlayerSaveGame overwrites it with the best
/// results the PedestalBridge already holds, so the setters here just store.
/// </summary>
public class PedestalDAO
{
	public enum PedestalState { LOCKED, UNLOCKED, PLAYED }

	public int pedestalId;
	public int zoneId;
	public PedestalState state;
	// -1 marks a level skipped with coins.
	public int feathers;
	public float quantity;

	public PedestalDAO()
	{
	}

	public PedestalDAO(PedestalBridge pedestal)
	{
		pedestalId = pedestal.pedestalId;
		zoneId = pedestal.zoneId;
		state = pedestal.state;
		feathers = pedestal.GetMaxFeathersCollected();
		quantity = pedestal.GetMaxQuantityCollected();
	}

	public int GetMaxFeathersCollected()
	{
		return feathers;
	}

	public void SetMaxFeathersCollected(int feathers)
	{
		this.feathers = feathers;
	}

	public float GetMaxQuantityCollected()
	{
		return quantity;
	}

	public void SetMaxQuantityCollected(float quantity)
	{
		this.quantity = quantity;
	}
}
