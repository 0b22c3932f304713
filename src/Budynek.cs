/*
 * Unity component listing the terrain values a building accepts; the CPU checks each field's swiat
 * and surowiec against these arrays through panel.SprawdzPoprawnoscTerenu.
 */
using UnityEngine;

public class Budynek : MonoBehaviour {

    public int[] dozwolonySwiat;
    /// <summary>
    /// The CPU also reads element 0 when it scores a field that passed both checks.
    /// </summary>
    public int[] dozwolonyTyp;
}
