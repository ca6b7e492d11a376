/*
 * Copies the parent's X scale in every LateUpdate, forcing Y and Z to 1.
 */
using UnityEngine;

public class KeepScale : MonoBehaviour
{
	void LateUpdate ()
	{
	    transform.localScale = new Vector3(transform.parent.localScale.x, 1, 1);
	}
}
