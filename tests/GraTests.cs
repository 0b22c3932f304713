/*
 * Drives the game scene end to end through a Przyklad instance. Each step is a command string
 * passed to Wykonaj: a script method with a UI path, "wait", "key", "axes" or "touch". Results are
 * read back from Panel fields and from UI texts found by path. Most tests start from Pomoc.Gra,
 * which keeps picking two start fields per local seat until poczatekGry turns false, while the
 * first test drives that phase itself. Przycisk and Podejmij find contract buttons in window 4 and
 * take an offer with its cost prefilled, so the contract and win tests share that setup.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game, scene 1, as a player reaches it.
public class GraTests
{
    [Fact]
    public void KazdyGraczWybieraDwaObszaryStartowe()
    {
        // Seat 0 is local and seat 1 is the computer; Pomoc.Menu pads seats 2 and 3 as empty.
        Przyklad gra = Pomoc.Menu(0, 1);
        gra.Wykonaj("MenuGlowne.WlaczGre");
        Panel panel = gra.Skrypt<Panel>();
        Assert.Equal("Player 1 Choose start position", Pomoc.Tekst("okno6/napis"));
        // The computer's first area takes resources 1 and 2 around field 27; its second goes to the
        // 3 with a 1 beside it at 53, not to the lone 3 at 7 that comes first.
        foreach (Pole pole in Przyklad.Znajdz("swiat").GetComponentsInChildren<Pole>())
            (pole.swiat, pole.surowiec) = (0, 4);
        // Every field was first reset to world 0 and resource 4, so the computer's choice rests
        // only on these six fields.
        foreach ((int pole, int surowiec) in new[] { (26, 1), (27, 2), (28, 0), (7, 3), (53, 3), (54, 1) })
            Przyklad.Znajdz("swiat/" + pole).GetComponent<Pole>().surowiec = surowiec;
        gra.Wykonaj("Panel.ClickPole swiat/20");
        Assert.Equal("One more", Pomoc.Tekst("okno6/napis"));
        // An area is the clicked field plus its six neighbours, seven ';'-terminated entries with
        // no leading separator.
        Assert.Equal("12;13;19;20;21;28;29;", panel.terenGracza[0]);
        gra.Wykonaj("Panel.ClickPole swiat/40");
        // The second click at 40 adds seven more fields with no overlap, 14 in all, and the
        // computer picks its two areas right after.
        Assert.Equal(14, Pomoc.Ile(panel.terenGracza[0]));
        // The ';' prefix lets the pattern also match the list's first entry, which has no
        // separator before it.
        Assert.Contains(";27;", ";" + panel.terenGracza[1]);
        Assert.Contains(";53;", ";" + panel.terenGracza[1]);
        Assert.False(panel.poczatekGry);
        Assert.True(Pomoc.Aktywne("okno0"));
        Assert.Equal("Player 1,\nIt's your turn!", Pomoc.Tekst("duzyKomunikat"));
    }

    [Fact]
    public void KoniecTuryOddajeRuchIProdukuje()
    {
        // Two local seats, so each turn end passes the move to the other human rather than to a
        // computer.
        Panel panel = Pomoc.Gra(out Przyklad gra, 0, 0);
        gra.Wykonaj("Panel.RozpocznijUstawianieBudynku okno2/Farm/0");
        gra.Wykonaj("Panel.ClickPole swiat/20");
        // Only the farm's field is protected, which the barbarian check below relies on.
        panel.terenChronionyGracza[0] = "20;";
        int zapas = panel.surowceGracza[0, 0];
        gra.Wykonaj("Panel.RozpocznijNowaTure false");
        Assert.Equal(1, panel.aktualnyGracz);
        // The waits let the queued message on duzyKomunikat move on to the next player's greeting.
        gra.Wykonaj("wait 3.5");
        Assert.Equal("Player 2,\nIt's your turn!", Pomoc.Tekst("duzyKomunikat"));
        gra.Wykonaj("Panel.RozpocznijNowaTure false");
        Assert.Equal(0, panel.aktualnyGracz);
        // The farm adds one unit of resource 0 to player 1 when the move comes back.
        Assert.Equal(zapas + 1, panel.surowceGracza[0, 0]);
        // After the round three barbarian positions are listed, none on the protected field 20.
        Assert.Equal(3, Pomoc.Ile(panel.zlodziejePozycja));
        Assert.DoesNotContain(";20;", ";" + panel.zlodziejePozycja);
    }

    [Fact]
    public void BudowaPlaciIStawiaBudynekNaWlasnymTerenie()
    {
        Panel panel = Pomoc.Gra(out Przyklad gra, 0);
        gra.Wykonaj("Panel.NoweOkno 2");
        // The build window has nine children, and the farm's cost in resource 0 reads "1".
        Assert.Equal(9, Przyklad.Znajdz("okno2").childCount);
        Assert.Equal("1", Pomoc.Tekst("okno2/Farm/koszt/0"));
        Assert.Equal(Color.red, Przyklad.Znajdz("okno2/Castle/koszt/4").GetComponent<Text>().color);
        Assert.Equal(3, Przyklad.Znajdz("okno2/Farm").childCount);
        Assert.Equal(2, Przyklad.Znajdz("okno2/Castle").childCount);
        // Path okno2/Farm/0 picks the farm; placing opens window 3, dims fields outside the
        // player's land and leaves own field 20 white.
        gra.Wykonaj("Panel.RozpocznijUstawianieBudynku okno2/Farm/0");
        Assert.True(Pomoc.Aktywne("okno3"));
        Assert.Equal(0.4f, Przyklad.Znajdz("swiat/0").GetComponent<Image>().color.r);
        Assert.Equal(Color.white, Przyklad.Znajdz("swiat/20").GetComponent<Image>().color);
        // The click marks field 20 occupied, appends building id "0" and position "20;", lowers
        // the resources, and moves the first child of "budowle" onto the field.
        gra.Wykonaj("Panel.ClickPole swiat/20");
        Assert.True(Przyklad.Znajdz("swiat/20").GetComponent<Pole>().zajety);
        Assert.Equal("0", panel.budynkiGracza[0]);
        Assert.Equal("20;", panel.budynkiGraczaPozycje[0]);
        Assert.Equal(new[] { 2, 1, 3, 1, 3 }, Enumerable.Range(0, 5).Select(i => panel.surowceGracza[0, i]));
        Assert.Equal(Przyklad.Znajdz("swiat/20").position, Przyklad.Znajdz("budowle").GetChild(0).position);
        Assert.True(Pomoc.Aktywne("okno0"));
    }

    // The button of the first offered (x > 0) or held (x < 0) contract row in window 4 that has one.
    static string Przycisk(bool podjety)
    {
        // Child 0 of the list is skipped because the range starts at 1. Held rows sit left of
        // centre, and a row with three children carries its button as child 1. First throws when
        // no row matches.
        Transform lista = Przyklad.Znajdz("okno4/lista");
        return Przyklad.Sciezka(Enumerable.Range(1, lista.childCount - 1).Select(lista.GetChild)
            .First(w => w.localPosition.x < 0 == podjety && w.childCount == 3).GetChild(1));
    }

    // Takes the first offered contract that has a button, with enough of its resource for the advance and the price.
    static int[] Podejmij(Przyklad gra, Panel panel)
    {
        gra.Wykonaj("Panel.NoweOkno 4");
        string przycisk = Przycisk(false);
        // The button's name is the offer's index in kontrakty; index 0 is the empty piece before
        // the leading ';'. Fields are ':'-separated integers.
        int[] k = Funkcje.ZwrocTabliceINT(panel.kontrakty.Split(';')[int.Parse(przycisk.Split('/').Last())].Split(':'), 0);
        // The stock of the paid resource k[4] becomes exactly k[2] + k[3]. Taking costs k[2] and
        // completing costs k[3], so for 3:4:2:1:0:6 resource 0 goes 3, then 1, then 0, and 4 is
        // added to slot 6.
        panel.surowceGracza[0, k[4]] = k[2] + k[3];
        gra.Wykonaj("Panel.RozpocznijAkcjeKontrakt " + przycisk);
        return k;
    }

    [Fact]
    public void KontraktPodjetyIZrealizowany()
    {
        Panel panel = Pomoc.Gra(out Przyklad gra, 0);
        // Each offer runs from 1 turn up to its advance, 2 more when it pays a resource, and pays 2 to 5.
        foreach (string oferta in panel.kontrakty.Split(';').Skip(1))
        {
            int[] w = Funkcje.ZwrocTabliceINT(oferta.Split(':'), 0);
            Assert.InRange(w[0], 1, w[2] + (w[5] == 6 ? 0 : 2));
            Assert.InRange(w[1], 2, 5);
        }
        int[] k = Podejmij(gra, panel);
        // The held copy keeps the same fields joined by ':' behind a leading ';'.
        Assert.Equal(";" + string.Join(":", k), panel.kontraktyGracza[0]);
        Assert.Equal(5, Pomoc.Ile(panel.kontrakty));
        Assert.Equal(k[3], panel.surowceGracza[0, k[4]]);
        int nagroda = panel.surowceGracza[0, k[5]];
        // Clicking the held row's button completes the contract; it leaves the list and pays k[1]
        // into resource k[5].
        gra.Wykonaj("Panel.RozpocznijAkcjeKontrakt " + Przycisk(true));
        Assert.Equal(string.Empty, panel.kontraktyGracza[0]);
        Assert.Equal(0, panel.surowceGracza[0, k[4]]);
        Assert.Equal(nagroda + k[1], panel.surowceGracza[0, k[5]]);
    }

    [Fact]
    public void WygranaPokazujeWynikiIZatrzymujeGre()
    {
        Panel panel = Pomoc.Gra(out Przyklad gra, 0, 1);
        int[] k = Podejmij(gra, panel);
        // In this two-seat game the first offer with a button pays into slot 6, the slot compared
        // with cel.
        Assert.Equal(6, k[5]);
        // The stock is set so that the reward lands exactly on cel.
        panel.surowceGracza[0, 6] = panel.cel - k[1];
        gra.Wykonaj("Panel.RozpocznijAkcjeKontrakt " + Przycisk(true));
        Assert.True(Pomoc.Aktywne("okno5"));
        Assert.Equal("Player 1 has won!", Pomoc.Tekst("okno5/naglowek"));
        Assert.Equal(panel.cel.ToString(), Pomoc.Tekst("okno5/gracz/punkty"));
        // Other players appear in cloned rows of the results window.
        Assert.Equal("Player 2:", Pomoc.Tekst("okno5/gracz(Clone)/nazwa"));
        // Escape does not close the results window, so the game stays stopped.
        gra.Wykonaj("key Escape");
        Assert.True(Pomoc.Aktywne("okno5"));
    }

    [Fact]
    public void KomputerGraSwojaTure()
    {
        Panel panel = Pomoc.Gra(out Przyklad gra, 0, 1);
        panel.cel = 100;          // out of reach in these turns
        // Each turn end runs the computer's turn in full and hands the move back to player 1.
        for (int tura = 0; tura < 30; tura++)
        {
            gra.Wykonaj("Panel.RozpocznijNowaTure false");
            Assert.Equal(0, panel.aktualnyGracz);
        }
        // Building ids are concatenated digits, so the computer's first three builds are ids 3, 1
        // and 3.
        Assert.StartsWith("313", panel.budynkiGracza[1]);
        Assert.True(panel.surowceGracza[1, 6] > 0);
    }

    [Fact]
    public void KameraPrzesuwaSieIPrzyblizaWGranicach()
    {
        Panel panel = Pomoc.Gra(out Przyklad gra, 0);
        // One axes step moves the camera 0.5 along x.
        gra.Wykonaj("axes 1 0");
        Assert.Equal(0.5f, panel.kameraObiekt.position.x);
        gra.Wykonaj("touch 0 0 0 10");
        Assert.True(panel.kameraObiekt.position.y < 0);
        // Ten diagonal steps stop at x = 4 and y = 4, with z kept at -10.
        for (int i = 0; i < 10; i++)
            gra.Wykonaj("axes 1 1");
        Assert.Equal(new Vector3(4, 4, -10), panel.kameraObiekt.position);
        // A two-touch command leaves orthographicSize at 3.
        gra.Wykonaj("touch 0 0 -50 0 100 0 50 0");
        Assert.Equal(3, panel.kamera.orthographicSize);
        // With window 2 open, axes input no longer moves the camera.
        gra.Wykonaj("Panel.NoweOkno 2");
        gra.Wykonaj("axes -1 -1");
        Assert.Equal(new Vector3(4, 4, -10), panel.kameraObiekt.position);
    }

    [Fact]
    public void KomunikatCzekaWKolejceIZnika()
    {
        Przyklad gra;
        Pomoc.Gra(out gra, 0);
        gra.Wykonaj("Panel.RozpocznijUstawianieBudynku okno2/Farm/0");
        // Field 0 lies outside the player's land, so the refusal is queued behind the message
        // already shown, and each stays about 3.5 s.
        gra.Wykonaj("Panel.ClickPole swiat/0");
        Assert.Equal("There are new tasks avalaible", Pomoc.Tekst("komunikat"));
        gra.Wykonaj("wait 3.5");
        Assert.Equal("Can't build it here", Pomoc.Tekst("komunikat"));
        gra.Wykonaj("wait 3.5");
        Assert.Equal(string.Empty, Pomoc.Tekst("komunikat"));
    }

    [Fact]
    public void EscapeCofaAWyjdzWracaDoMenu()
    {
        Przyklad gra = Pomoc.Menu(0);
        gra.Wykonaj("MenuGlowne.WlaczGre");
        // During the start choice Escape keeps window 6 open.
        gra.Wykonaj("key Escape");
        Assert.True(Pomoc.Aktywne("okno6"));
        gra.Wykonaj("Panel.ClickPole swiat/20");
        gra.Wykonaj("Panel.ClickPole swiat/40");
        gra.Wykonaj("Panel.NoweOkno 2");
        // Escape from window 2 returns to window 0; a second Escape opens window 7, and Wyjdz
        // reloads the menu scene.
        gra.Wykonaj("key Escape");
        Assert.True(Pomoc.Aktywne("okno0"));
        gra.Wykonaj("key Escape");
        Assert.True(Pomoc.Aktywne("okno7"));
        gra.Wykonaj("Panel.Wyjdz");
        Assert.NotNull(gra.Skrypt<MenuGlowne>());
    }

    [Fact]
    public void NajechanieRozjasniaObraz()
    {
        Przyklad gra;
        Pomoc.Gra(out gra, 0);
        Image pierwszy = Przyklad.Znajdz("swiat/1").GetComponent<Image>();
        // Leaving a field dims it, entering restores full alpha, and entering another field dims
        // the first one again.
        gra.Wykonaj("Panel.Exit swiat/1");
        Assert.Equal(0.5882353f, pierwszy.color.a);
        gra.Wykonaj("Panel.Enter swiat/1");
        Assert.Equal(1, pierwszy.color.a);
        gra.Wykonaj("Panel.Enter swiat/2");
        Assert.Equal(0.5882353f, pierwszy.color.a);
    }

    [Fact]
    public void ReklamaNajwyzejCo320Sekund()
    {
        Przyklad gra;
        Pomoc.Gra(out gra, 0);
        // No ad shows on the turn at 320 s or at 620 s, only at 640 s, which is 320 s after the
        // first turn.
        gra.Wykonaj("wait 320");
        Assert.DoesNotContain("log:", gra.Wykonaj("Panel.RozpocznijNowaTure false"));
        gra.Wykonaj("wait 300");
        Assert.DoesNotContain("log:", gra.Wykonaj("Panel.RozpocznijNowaTure false"));
        gra.Wykonaj("wait 20");
        Assert.Contains("log: Interstitial ad shown: ca-app-pub-", gra.Wykonaj("Panel.RozpocznijNowaTure false"));
        gra.Wykonaj("wait 320");
        // With no network the ad is skipped even though the interval has passed.
        Application.internetReachability = NetworkReachability.NotReachable;
        string ekran = gra.Wykonaj("Panel.RozpocznijNowaTure false");
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Assert.DoesNotContain("log:", ekran);
    }
}
