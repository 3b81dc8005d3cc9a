// The image-made track, mesh helpers, camera effects and small components, added to a level by the
// start option "tools".
using UnityEngine;
using static Host;

static partial class Scenes
{
	static void Tools(int world, int number, GameManager gm)
	{
	}
}
