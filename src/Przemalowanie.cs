/*
 * Recolours building sprites when Start runs. For each of four target colours, it reads eight PNGs
 * from the Budowle folder and rewrites the pixels that match that building's original colour. The
 * result goes into a subfolder named by the target index, 0 to 3. A pixel matches when each of its
 * r, g and b shares of r+g+b lies within 0.1 of the original's shares; transparent pixels are
 * skipped. Matching pixels keep their shading because the new colour is scaled per channel by
 * pixel/original.
 */
using UnityEngine;
using System.IO;

[System.Serializable]
public class Przemalowanie : MonoBehaviour {

	public void Start () {
		string bpath = "Assets/Modele/Budowle/";
		string[] filenames = {"Brickyard","Castle","Church","GravelMine","LumberMill","StoneMine","Warehouse","WindMill"};
		Color32 zielony = new Color32(27,145,77,255);
		Color32 pomaranczowy = new Color32(226,121,82,255);

		// Index q pairs each file name with the colour that building was drawn in.
		Color32[] oryginalColors = {zielony,pomaranczowy,pomaranczowy,zielony,zielony,zielony,zielony,zielony};

		Color32[] newColors = {zielony,
			new Color32(82,187,226,255),
			new Color32(150,150,150,255),
			pomaranczowy};
		for (var g = 0; g < 4; g++) {
			for (var q = 0; q < 8; q++) {
				var texture = new Texture2D (1, 1);
				texture.LoadImage (File.ReadAllBytes (bpath + filenames [q] + ".png"));
				Color32[] pixels = texture.GetPixels32 ();
				var sum = oryginalColors [q].r + oryginalColors [q].g + oryginalColors [q].b;
				var propsO = new float[]{ (float)oryginalColors [q].r / sum, (float)oryginalColors [q].g / sum, (float)oryginalColors [q].b / sum };
				for (int j = 0; j < 120; j++) {
					for (int i = 0; i < 140; i++) {
						if (pixels [j * 140 + i] .a == 0)
							continue;
						if(q == 0 && pixels [j * 140 + i].Equals (oryginalColors [q])) Debug.Log(pixels [j * 140 + i] + "\t" + oryginalColors [q]);
						sum = pixels [j * 140 + i].r + pixels [j * 140 + i].g + pixels [j * 140 + i].b;
						var props = new float[]{ (float)pixels [j * 140 + i].r / sum, (float)pixels [j * 140 + i].g / sum, (float)pixels [j * 140 + i].b / sum };
						var propsD = new float[]{ Mathf.Abs (props [0] - propsO [0]), Mathf.Abs (props [1] - propsO [1]), Mathf.Abs (props [2] - propsO [2]) };
						var epsilon = 0.1f;
						if (propsD [0] > epsilon || propsD [1] > epsilon || propsD [2] > epsilon)
							continue;
						// With the green original (27,145,77) and pixel (14,72,39), the shares
						// match. The ratios come to about (0.52,0.50,0.51), so blue (82,187,226)
						// becomes (42,92,114) after the byte cast truncates.
						props = new float[]{ (float)pixels [j * 140 + i].r / oryginalColors [q].r, (float)pixels [j * 140 + i].g / oryginalColors [q].g, (float)pixels [j * 140 + i].b / oryginalColors [q].b };
						// A pixel brighter than the original stops at 255 on each channel.
						pixels [j * 140 + i] = new Color32 ((byte)Mathf.Min (255, newColors [g].r * props[0]), (byte)Mathf.Min (255, newColors [g].g * props[1]), (byte)Mathf.Min (255, newColors [g].b * props[2]), 255);
					}				
				}
				var newTexture = new Texture2D (120, 140);
				newTexture.SetPixels32 (pixels);
				newTexture.Apply ();
				var bytes = newTexture.EncodeToPNG ();
				// File.WriteAllBytes throws if the folder for index g does not exist.
				File.WriteAllBytes (bpath + g + "/" + filenames [q] + ".png", bytes);
				Destroy (texture);
				Destroy (newTexture);
			}
		}
	}
}
