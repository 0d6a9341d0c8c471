using UnityEngine;

/// <summary>
/// Test target only: Damage and Flashed just write log messages.
/// </summary>
public class TestEnemyScript : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void Damage()
	{
		Debug.Log("Enemy hit");
	}

	public void Flashed()
	{
		Debug.Log("Flashed");
	}
}
