using UnityEngine;

/// <summary>
/// Holds a reference to the cake object and has no behaviour of its own.
/// </summary>
public class MoveCakeOrder : MonoBehaviour {
	public GameObject cakeOrder;

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		
	}
}
