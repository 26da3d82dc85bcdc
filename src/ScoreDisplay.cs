using UnityEngine;

/// <summary>
/// This has no behaviour, and both methods are empty.
/// </summary>
public class ScoreDisplay : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}
