using UnityEngine;

public class SelfDest : MonoBehaviour
{
	//----------------------

	public delegate void MyFunc();
	MyFunc callback;	// Pointer to function

	
	public void VFX_SetCallback(MyFunc cb)
	{
		callback = cb;
	}

	/// <summary>
	/// VFX_SetCallback must have been called first. The callback runs before the object is
	/// destroyed.
	/// </summary>
	public void VFX_SelfDelete()
	{
		callback(); // call pointer function

		Destroy(gameObject);
	}
}
