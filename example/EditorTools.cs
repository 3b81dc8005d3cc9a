// The track point recorder and the editor helpers, added to a level by the start option "editor".
using UnityEngine;
using static Host;

static partial class Scenes
{
	static void EditorTools(int world, int number, GameManager gm)
	{
	}
}
