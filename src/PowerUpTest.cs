/*
 * Serializable power-up test types: PowerUpContainer exposes a list of PowerUpTest1 entries, each
 * with a name, a level starting at 1, a description and nested PowerUpTest2 items.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerUpContainer :  MonoBehaviour
{
	public List<PowerUpTest1> powerUpsList;
}

[System.Serializable]
public class PowerUpTestTmp : IPowerUpTest{

	public string name;
	
	public int level = 1;
	
	public string description = "1 Power up 1 Is goood enought";
	
	public string GetDescription()
	{
		return description;
	}
}


	
[System.Serializable]
public class PowerUpTest1 : IPowerUpTest
{
	public string name;
	
	public List<PowerUpTest2> powerUpsTest2;
	
	public int level = 1;
	
	public string description = "1 Power up 1 Is goood enought";
	
	public string GetDescription()
	{
		return description;
	}
}

public class PowerUpTest2 : IPowerUpTest
{

	/// <summary>
	/// Unlike the other two types, name and description are fixed in code rather than editable
	/// fields.
	/// </summary>
	private string name = "Power Up Test 2";
	
	private string description = "power up test 2 is good to run away";

	public string GetDescription ()
	{
		return description;
	}
	
	private string GetName ()
	{
		return name;
	}
}
