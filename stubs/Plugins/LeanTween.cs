// Stand-in for the outside tweening script LeanTween: a move lands at once, with nothing to cancel.
using UnityEngine;

public class LTDescr { }

public static class LeanTween
{
	public static void cancel(GameObject gameObject) { }
	public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
	{
		var p = gameObject.transform.localPosition;
		gameObject.transform.localPosition = new Vector3(to, p.y, p.z);
		return new LTDescr();
	}
}
