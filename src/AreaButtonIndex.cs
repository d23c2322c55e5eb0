/*
 * Holds one integer index on a GameObject for other scripts to read.
 */
using UnityEngine;

public class AreaButtonIndex : MonoBehaviour
{
	public int index;
}
