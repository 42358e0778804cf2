// Stand-in for the minimap package (NJG): the map's zoom and its bounds; nothing is drawn.
using UnityEngine;

namespace NJG
{
	public class UIMapBase : MonoBehaviour
	{
		public int zoom = 1;
		public int minZoom = 1;
		public int maxZoom = 5;
	}
}
