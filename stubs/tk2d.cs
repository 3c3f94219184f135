// Stand-in for 2D Toolkit (tk2d): text meshes, camera, buttons, UI items and sprites, with nothing drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public int SortingOrder;
}

public class tk2dCamera : MonoBehaviour
{
}

public class tk2dButton : MonoBehaviour
{
	public GameObject targetObject;
	public string messageName = "";

	void OnMouseDown()
	{
		if (targetObject) targetObject.SendMessage(messageName);
	}
}

public class tk2dUIItem : MonoBehaviour
{
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public float ContentLength;
}

public class tk2dSprite : MonoBehaviour
{
}
