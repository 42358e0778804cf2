// Stand-in for the Daikon Forge UI widgets: each holds its values; nothing is drawn. A widget's
// enabled flag is whether it shows.
using UnityEngine;

public class dfSprite : MonoBehaviour
{
	public Color Color = Color.white;
	public float Opacity = 1f;
}

public class dfLabel : MonoBehaviour
{
	public string Text = "";
}

public class dfButton : MonoBehaviour { }

public class dfProgressBar : MonoBehaviour
{
	public float Value;
	public float MaxValue = 1f;
}
