/*
 * Holds Left, Right and Shine transform references; it has no behaviour.
 */
using UnityEngine;

public class Objs : MonoBehaviour
{
	public Transform Left;
	public Transform Right;
	public Transform Shine;
}
