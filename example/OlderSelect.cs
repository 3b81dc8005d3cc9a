// The older level select (scene "levels"), and the track point recorder and editor helpers, added to a
// level by the start option "editor".
using UnityEngine;
using static Host;

static partial class Scenes
{
	static void Levels()
	{
		MainCamera();
	}

	static void EditorTools(int world, int number, GameManager gm)
	{
	}
}
