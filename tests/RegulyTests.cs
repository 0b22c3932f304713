/*
 * Checks game rules, mostly in one-player games where every turn end comes straight back to player
 * 1. The local Gra helper fills resources 0 to 4, passes the turn and places buildings by
 * build-window path. TylkoToPoleOtwarte protects fields 0 to 60 except one, which fixes where the
 * first barbarian lands. The computer tests use Pomoc.Gra with a second, computer seat.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RegulyTests
{
    // A one-player game with the given stock of resources 0 to 4, the turn passed so that the build
    // window shows it, and the buildings placed on the fields.
    static Panel Gra(out Przyklad gra, int zapas, params (string budynek, int pole)[] budowa)
    {
        Panel panel = Pomoc.Gra(out gra, 0);
        for (int i = 0; i < 5; i++)
            panel.surowceGracza[0, i] = zapas;
        gra.Wykonaj("Panel.RozpocznijNowaTure false");
        foreach ((string budynek, int pole) in budowa)
        {
            // Each entry is a name and index, such as "Farm/0", appended to the build window path.
            gra.Wykonaj("Panel.RozpocznijUstawianieBudynku okno2/" + budynek);
            gra.Wykonaj("Panel.ClickPole swiat/" + pole);
        }
        return panel;
    }

    // Only this field is left unprotected: the first barbarian lands there, the others find no field.
    static void TylkoToPoleOtwarte(Panel panel, int pole) =>
        panel.terenChronionyGracza[0] = string.Concat(Enumerable.Range(0, 61).Where(i => i != pole).Select(i => i + ";"));

    [Fact]
    public void PelnyMagazynNicNieProdukuje()
    {
        Panel panel = Gra(out Przyklad gra, 3, ("Farm/0", 20));
        panel.terenChronionyGracza[0] = "20;";
        // Slot 5 is set to the sum of stocks 0 to 4, so the store is exactly full and the farm can
        // add nothing.
        panel.surowceGracza[0, 5] = Enumerable.Range(0, 5).Sum(i => panel.surowceGracza[0, i]);
        int zapas = panel.surowceGracza[0, 0];
        gra.Wykonaj("Panel.RozpocznijNowaTure false");
        Assert.Equal(zapas, panel.surowceGracza[0, 0]);
        gra.Wykonaj("wait 3.5");
        Assert.Equal("Not enough space!", Pomoc.Tekst("komunikat"));
    }

    [Fact]
    public void BarbarzyncaNaMagazynieZabieraNajwiekszyZapas()
    {
        Panel panel = Gra(out Przyklad gra, 3, ("Warehouse/5", 21));
        // With the warehouse built, slot 5 reads 25.
        Assert.Equal(25, panel.surowceGracza[0, 5]);
        panel.surowceGracza[0, 3] = 9;
        TylkoToPoleOtwarte(panel, 21);
        gra.Wykonaj("Panel.RozpocznijNowaTure false");
        // The barbarian on the warehouse lowers the largest stock, resource 3, from 9 to 8.
        Assert.Equal(new[] { 3, 2, 3, 8, 3 }, Enumerable.Range(0, 5).Select(i => panel.surowceGracza[0, i]));
    }

    [Fact]
    public void BarbarzyncaNaKoscieleZnosiJegoObszar()
    {
        Panel panel = Gra(out Przyklad gra, 5, ("Church/7", 29));
        // The church's area is its field 29 and six neighbours.
        Assert.Equal("20;21;28;29;30;37;38;", panel.terenKoscielnyGracza[0]);
        TylkoToPoleOtwarte(panel, 29);
        gra.Wykonaj("Panel.RozpocznijNowaTure false");
        // A barbarian on the church field clears the whole church area.
        Assert.Equal(string.Empty, panel.terenKoscielnyGracza[0]);
    }

    [Fact]
    public void ZamekChroniAKosciolZaznaczaSwojObszar()
    {
        Panel panel = Gra(out Przyklad gra, 9, ("Castle/6", 29), ("Church/7", 13));
        // The castle at 29 protects 19 fields, and the church at 13 marks 7.
        Assert.Equal(19, Pomoc.Ile(panel.terenChronionyGracza[0]));
        Assert.Equal(7, Pomoc.Ile(panel.terenKoscielnyGracza[0]));
        gra.Wykonaj("Panel.RozpocznijUstawianieBudynku okno2/Farm/0");
        // During placement, fields in different areas take different tints, and field 0 outside
        // the player's land is the darkest.
        Assert.Equal(new Color(0.2f, 1, 0.2f, 1), Przyklad.Znajdz("swiat/38").GetComponent<Image>().color);
        Assert.Equal(new Color(0.6f, 1, 1, 1), Przyklad.Znajdz("swiat/20").GetComponent<Image>().color);
        Assert.Equal(new Color(0.4f, 0.4f, 0.4f, 1), Przyklad.Znajdz("swiat/0").GetComponent<Image>().color);
    }

    [Fact]
    public void BudowaNaZajetymLubNieodpowiednimPoluOdmowiona()
    {
        Panel panel = Gra(out Przyklad gra, 3, ("Lumber Mill/3", 28));
        int[] zapas = Enumerable.Range(0, 5).Select(i => panel.surowceGracza[0, i]).ToArray();
        gra.Wykonaj("Panel.RozpocznijUstawianieBudynku okno2/Warehouse/5");
        // Field 28 is already taken and field 21 is refused for the gravel mine, so both cost
        // nothing, add no building and leave window 3 open.
        gra.Wykonaj("Panel.ClickPole swiat/28");
        gra.Wykonaj("Panel.RozpocznijUstawianieBudynku okno2/Gravel Mine/2");
        gra.Wykonaj("Panel.ClickPole swiat/21");
        Assert.Equal(zapas, Enumerable.Range(0, 5).Select(i => panel.surowceGracza[0, i]));
        Assert.Equal("3", panel.budynkiGracza[0]);
        Assert.True(Pomoc.Aktywne("okno3"));
    }

    [Fact]
    public void JedenKontraktNaTureINajwyzejCztery()
    {
        Panel panel = Gra(out Przyklad gra, 9);
        panel.PrzyjmijKontrakt(1);
        // A second take in the same turn is ignored.
        panel.PrzyjmijKontrakt(1);
        Assert.Equal(1, Pomoc.Ile(panel.kontraktyGracza[0]));
        // Four held contracts fill the limit, so after the new turn the take is refused and the
        // offers stay unchanged.
        panel.kontraktyGracza[0] = ";5:1:1:2:0:6;5:1:1:2:0:6;5:1:1:2:0:6;5:1:1:2:0:6";
        gra.Wykonaj("Panel.RozpocznijNowaTure false");
        string oferta = panel.kontrakty;
        panel.PrzyjmijKontrakt(1);
        Assert.Equal(oferta, panel.kontrakty);
        Assert.Equal(4, Pomoc.Ile(panel.kontraktyGracza[0]));
    }

    [Fact]
    public void KontraktTraciTureIWygasa()
    {
        Panel panel = Gra(out Przyklad gra, 3);
        panel.kontraktyGracza[0] = ";1:1:1:2:0:6;3:1:1:2:1:6";
        gra.Wykonaj("Panel.RozpocznijNowaTure false");
        // Each turn lowers the first field; the contract at 1 is dropped and the one at 3 becomes
        // 2.
        Assert.Equal(";2:1:1:2:1:6", panel.kontraktyGracza[0]);
    }

    [Fact]
    public void NoweKontraktyCoDrugaTureKolejnegoGracza()
    {
        Panel panel = Pomoc.Gra(out Przyklad gra, 0, 0);
        string oferta = panel.kontrakty;
        // The offers survive four turn ends and change on the fifth, when player 2 starts.
        for (int tura = 0; tura < 4; tura++)
        {
            gra.Wykonaj("Panel.RozpocznijNowaTure false");
            Assert.Equal(oferta, panel.kontrakty);
        }
        gra.Wykonaj("Panel.RozpocznijNowaTure false");
        Assert.Equal(1, panel.aktualnyGracz);
        Assert.NotEqual(oferta, panel.kontrakty);
    }

    [Fact]
    public void PierwszyBarbarzyncaOkradaBudynekNaSwoimPolu()
    {
        Panel panel = Gra(out Przyklad gra, 3, ("Farm/0", 20));
        TylkoToPoleOtwarte(panel, 20);
        int zapas = panel.surowceGracza[0, 0];
        gra.Wykonaj("Panel.RozpocznijNowaTure false");
        // The only open field receives the barbarian, and the farm standing there adds nothing.
        Assert.Equal("20;", panel.zlodziejePozycja);
        Assert.Equal(zapas, panel.surowceGracza[0, 0]);
    }

    [Fact]
    public void KosciolPodwajaProdukcjeNaPierwszymPoluSwojegoObszaru()
    {
        Panel panel = Gra(out Przyklad gra, 4, ("Farm/0", 20), ("Church/7", 29));
        Assert.StartsWith("20;", panel.terenKoscielnyGracza[0]);
        // Protecting both fields keeps barbarians off them, so only production changes resource 0.
        panel.terenChronionyGracza[0] = "20;29;";
        gra.Wykonaj("Panel.RozpocznijNowaTure false");
        Assert.Equal(2, panel.surowceGracza[0, 0]);
    }

    [Fact]
    public void KomputerRealizujeKazdyKontraktKtoryMozeOplacic()
    {
        Panel panel = Pomoc.Gra(out Przyklad gra, 0, 1);
        gra.Wykonaj("Panel.RozpocznijNowaTure false");
        // Both contracts pay one unit into slot 6, and 5 units of resources 0 and 1 cover both.
        panel.kontraktyGracza[1] = ";3:1:1:2:0:6;3:1:1:2:1:6";
        panel.surowceGracza[1, 0] = panel.surowceGracza[1, 1] = 5;
        gra.Wykonaj("Panel.RozpocznijNowaTure false");
        Assert.DoesNotContain("3:1:1:2:", panel.kontraktyGracza[1]);
        Assert.True(panel.surowceGracza[1, 6] >= 2);
    }

    [Fact]
    public void KomputerBezBudynkuZPlanuStawiaMagazyn()
    {
        Panel panel = Pomoc.Gra(out Przyklad gra, 0, 1);
        gra.Wykonaj("Panel.RozpocznijNowaTure false");
        string budynki = panel.budynkiGracza[1];
        // Every next building of the plan needs resource 0, and the stock outgrows the storage.
        for (int i = 0; i < 5; i++)
            panel.surowceGracza[1, i] = i == 0 ? 0 : 9;
        gra.Wykonaj("Panel.RozpocznijNowaTure false");
        // Building id 5 is appended, which raises slot 5 above 20.
        Assert.StartsWith(budynki + "5", panel.budynkiGracza[1]);
        Assert.True(panel.surowceGracza[1, 5] > 20);
    }

    [Fact]
    public void WygranaKomputeraKonczyGre()
    {
        Panel panel = Pomoc.Gra(out Przyklad gra, 0, 1);
        gra.Wykonaj("Panel.RozpocznijNowaTure false");
        panel.kontraktyGracza[1] = ";3:1:1:2:0:6";
        panel.surowceGracza[1, 0] = 5;
        // Completing the one-point contract reaches cel, the results window opens and the move
        // stays with player 2.
        panel.surowceGracza[1, 6] = panel.cel - 1;
        gra.Wykonaj("Panel.RozpocznijNowaTure false");
        Assert.True(Pomoc.Aktywne("okno5"));
        Assert.Equal("Player 2 has won!", Pomoc.Tekst("okno5/naglowek"));
        Assert.Equal(1, panel.aktualnyGracz);
    }
}
