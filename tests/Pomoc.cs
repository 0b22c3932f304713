using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's statics are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Pomoc
{
    // The main menu, with the menu's stored choice of seats (0 local, 1 computer, 2 empty).
    public static Przyklad Menu(params int[] typy)
    {
        MenuGlowne.iloscGraczy = 4;
        MenuGlowne.cel = 10;
        MenuGlowne.typGracza = typy.Length > 0 ? typy.Concat(Enumerable.Repeat(2, 4 - typy.Length)).ToArray() : new[] { 0, 0, 0, 2 };
        return new Przyklad();
    }

    // A game started from the menu; each local player picks two fields: 20 and 40, then 22 and 42, and so on.
    public static Panel Gra(out Przyklad gra, params int[] typy)
    {
        gra = Menu(typy);
        gra.Wykonaj("MenuGlowne.WlaczGre");
        Panel panel = gra.Skrypt<Panel>();
        for (int pole = 20; panel.poczatekGry; pole += 2)
        {
            gra.Wykonaj("Panel.ClickPole swiat/" + pole);
            gra.Wykonaj("Panel.ClickPole swiat/" + (pole + 20));
        }
        return panel;
    }

    // The number of entries in a ';'-separated list of the panel.
    public static int Ile(string lista) => lista.Split(';').Length - 1;

    public static bool Aktywne(string sciezka) => Przyklad.Znajdz(sciezka).gameObject.activeInHierarchy;
    public static string Tekst(string sciezka) => Przyklad.Znajdz(sciezka).GetComponent<UnityEngine.UI.Text>().text;
}
