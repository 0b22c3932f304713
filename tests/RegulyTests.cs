using System.Linq;
using Xunit;

// Faults in the rules that the jobs rest on.
public class RegulyTests
{
    [Fact]
    public void PierwszyBarbarzyncaOkradaBudynekNaSwoimPolu()
    {
        Panel panel = Pomoc.Gra(out Przyklad gra, 0);
        gra.Wykonaj("Panel.RozpocznijUstawianieBudynku okno2/Farm/0");
        gra.Wykonaj("Panel.ClickPole swiat/20");
        // Only the farm's field is unprotected: the first barbarian lands there, the others find no field.
        panel.terenChronionyGracza[0] = string.Concat(Enumerable.Range(0, 61).Where(i => i != 20).Select(i => i + ";"));
        int zapas = panel.surowceGracza[0, 0];
        gra.Wykonaj("Panel.RozpocznijNowaTure false");
        Assert.Equal("20;", panel.zlodziejePozycja);
        Assert.Equal(zapas, panel.surowceGracza[0, 0]);
    }

    [Fact]
    public void KosciolPodwajaProdukcjeNaPierwszymPoluSwojegoObszaru()
    {
        Panel panel = Pomoc.Gra(out Przyklad gra, 0);
        for (int i = 0; i < 5; i++)
            panel.surowceGracza[0, i] = 4;
        gra.Wykonaj("Panel.RozpocznijUstawianieBudynku okno2/Farm/0");
        gra.Wykonaj("Panel.ClickPole swiat/20");
        gra.Wykonaj("Panel.RozpocznijUstawianieBudynku okno2/Church/7");
        gra.Wykonaj("Panel.ClickPole swiat/29");
        Assert.StartsWith("20;", panel.terenKoscielnyGracza[0]);
        panel.terenChronionyGracza[0] = "20;";
        gra.Wykonaj("Panel.RozpocznijNowaTure false");
        Assert.Equal(2, panel.surowceGracza[0, 0]);
    }

    [Fact]
    public void KomputerRealizujeKazdyKontraktKtoryMozeOplacic()
    {
        Panel panel = Pomoc.Gra(out Przyklad gra, 0, 1);
        gra.Wykonaj("Panel.RozpocznijNowaTure false");
        panel.kontraktyGracza[1] = ";3:1:1:2:0:6;3:1:1:2:1:6";
        panel.surowceGracza[1, 0] = panel.surowceGracza[1, 1] = 5;
        gra.Wykonaj("Panel.RozpocznijNowaTure false");
        Assert.DoesNotContain("3:1:1:2:", panel.kontraktyGracza[1]);
        Assert.True(panel.surowceGracza[1, 6] >= 2);
    }

    [Fact]
    public void WygranaKomputeraKonczyGre()
    {
        Panel panel = Pomoc.Gra(out Przyklad gra, 0, 1);
        gra.Wykonaj("Panel.RozpocznijNowaTure false");
        panel.kontraktyGracza[1] = ";3:1:1:2:0:6";
        panel.surowceGracza[1, 0] = 5;
        panel.surowceGracza[1, 6] = panel.cel - 1;
        gra.Wykonaj("Panel.RozpocznijNowaTure false");
        Assert.True(Pomoc.Aktywne("okno5"));
        Assert.Equal("Player 2 has won!", Pomoc.Tekst("okno5/naglowek"));
        Assert.Equal(1, panel.aktualnyGracz);
    }
}
