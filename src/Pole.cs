using UnityEngine;

/// <summary>
/// Map tile holding its world type, resource type and taken flag.
/// </summary>
public class Pole : MonoBehaviour {
	// typ świata
	public int	swiat;
	// typ surowca
	public int	surowiec;
	// czy zajęte?
	public bool	zajety;
}
