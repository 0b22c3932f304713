/*
 * Exercises the main menu scene, building it through Pomoc.Menu with stored seat types (0 local, 1
 * computer, 2 empty) and driving MenuGlowne with command strings. The tests check the seat list,
 * type cycling, packing of taken seats on start, window switching, hover colour and quitting.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The main menu, scene 0.
public class MenuTests
{
    [Fact]
    public void StartPokazujeCzteryMiejscaZZapamietanymTypem()
    {
        Pomoc.Menu(1, 0, 2, 0);
        Assert.Equal(4, Przyklad.Znajdz("okno1/gracze").childCount);
        Assert.Equal("1", Pomoc.Tekst("okno1/gracze/0/numer"));
        Assert.Equal("4", Pomoc.Tekst("okno1/gracze/3/numer"));
        // Stored types 1, 0, 2, 0 show as Cpu, Local, Empty, Local.
        Assert.Equal(new[] { "Cpu", "Local", "Empty", "Local" }, new[] { 0, 1, 2, 3 }.Select(i => Pomoc.Tekst("okno1/gracze/" + i + "/typ")));
    }

    [Fact]
    public void ZmianaTypuGraczaKrazyMiedzyLocalCpuEmpty()
    {
        // Seat 0 starts local by default, so three clicks cycle to Cpu, then Empty, then back to
        // Local.
        Przyklad menu = Pomoc.Menu();
        foreach (string typ in new[] { "Cpu", "Empty", "Local" })
        {
            menu.Wykonaj("MenuGlowne.ZmienTypGracza okno1/gracze/0");
            Assert.Equal(typ, Pomoc.Tekst("okno1/gracze/0/typ"));
        }
    }

    [Fact]
    public void WlaczGrePakujeZajeteMiejscaIWczytujeGre()
    {
        // Only seats 1 and 3 are taken; they are packed into places 0 and 1 as [1, 0], with one
        // computer.
        Przyklad menu = Pomoc.Menu(2, 1, 2, 0);
        menu.Wykonaj("MenuGlowne.WlaczGre");
        Assert.Equal(2, MenuGlowne.iloscGraczy);
        Assert.Equal(1, MenuGlowne.cpu);
        Assert.Equal(new[] { 1, 0 }, MenuGlowne.typGracza[..2]);
        Assert.Equal(2, menu.Skrypt<Panel>().iloscGraczy);
    }

    [Theory]
    [InlineData(2, 2, 2, 2)]
    [InlineData(1, 2, 1, 2)]
    public void BezLudzkiegoGraczaGraNieRusza(params int[] typy)
    {
        // Without a local seat the scene stays in the menu.
        Przyklad menu = Pomoc.Menu(typy);
        menu.Wykonaj("MenuGlowne.WlaczGre");
        Assert.NotNull(menu.Skrypt<MenuGlowne>());
    }

    [Fact]
    public void NoweOknoPokazujeJednoAEscapeWracaDoGlownego()
    {
        Przyklad menu = Pomoc.Menu();
        menu.Wykonaj("MenuGlowne.NoweOkno 1");
        Assert.True(Pomoc.Aktywne("okno1"));
        Assert.False(Pomoc.Aktywne("okno0"));
        menu.Wykonaj("key Escape");
        Assert.True(Pomoc.Aktywne("okno0"));
        Assert.False(Pomoc.Aktywne("okno1"));
    }

    [Fact]
    public void NajechanieKolorujeTekst()
    {
        Przyklad menu = Pomoc.Menu();
        Text tekst = Przyklad.Znajdz("okno0/Play").GetComponent<Text>();
        menu.Wykonaj("MenuGlowne.Enter okno0/Play");
        Assert.Equal((Color)new Color32(136, 224, 96, 255), tekst.color);
        menu.Wykonaj("MenuGlowne.Exit okno0/Play");
        Assert.Equal(Color.white, tekst.color);
    }

    [Fact]
    public void WyjdzZamykaAplikacje()
    {
        Pomoc.Menu().Wykonaj("MenuGlowne.Wyjdz");
        Assert.True(Application.quitRequested);
    }
}
