/*
 * Builds eight 120×140 PNGs under Assets/Modele/Budowle in a temporary folder, with empty
 * subfolders 0 to 3. It then runs Przyklad.Przemaluj with that folder as the current directory and
 * checks the copy written to each subfolder. Each copy is tested on four pixels: a shade, a
 * transparent pixel, a foreign colour and a highlight.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class PrzemalowanieTests
{
    static readonly string[] nazwy = { "Brickyard", "Castle", "Church", "GravelMine", "LumberMill", "StoneMine", "Warehouse", "WindMill" };
    static readonly Color32 zielony = new Color32(27, 145, 77, 255), pomaranczowy = new Color32(226, 121, 82, 255);
    static readonly Color32[] nowe = { zielony, new Color32(82, 187, 226, 255), new Color32(150, 150, 150, 255), pomaranczowy };

    [Fact]
    public void PrzemalowujeKolorDruzynyZachowujacCienIPrzezroczystosc()
    {
        string folder = Directory.CreateTempSubdirectory().FullName, poprzedni = Directory.GetCurrentDirectory();
        string budowle = Path.Combine(folder, "Assets/Modele/Budowle");
        Color32 przezroczysty = new Color32(10, 20, 30, 0), inny = new Color32(200, 200, 200, 255);
        for (int g = 0; g < 4; g++)
            Directory.CreateDirectory(Path.Combine(budowle, g.ToString()));
        for (int q = 0; q < 8; q++)
        {
            // Castle and Church are drawn in orange and the rest in green, so both source colours
            // get repainted.
            Color32 druzyna = q == 1 || q == 2 ? pomaranczowy : zielony;
            Color32[] piksele = new Color32[120 * 140];
            // Pixel 0 is the team colour at half brightness; integer division gives 27 / 2 = 13.
            piksele[0] = new Color32((byte)(druzyna.r / 2), (byte)(druzyna.g / 2), (byte)(druzyna.b / 2), 255);
            piksele[1] = przezroczysty;
            piksele[2] = inny;
            // Pixel 3 is 1.2 times brighter; for orange, red would be 271.2, so it is clamped to
            // 255.
            piksele[3] = new Color32((byte)Mathf.Min(255, druzyna.r * 1.2f), (byte)(druzyna.g * 1.2f), (byte)(druzyna.b * 1.2f), 255);
            Texture2D obraz = new Texture2D(120, 140);
            obraz.SetPixels32(piksele);
            File.WriteAllBytes(Path.Combine(budowle, nazwy[q] + ".png"), obraz.EncodeToPNG());
        }

        // The directory is restored in finally so that a throwing Przemaluj does not leave later
        // tests in the temporary folder.
        Directory.SetCurrentDirectory(folder);
        try
        {
            Przyklad.Przemaluj();
        }
        finally
        {
            Directory.SetCurrentDirectory(poprzedni);
        }

        for (int g = 0; g < 4; g++)
            foreach (string nazwa in nazwy)
            {
                Texture2D obraz = new Texture2D(1, 1);
                obraz.LoadImage(File.ReadAllBytes(Path.Combine(budowle, g.ToString(), nazwa + ".png")));
                Color32[] piksele = obraz.GetPixels32();
                // For new red 226 the shade must lie between 103.96 and 114.
                Polowa(nowe[g].r, piksele[0].r);
                Polowa(nowe[g].g, piksele[0].g);
                Polowa(nowe[g].b, piksele[0].b);
                Assert.Equal(przezroczysty, piksele[1]);
                Assert.Equal(inny, piksele[2]);
                // A pixel brighter than the team colour stays at least as bright as the new colour.
                Assert.True(piksele[3].r >= nowe[g].r && piksele[3].g >= nowe[g].g && piksele[3].b >= nowe[g].b);
            }
        Directory.Delete(folder, true);
    }

    // Half of 27 is stored as 13, so the shading factor may be a few percent under a half.
    static void Polowa(byte kolor, byte wynik) => Assert.InRange(wynik, kolor * 0.46, kolor * 0.5 + 1);
}
